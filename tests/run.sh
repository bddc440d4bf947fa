#!/usr/bin/env bash
# Builds and runs all tests. Starts a Garnet server (garnet-server from the tool manifest, with its
# RedisJSON-compatible extension GarnetJSON), the stand-in for Redis with RedisJSON, on the address
# that tests/App.config names, and stops it by its process id afterwards.
set -u
cd "$(dirname "$0")/.."
dotnet tool restore || exit 1
arch=x64; [ "$(uname -m)" = aarch64 ] && arch=arm64
tool=$HOME/.nuget/packages/garnet-server/2.2.13/tools/net10.0/any
ext=$tool/linux-$arch/extensions
dotnet "$tool/GarnetServer.dll" --bind 127.0.0.1 --port 6391 -m 64m --index 1m --extension-bin-paths "$ext" \
    --extension-allow-unsigned --loadmodulecs "$ext/GarnetJSON.dll" > /tmp/garnet-6391.log 2>&1 &
garnet=$!
trap 'kill $garnet' EXIT
for i in $(seq 60); do
    (exec 3<>/dev/tcp/127.0.0.1/6391) 2>/dev/null && break
    kill -0 $garnet 2>/dev/null || { cat /tmp/garnet-6391.log; exit 1; }
    sleep 0.5
done
dotnet test tests
