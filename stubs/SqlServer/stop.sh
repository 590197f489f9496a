#!/bin/bash
# Stops the SQL Server stand-in and its PostgreSQL cluster started by start.sh [DIR].
DIR=${1:-${SQLSTUB_DIR:-/tmp/sqlserver-stub}}
PGBIN=$(ls -d /usr/lib/postgresql/15/bin 2>/dev/null || dirname "$(command -v pg_ctl)")
[ -f "$DIR/stub.pid" ] && kill "$(cat "$DIR/stub.pid")" 2>/dev/null && rm -f "$DIR/stub.pid"
if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$PGBIN/pg_ctl" -D "$DIR/pg" -m fast stop; else "$PGBIN/pg_ctl" -D "$DIR/pg" -m fast stop; fi
