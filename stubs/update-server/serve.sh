#!/usr/bin/env bash
# Stand-in for the program's update server, a plain static file host that no machine here reaches.
# Lays out a web root outside the repo (the program built as 1.0.1.0 in releases/main.zip, its version and
# description, and zip archives of placeholder folders as app/*.rar), points UpdateHost in the built
# program's .exe.config at it and serves it on 127.0.0.1. Usage: bash stubs/update-server/serve.sh [port]
set -euo pipefail
cd "$(dirname "$0")/../.."
port=${1:-8765}
host=http://127.0.0.1:$port
root=${TMPDIR:-/tmp}/autofarmtiktok-update-server
version=1.0.1.0
rm -rf "$root"
mkdir -p "$root/version" "$root/update-decription" "$root/releases" "$root/app" "$root/build"
setHost() { sed -i "s#\(key=\"UpdateHost\" value=\"\)[^\"]*#\1$host#" "$1"; }

# the FontAwesome.Sharp stand-in keeps its version: the program built before asks for that one
dotnet build stubs/FontAwesome.Sharp -c Release -o "$root/build"
dotnet build src -c Release -p:Version=$version -p:BuildProjectReferences=false -o "$root/build"
setHost "$root/build/AutoFarmTiktok.exe.config"
(cd "$root/build" && python3 -m zipfile -c "$root/releases/main.zip" *)
echo "$version" > "$root/version/newest.txt"
printf 'Phiên bản %s\nSửa lỗi và cải thiện tốc độ\n' "$version" > "$root/update-decription/$version.txt"

for name in ExtensionVPN default PureVPN ZenmateVPN ExtensionBlockVideo; do
    mkdir -p "$root/placeholder/$name"
    echo "$name" > "$root/placeholder/$name/$name.txt"
    (cd "$root/placeholder/$name" && python3 -m zipfile -c "$root/app/$name.rar" "$name.txt")
done

dotnet build src
setHost src/bin/Debug/net48/AutoFarmTiktok.exe.config
cd "$root" && exec python3 -m http.server "$port" --bind 127.0.0.1
