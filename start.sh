#!/usr/bin/env bash
# Starts the app as a phone would, with what it needs from stubs/: the replacement server on 127.0.0.1,
# then the Device (the phone) pointed at it. Commands are read from standard input (see README); `quit` ends both.
set -euo pipefail
cd "$(dirname "$0")"
port="${PORT:-5080}"
dotnet build stubs/Server -v q -nologo >/dev/null
dotnet build stubs/Device -v q -nologo >/dev/null
dotnet run --no-build --project stubs/Server -- --urls "http://127.0.0.1:$port" >"${TMPDIR:-/tmp}/bratefen-server.log" 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for _ in $(seq 100); do
  curl -s -o /dev/null "http://127.0.0.1:$port/" && break
  sleep 0.2
done
export BRATEFEN_SERVER="http://127.0.0.1:$port"
export BRATEFEN_DATA="${BRATEFEN_DATA:-${TMPDIR:-/tmp}/bratefen-device}"
dotnet run --no-build --project stubs/Device "$@" 2>"${TMPDIR:-/tmp}/bratefen-app.log"
