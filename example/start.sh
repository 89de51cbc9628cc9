#!/usr/bin/env bash
# Starts the game on this machine: packs a copy of the content into a StreamingAssets folder, starts the
# server stand-in on 127.0.0.1 in the background, runs the host (Unity's part) in the foreground reading the
# player's input, and stops the server when the host ends.
# Usage: example/start.sh [WORKFOLDER]   (default example/run; ports from TCP_PORT and HTTP_PORT, 4531 and 8080;
# SERVER_OPTIONS adds options to the server stand-in's command line, such as --superuser NAME)
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
work=$(mkdir -p "${1:-$root/example/run}" && cd "${1:-$root/example/run}" && pwd)
tcp=${TCP_PORT:-4531}
http=${HTTP_PORT:-8080}
assets=$work/StreamingAssets

rm -rf "$assets"
cp -r "$root/002_AdvGame/Content" "$assets"
dotnet run --project "$root/003_valreNo" -- "$assets" > "$work/pack.log"
dotnet build "$root/stubs/GameServer" -v q -nologo > "$work/build.log"
dotnet build "$root/example/GameHost" -v q -nologo >> "$work/build.log"

set -m
dotnet run --no-build --project "$root/stubs/GameServer" -- --tcp "$tcp" --http "$http" --content "$assets" ${SERVER_OPTIONS:-} > "$work/server.log" 2>&1 &
server=$!
set +m
trap 'kill -TERM -- -$server 2>/dev/null; wait $server 2>/dev/null || true' EXIT
for i in $(seq 100); do
    (exec 3<>"/dev/tcp/127.0.0.1/$http") 2>/dev/null && break
    kill -0 $server 2>/dev/null || { cat "$work/server.log"; exit 1; }
    sleep 0.3
done

dotnet run --no-build --project "$root/example/GameHost" -- "$assets" "$work/persistent" "127.0.0.1:$http"
