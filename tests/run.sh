#!/usr/bin/env bash
# Builds every project, then runs the xunit tests under Mono and Xvfb.
set -eu
cd "$(dirname "$0")/.."
dotnet build RoboServer.sln
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: *//')
runner="$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
export MONO_IOMAP=all
scratch=$(mktemp -d)
trap 'rm -rf "$scratch"' EXIT
export MONO_REGISTRY_PATH="$scratch/registry" HOME="$scratch/home" TMPDIR="$scratch/tmp"
mkdir -p "$HOME" "$TMPDIR"
xvfb-run -a mono "$runner" tests/RoboServer.Tests/bin/Debug/net48/RoboServer.Tests.dll -noappdomain | tee "$scratch/summary"
summary=$(grep -E "Total: [0-9]+" "$scratch/summary" | tail -1)
total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
[ "$failed" -eq 0 ] && [ "$errors" -eq 0 ] && [ "$total" -gt 0 ]
