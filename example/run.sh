#!/usr/bin/env bash
# The start: builds the game on first use, starts the game's server stand-in when it is not
# running, and runs the game with http_proxy pointing the game's host name at this machine.
# Usage: example/run.sh [Loading | LoadTest ID... | Table [difficulty]]
set -e
cd "$(dirname "$0")/.."
PORT=${ABNABAT_PORT:-8731}
if [ ! -f example/bin/Debug/net48/Example.exe ] || [ ! -f stubs/GameServer/bin/Debug/net48/GameServer.exe ]; then
  dotnet build -nologo -v q example/Example.csproj >&2
  dotnet build -nologo -v q stubs/GameServer/GameServer.csproj >&2
fi
if ! (exec 3<>/dev/tcp/127.0.0.1/"$PORT") 2>/dev/null; then
  nohup mono stubs/GameServer/bin/Debug/net48/GameServer.exe "$PORT" > /tmp/abnabat-server.log 2>&1 &
  sleep 1
fi
http_proxy=http://127.0.0.1:$PORT exec mono example/bin/Debug/net48/Example.exe "$@"
