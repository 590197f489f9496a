#!/bin/bash
# Starts the SQL Server stand-in (see README.md): initialises once and starts a PostgreSQL 15 cluster under
# DIR (default $SQLSTUB_DIR or /tmp/sqlserver-stub), listening on 127.0.0.1 only, then the TDS endpoint in the background.
#   start.sh [DIR]        env: SQLSTUB_PORT (TDS port, default 1433), SQLSTUB_PGPORT (PostgreSQL port, default 54329),
#                              SQLSTUB_SCHEMA (schema script folder or file for newly attached databases)
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
DIR=${1:-${SQLSTUB_DIR:-/tmp/sqlserver-stub}}
PORT=${SQLSTUB_PORT:-1433}
PGPORT=${SQLSTUB_PGPORT:-54329}
PGBIN=$(ls -d /usr/lib/postgresql/15/bin 2>/dev/null || dirname "$(command -v pg_ctl)")
mkdir -p "$DIR"; DIR=$(cd "$DIR" && pwd)
as_pg() { if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi; }
if [ ! -f "$DIR/pg/PG_VERSION" ]; then
  mkdir -p "$DIR/pg"; [ "$(id -u)" = 0 ] && chown postgres "$DIR/pg" && chmod o+x "$DIR"
  as_pg "$PGBIN/initdb" -D "$DIR/pg" -U postgres -A trust -E UTF8 --locale=C.UTF-8 >"$DIR/initdb.log"
fi
if ! as_pg "$PGBIN/pg_ctl" -D "$DIR/pg" status >/dev/null 2>&1; then
  as_pg "$PGBIN/pg_ctl" -D "$DIR/pg" -l "$DIR/pg/postgres.log" -w -t 60 start \
    -o "-p $PGPORT -c listen_addresses=127.0.0.1 -c unix_socket_directories='' -c max_connections=200" >/dev/null
fi
DLL="$HERE/bin/SqlServerStub.dll"
dotnet build "$HERE/SqlServerStub.csproj" -nologo -v q >"$DIR/build.log" || { cat "$DIR/build.log" >&2; exit 1; }
if [ -f "$DIR/stub.pid" ] && kill -0 "$(cat "$DIR/stub.pid")" 2>/dev/null; then kill "$(cat "$DIR/stub.pid")"; sleep 1; fi
SCHEMA=${SQLSTUB_SCHEMA:-$HERE/../../Norvedex.Common.Data/src/Schema}
nohup dotnet "$DLL" --port "$PORT" --pg "Host=127.0.0.1;Port=$PGPORT;Username=postgres" --pgbin "$PGBIN" \
  --schema "$SCHEMA" >"$DIR/stub.log" 2>&1 &
echo $! >"$DIR/stub.pid"
for i in $(seq 1 100); do
  if grep -q "listening" "$DIR/stub.log" 2>/dev/null; then echo "SQL Server stand-in ready on 127.0.0.1,$PORT (PostgreSQL 127.0.0.1:$PGPORT, log $DIR/stub.log)"; exit 0; fi
  kill -0 "$(cat "$DIR/stub.pid")" 2>/dev/null || break; sleep 0.2
done
echo "SQL Server stand-in failed to start, see $DIR/stub.log" >&2; cat "$DIR/stub.log" >&2; exit 1
