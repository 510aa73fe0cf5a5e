#!/usr/bin/env bash
# Builds the whole solution and runs every test under Mono; prints "N passed, N failed" last.
set -u
cd "$(dirname "$0")/.."
dotnet build GpsTracker.slnx -nologo -v q || exit 1
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
mkdir -p .run
# The client's tests show its forms on a display of their own.
Xvfb :91 -screen 0 1024x768x24 -nolisten tcp >.run/xvfb.log 2>&1 &
xvfb=$!
export DISPLAY=:91
trap 'kill $xvfb 2>/dev/null; bash scripts/examples.sh stop; bash scripts/portal.sh stop' EXIT
bash scripts/portal.sh start || exit 1
bash scripts/examples.sh start || exit 1
# Each test assembly runs in an application domain of its own.
mono "$runner" "$PWD/tests/GpsTracker.Tests/bin/Debug/net48/GpsTracker.Tests.dll" \
  "$PWD/tests/GpsTracker.Client.Tests/bin/Debug/net48/GpsTracker.Client.Tests.dll" \
  "$PWD/tests/GpsTracker.Library.Tests/bin/Debug/net48/GpsTracker.Library.Tests.dll" -xml .run/results.xml
status=$?
count() { grep -o '<assembly [^>]*' .run/results.xml | sed -n "s/.* $1=\"\([0-9]*\)\".*/\1/p" | awk '{s+=$1} END {print s+0}'; }
total=$(count total)
failed=$(count failed)
echo "$(( ${total:-0} - ${failed:-0} )) passed, ${failed:-0} failed"
exit $status
