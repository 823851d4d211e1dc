#!/bin/bash
# Points the program at the SQL Server stand-in: writes the connection settings that the program
# reads at start (the IS_SQLSERVER_* values under global.REGISTRY_KEY) into Mono's registry of the
# current user, unless a server is already set there. Usage: settings.sh [database]
set -e
top=$(cd "$(dirname "$0")/../.." && pwd)
db=${1:-qualityindicators}
key=$(sed -n 's/.*REGISTRY_KEY = "\(.*\)";.*/\1/p' "$top/src/QUALANIX/Util.cs" | sed 's/\\\\/\//g; s/\/$//' | tr 'A-Z' 'a-z')
dir="$HOME/.mono/registry/CurrentUser/$key"
mkdir -p "$dir"
if [ -f "$dir/values.xml" ] && grep -q IS_SQLSERVER_SERVER "$dir/values.xml"; then exit 0; fi
cat > "$dir/values.xml" <<XML
<values>
<value name="LOG_FILE" type="string">Session.log</value>
<value name="IS_SQLSERVER_SERVER" type="string">127.0.0.1,${QX_SQLPORT:-14330}</value>
<value name="IS_SQLSERVER_DATABASE" type="string">$db</value>
<value name="IS_SQLSERVER_AUTHENTICATION" type="string">1</value>
<value name="IS_SQLSERVER_SECUSERNAME" type="string">qi</value>
<value name="IS_SQLSERVER_SECPASSWORD" type="string">qi</value>
</values>
XML
echo "connection settings written to $dir"
