#!/usr/bin/env bash
# Builds the solution and runs the tests under Mono; prints "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"
dotnet build WireView.sln -nologo -v q || exit 1
out="$PWD/tests/bin/Debug/net48"
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe
# The tests write the registry, which Mono keeps under $HOME: give them a HOME of their own.
testhome="$(mktemp -d)"
rm -f "$out/results.xml"
(cd "$out" && HOME="$testhome" xvfb-run -a mono "$runner" Tests.dll -noshadow -xml "$out/results.xml")
status=$?
rm -rf "$testhome"
if [ -f "$out/results.xml" ]; then
  total=$(grep -o 'total="[0-9]*"' "$out/results.xml" | head -1 | grep -o '[0-9]*')
  failed=$(grep -o 'failed="[0-9]*"' "$out/results.xml" | head -1 | grep -o '[0-9]*')
  errors=$(grep -o 'errors="[0-9]*"' "$out/results.xml" | head -1 | grep -o '[0-9]*')
  skipped=$(grep -o 'skipped="[0-9]*"' "$out/results.xml" | head -1 | grep -o '[0-9]*')
  failed=$((failed + errors))
  echo "$((total - failed - skipped)) passed, $failed failed"
else
  echo "0 passed, 1 failed"
  status=1
fi
exit $status
