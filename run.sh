#!/usr/bin/env bash
# The start: builds the game and the game server stand-in, starts the server on 127.0.0.1:8090,
# then the game, which reads typed commands from standard input (see README.md).
set -e
cd "$(dirname "$0")"
dotnet build stubs/GameServer/GameServer.csproj -nologo -v q -clp:ErrorsOnly
dotnet build Program.csproj -nologo -v q -clp:ErrorsOnly
mkdir -p .player
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll > .player/server.log 2>&1 &
server=$!
trap 'kill $server 2>/dev/null' EXIT
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/8090) 2>/dev/null && break; sleep 0.2; done
dotnet bin/Debug/net10.0/Program.dll
