#!/usr/bin/env bash
# Builds and starts the program under Mono, inside Xvfb when there is no display.
set -u
cd "$(dirname "$0")"
dotnet build ShogiExplorer/ShogiExplorer.csproj -c Release -nologo -v q > /dev/null || exit 1
export MONO_IOMAP=all PATH="$PWD/stubs/path:$PATH"
exe=ShogiExplorer/bin/Release/net48/ShogiExplorer.exe
if [ -n "${DISPLAY:-}" ]; then exec mono "$exe"; else exec xvfb-run -a -s "-screen 0 1400x900x24" mono "$exe"; fi
