#!/usr/bin/env bash
# Builds everything, starts the tests' own PostgreSQL, API stand-in and web host, runs the xunit
# tests under Mono, stops what it started and prints "N passed, N failed".
set -u
cd "$(dirname "$0")"
MODE=test
. scripts/services.sh
build || exit 1
trap stop_services EXIT
start_services || exit 1
mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/lordeTo.Tests.dll -noshadow 2>&1 | tee "$RUN/tests.log"
total=$(grep -oE 'Total: [0-9]+' "$RUN/tests.log" | grep -oE '[0-9]+' | tail -1)
failed=$(grep -oE 'Failed: [0-9]+' "$RUN/tests.log" | grep -oE '[0-9]+' | tail -1)
errors=$(grep -oE 'Errors: [0-9]+' "$RUN/tests.log" | grep -oE '[0-9]+' | tail -1)
failed=$(( ${failed:-0} + ${errors:-1} ))
echo "$(( ${total:-0} - failed )) passed, $failed failed"
[ "$failed" -eq 0 ] && [ "${total:-0}" -gt 0 ]
