#!/usr/bin/env bash
# Builds the solution and runs every test under Mono (MONO_IOMAP=all: the code uses Windows paths).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build Zebra.sln -nologo -v q -clp:ErrorsOnly
runner=$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48" -name xunit.console.exe)
rm -rf /tmp/ZebraTest
set +e
MONO_IOMAP=all mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow -parallel none | tee /tmp/zebra-tests.log
status=${PIPESTATUS[0]}
set -e
grep -E '^=== TEST EXECUTION SUMMARY|Total: ' /tmp/zebra-tests.log | tail -1 |
  sed -E 's/.*Total: ([0-9]+), Errors: ([0-9]+), Failed: ([0-9]+), Skipped: ([0-9]+).*/echo "tests: $((\1-\3-\4)) passed, \3 failed, \4 skipped"/e'
exit "$status"
