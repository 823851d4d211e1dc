#!/usr/bin/env bash
# Stand-in for SQL Server, for this project's tests and runs: stops the stand-in and this project's PostgreSQL cluster.
set -uo pipefail
PGDATA="${QX_PGDATA:-/tmp/qualanix-pgdata}"
SQLPORT="${QX_SQLPORT:-14330}"
PIDFILE="/tmp/qualanix-sqlserver-$SQLPORT.pid"
PGBIN="${QX_PGBIN:-$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -1)}"
as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
if [ -f "$PIDFILE" ]; then
  pid="$(cat "$PIDFILE")"
  kill "$pid" 2>/dev/null && for _ in $(seq 1 20); do kill -0 "$pid" 2>/dev/null || break; sleep 0.25; done
  rm -f "$PIDFILE"
fi
if [ "${1:-}" != "--keep-pg" ] && [ -f "$PGDATA/PG_VERSION" ]; then
  as_pg "$PGBIN/pg_ctl" -D "$PGDATA" -m fast -w stop >/dev/null 2>&1 || true
fi
exit 0
