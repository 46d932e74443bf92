#!/usr/bin/env bash
# Builds everything and runs all tests (window tests need a display: xvfb-run gives one where there is none).
set -e
cd "$(dirname "$0")"
dotnet build tests/Tests.csproj -nologo -v q
export XDG_DATA_HOME=$(mktemp -d)
run=(mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/Tests.dll -noshadow -parallel none)
if [ -z "$DISPLAY" ]; then xvfb-run -a "${run[@]}"; else "${run[@]}"; fi
