#!/usr/bin/env bash
# The start: the servers' stand-in on 127.0.0.1:$GAME_SERVER_PORT (default 8080; started unless one answers there already,
# and left running so that a later start logs the same player in), then the host. Usage: host/start.sh [--edit-mode] [<frames>]
# (--edit-mode: the game's edit mode, GameContext.EditMod)
# Stop the stand-in: kill $(cat "${TMPDIR:-/tmp}/game-server-8080.pid") (8080: the port it was started on).
set -e
cd "$(dirname "$0")/.."
port=${GAME_SERVER_PORT:-8080}
up() { (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; }
dotnet build stubs/GameServer -nologo -v q && dotnet build host -nologo -v q
if ! up; then
  log="${TMPDIR:-/tmp}/game-server-$port.log"
  nohup dotnet run --no-build --project stubs/GameServer -- "$port" > "$log" 2>&1 &
  echo $! > "${TMPDIR:-/tmp}/game-server-$port.pid"
  for i in $(seq 100); do grep -q "stand-in" "$log" && break; sleep 0.2; done
fi
exec dotnet run --no-build --project host -- "http://127.0.0.1:$port" "$@"
