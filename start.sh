#!/usr/bin/env bash
# Builds the web application and the stand-in data service, then starts the stand-in data service (stubs/DataService),
# fastcgi-mono-server4 with the web application and nginx; serves http://127.0.0.1:8080 until stopped (Ctrl-C).
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
run=$root/.run
mkdir -p "$run/logs" "$run/tmp"
cd "$root"
dotnet build stubs/DataService/DataService.csproj -v q -nologo
dotnet build VelnoLia/VelnoLia.csproj -v q -nologo
trap 'kill $(jobs -p) 2>/dev/null || true' EXIT
mono stubs/DataService/bin/Debug/net48/DataService.exe http://localhost:9999 > "$run/logs/dataservice.log" 2>&1 &
fastcgi-mono-server4 /applications=/:"$root/VelnoLia/" /socket=tcp:127.0.0.1:9123 > "$run/logs/fastcgi.log" 2>&1 &
nginx -p "$run/" -c "$root/host/nginx.conf" -g 'daemon off;' &
echo "Serving http://127.0.0.1:8080"
wait -n
