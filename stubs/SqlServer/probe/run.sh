#!/usr/bin/env bash
# Development check for the SQL Server stand-in (this project's tests and runs): compiles the probe with Mono's mcs and
# runs it against a running stand-in (start it with ../start.sh; the port comes from QX_SQLPORT, default 14330).
set -euo pipefail
HERE="$(cd "$(dirname "$0")" && pwd)"
OUT="${TMPDIR:-/tmp}/qx-probe-$$.exe"
mcs -nologo -out:"$OUT" -r:System.Data.dll "$HERE/Probe.cs"
trap 'rm -f "$OUT"' EXIT
mono "$OUT"
