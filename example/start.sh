#!/bin/bash
# The start: builds, starts the update server stand-in on a free loopback port, points the built
# copy of the settings at it and runs the host program that plays Unity's part.
set -e
cd "$(dirname "$0")/.."
dotnet build example/Host/Host.csproj -v q -nologo
out=example/Host/bin/Debug/net48
log=$(mktemp)
python3 stubs/update_server.py --data "$out/data" --port 0 2>/dev/null >"$log" &
server=$!
trap 'kill $server' EXIT
until grep -q "listening on" "$log"; do sleep 0.1; done
url=$(sed -n 's/.*listening on \(http[^ ]*\).*/\1/p' "$log")
sed -i "s#\"ApiURL\": \"[^\"]*\"#\"ApiURL\": \"$url\"#; s#\"UploadURL\": \"[^\"]*\"#\"UploadURL\": \"$url/upload\"#" "$out/StreamingAssets/settings.json"
mono "$out/Host.exe"
