#!/usr/bin/env bash
# Builds every project of the solution, then runs the tests under Mono (and a virtual screen for the forms).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build MileNor.slnx -nologo -v:q -tl:off
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export MONO_IOMAP=all
# A run that hangs (a dialog left open) is stopped after 10 minutes.
timeout 600 xvfb-run -a mono "$runner" tests/MileNor.Tests/bin/Debug/net48/MileNor.Tests.dll -noappdomain -parallel none "$@"
