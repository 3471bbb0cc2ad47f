#!/usr/bin/env bash
# Builds everything, runs all tests under mono (windows under Xvfb) and prints "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
dotnet build EShopAssistant.sln -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
bin=tests/EShopAssistant.Tests/bin/Debug/net48
export MONO_IOMAP=all
out=$(mktemp)
(cd $bin && xvfb-run -a -s "-screen 0 1280x1024x24" mono xunit.console.exe EShopAssistant.Tests.dll -noshadow -parallel none -xml "$out.xml") | tee "$out"
total=$(grep -o 'total="[0-9]*"' "$out.xml" | head -1 | grep -o '[0-9]*')
failed=$(grep -o 'failed="[0-9]*"' "$out.xml" | head -1 | grep -o '[0-9]*')
errors=$(grep -o 'errors="[0-9]*"' "$out.xml" | head -1 | grep -o '[0-9]*')
skipped=$(grep -o 'skipped="[0-9]*"' "$out.xml" | head -1 | grep -o '[0-9]*')
failed=$(( ${failed:-1} + ${errors:-0} ))
passed=$(( ${total:-0} - failed + ${errors:-0} - ${skipped:-0} ))
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
