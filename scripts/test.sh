#!/bin/bash
# Builds the program, the stand-ins and the tests, starts the SQL Server stand-in, then runs the tests
# (on Xvfb when no DISPLAY is set) and stops what it started.
set -e
cd "$(dirname "$0")/.."
bash scripts/setup.sh
dotnet build tests/SmartView.Tests -v q -nologo
bash stubs/SqlServer/run.sh start
trap 'bash stubs/SqlServer/run.sh stop' EXIT
if [ -z "$DISPLAY" ]; then
  xvfb-run -a dotnet test tests/SmartView.Tests --no-build -nologo
else
  dotnet test tests/SmartView.Tests --no-build -nologo
fi
