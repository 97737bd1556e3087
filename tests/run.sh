#!/bin/bash
# Builds the solution and runs the tests under Mono (a display from Xvfb). pcscd and the
# stand-in card must be running (see README).
set -e
cd "$(dirname "$0")/.."
dotnet build CardManager.sln -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
MONO_IOMAP=all xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" bin/tests/Tests.dll -parallel none -noshadow "$@"
