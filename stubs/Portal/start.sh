#!/bin/bash
# Starts the portal stand-in (Program.cs) in the background on 127.0.0.1:PORT, unless one answers there already.
#   start.sh [DIR]        DIR (default $PORTAL_DIR or /tmp/portal-stub) holds its build log, log and pid;
#                         env: PORTAL_PORT (default 7413). Stop: kill $(cat DIR/portal.pid)
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
DIR=${1:-${PORTAL_DIR:-/tmp/portal-stub}}
PORT=${PORTAL_PORT:-7413}
mkdir -p "$DIR"
if (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null; then echo "portal stand-in already answers on 127.0.0.1:$PORT"; exit 0; fi
dotnet build "$HERE/PortalStub.csproj" -nologo -v q >"$DIR/build.log" || { cat "$DIR/build.log" >&2; exit 1; }
nohup dotnet "$HERE/bin/PortalStub.dll" "$PORT" >"$DIR/portal.log" 2>&1 &
echo $! >"$DIR/portal.pid"
for i in $(seq 1 100); do
  if grep -q "listening" "$DIR/portal.log" 2>/dev/null; then echo "portal stand-in ready on http://127.0.0.1:$PORT/Api/PmsApi.asmx (log $DIR/portal.log)"; exit 0; fi
  kill -0 "$(cat "$DIR/portal.pid")" 2>/dev/null || break; sleep 0.2
done
echo "portal stand-in failed to start, see $DIR/portal.log" >&2; cat "$DIR/portal.log" >&2; exit 1
