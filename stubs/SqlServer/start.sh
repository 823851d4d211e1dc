#!/usr/bin/env bash
# Stand-in for SQL Server, for this project's tests and runs: builds the TDS server if needed, initialises and starts this
# project's PostgreSQL cluster (127.0.0.1 only), then starts the stand-in in the background and waits for its port.
# Idempotent: anything already running is left as it is.
set -euo pipefail
HERE="$(cd "$(dirname "$0")" && pwd)"
PGDATA="${QX_PGDATA:-/tmp/qualanix-pgdata}"
PGPORT="${QX_PGPORT:-55432}"
SQLPORT="${QX_SQLPORT:-14330}"
LOG="${QX_SQLLOG:-/tmp/qualanix-sqlserver-$SQLPORT.log}"
PIDFILE="/tmp/qualanix-sqlserver-$SQLPORT.pid"
PGBIN="${QX_PGBIN:-$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -1)}"
[ -x "$PGBIN/pg_ctl" ] || { echo "start.sh: PostgreSQL server binaries not found (apt-get install postgresql)" >&2; exit 1; }

as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
port_open() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }

exec 9>"/tmp/qualanix-sqlserver-$SQLPORT.lock"
flock 9

# 1. build
DLL="$HERE/bin/Release/net10.0/QxSqlServer.dll"
needs_build() { [ ! -f "$DLL" ] || [ -n "$(find "$HERE/src" "$HERE/QxSqlServer.csproj" -newer "$DLL" -print -quit)" ]; }
if needs_build; then
  exec 8>/tmp/qualanix-sqlserver-build.lock
  flock 8
  if needs_build; then
    echo "start.sh: building the SQL Server stand-in" >&2
    (cd "$HERE" && dotnet build -c Release -nologo -v q >&2)
  fi
  exec 8>&-
fi

# 2. PostgreSQL cluster
if [ ! -f "$PGDATA/PG_VERSION" ]; then
  mkdir -p "$PGDATA"
  [ "$(id -u)" = 0 ] && chown postgres: "$PGDATA"
  chmod 700 "$PGDATA"
  as_pg "$PGBIN/initdb" -D "$PGDATA" -U postgres --auth=trust -E UTF8 --locale=C.UTF-8 >/dev/null
fi
if ! as_pg "$PGBIN/pg_ctl" -D "$PGDATA" status >/dev/null 2>&1; then
  as_pg "$PGBIN/pg_ctl" -D "$PGDATA" -l "$PGDATA/server.log" -w -t 60 \
    -o "-p $PGPORT -k $PGDATA -c listen_addresses=127.0.0.1 -c max_connections=300 -c fsync=off -c synchronous_commit=off -c full_page_writes=off" start >/dev/null 8>&- 9>&-
fi

# 3. the stand-in (restarted when it was started by this script from an older build)
if port_open "$SQLPORT"; then
  if [ -f "$PIDFILE" ] && [ "$DLL" -nt "$PIDFILE" ] && kill -0 "$(cat "$PIDFILE")" 2>/dev/null; then
    kill "$(cat "$PIDFILE")"; for _ in $(seq 1 40); do port_open "$SQLPORT" || break; sleep 0.25; done
  else
    exit 0
  fi
fi
QX_SQLPORT="$SQLPORT" QX_PGPORT="$PGPORT" setsid nohup dotnet "$DLL" >>"$LOG" 2>&1 < /dev/null 8>&- 9>&- &
echo $! > "$PIDFILE"
for _ in $(seq 1 120); do
  if port_open "$SQLPORT"; then echo "start.sh: SQL Server stand-in on 127.0.0.1,$SQLPORT (log $LOG)" >&2; exit 0; fi
  if ! kill -0 "$(cat "$PIDFILE")" 2>/dev/null; then echo "start.sh: the stand-in exited; see $LOG" >&2; tail -20 "$LOG" >&2; exit 1; fi
  sleep 0.5
done
echo "start.sh: the stand-in did not open port $SQLPORT; see $LOG" >&2
exit 1
