#!/usr/bin/env bash
# Builds everything and runs the tests under Mono (inside Xvfb), ending with "N passed, N failed".
set -u
cd "$(dirname "$0")"
dotnet build ShogiExplorer.slnx -c Release -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
out=tests/bin/Release/net48
export MONO_IOMAP=all
xvfb-run -a mono "$runner" "$out/ShogiExplorer.Tests.dll" -noshadow -xml "$out/results.xml" 2>&1 | tee "$out/results.txt"
rc=${PIPESTATUS[0]}
total=$(sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$out/results.txt" | tail -1)
set -- ${total:-0 1 0 0}
echo "$(( $1 - $3 - $4 )) passed, $(( $3 + $2 )) failed"
[ "$rc" -eq 0 ] && [ "$2" -eq 0 ] && [ "$3" -eq 0 ]
