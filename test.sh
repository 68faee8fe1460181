#!/usr/bin/env bash
# Builds everything and runs the tests; the tests start the program with start.sh and use it over HTTP.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build VelnoLia.slnx -nologo -v q
dotnet test tests/VelnoLia.Tests/VelnoLia.Tests.csproj --no-build -nologo "$@"
