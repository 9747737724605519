#!/usr/bin/env bash
# Builds the program and the tests, runs every test under Mono (Xvfb for the tests that create
# controls) and ends with one line: "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
log=$(mktemp)
xvfb-run -a -s "-screen 0 1280x1024x24" \
  dotnet test tests/Tests.csproj -c Release --blame-hang-timeout 5m --blame-hang-dump-type none "$@" 2>&1 | tee "$log"
rc=${PIPESTATUS[0]}
read -r passed failed < <(sed -nE 's/^(Passed|Failed)! +- +Failed: +([0-9]+), Passed: +([0-9]+),.*/\3 \2/p' "$log" |
  awk '{p+=$1; f+=$2} END {print p+0, f+0}')
rm -f "$log"
if [ "$rc" -ne 0 ] && [ "$failed" -eq 0 ]; then failed=1; fi   # build error, crash or hang
echo "$passed passed, $failed failed"
exit "$rc"
