#!/usr/bin/env bash
# Builds every project and runs every test under Mono (Windows Forms tests in Xvfb).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Zalroza.slnx
export MONO_IOMAP=all
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
xvfb-run -a mono "$runner" tests/bin/Debug/net48/Zalroza.Tests.dll -noshadow
