#!/usr/bin/env bash
# Builds and starts the site (./run.sh), runs the end-to-end tests in Tests/ against it, then stops
# what run.sh started. Exits non-zero when the build, the start or a test fails.
set -e
cd "$(dirname "$0")"
trap './run.sh stop' EXIT
./run.sh
results=.run/test-results
rm -rf "$results"
rc=0
dotnet test Tests/Tests.csproj --results-directory "$results" --logger "trx;LogFileName=tests.trx" || rc=$?
# One plain closing line: "Tests: N passed, N failed".
if [ -f "$results/tests.trx" ]; then
  counters=$(grep -o '<Counters [^>]*>' "$results/tests.trx")
  count() { echo "$counters" | grep -o " $1=\"[0-9]*\"" | grep -o '[0-9]*'; }
  echo "Tests: $(count passed) passed, $(count failed) failed"
fi
exit $rc
