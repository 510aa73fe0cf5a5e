#!/usr/bin/env bash
# Builds the whole solution and runs every test under Mono; prints "N passed, N failed" last.
set -u
cd "$(dirname "$0")/.."
dotnet build GpsTracker.slnx -nologo -v q || exit 1
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
mkdir -p .run
bash scripts/portal.sh start || exit 1
trap 'bash scripts/portal.sh stop' EXIT
mono "$runner" tests/GpsTracker.Tests/bin/Debug/net48/GpsTracker.Tests.dll -xml .run/results.xml
status=$?
total=$(grep -o 'total="[0-9]*"' .run/results.xml | head -1 | grep -o '[0-9]*')
failed=$(grep -o 'failed="[0-9]*"' .run/results.xml | head -1 | grep -o '[0-9]*')
echo "$(( ${total:-0} - ${failed:-0} )) passed, ${failed:-0} failed"
exit $status
