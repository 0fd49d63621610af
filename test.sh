#!/usr/bin/env bash
# Builds everything, runs the xunit tests under Mono and ends with the line "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"
dotnet build Security.sln -nologo -v q || exit 1
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
log=$(mktemp)
# The service tests host Web API in this process: Mono's thread pool must grow past the
# self-host's many waiting receives before outgoing calls get a thread.
MONO_THREADS_PER_CPU=200 mono "$runner" tests/Security.Tests/bin/Debug/net48/Security.Tests.dll -noshadow -parallel none | tee "$log"
status=${PIPESTATUS[0]}
summary=$(grep -E "Total: [0-9]+" "$log" | tail -n 1)
rm -f "$log"
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
if [ -z "$summary" ]; then
    echo "0 passed, 1 failed"
    exit 1
fi
echo "$((total - failed - errors - skipped)) passed, $((failed + errors)) failed"
exit "$status"
