#!/usr/bin/env bash
# Builds everything, runs all tests under mono (windows under Xvfb) and prints "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
dotnet build EShopAssistant.sln -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }
bin=tests/EShopAssistant.Tests/bin/Debug/net48
export MONO_IOMAP=all
out=$(mktemp)
# -noappdomain: Mono at times hangs or dies unloading the tests' AppDomain after the last test (its timer thread is
# aborted mid-sort), which leaves no result file.
(cd $bin && timeout 1800 xvfb-run -a -s "-screen 0 1280x1024x24" mono xunit.console.exe EShopAssistant.Tests.dll -noshadow -noappdomain -parallel none -xml "$out.xml") | tee "$out"
attr() { grep -o "$1=\"[0-9]*\"" "$out.xml" 2>/dev/null | head -1 | grep -o '[0-9]*'; }
passed=$(attr passed); failed=$(attr failed); errors=$(attr errors)
# No result file means the runner itself broke: count that as one failure.
[ -n "$passed" ] || { passed=0; failed=1; }
failed=$(( ${failed:-0} + ${errors:-0} ))
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
