#!/bin/bash
# Builds the program, starts the SQL Server stand-in and starts the program (on Xvfb :99 when no
# DISPLAY is set). `bash stubs/SqlServer/run.sh stop` stops the stand-in afterwards.
set -e
cd "$(dirname "$0")/.."
bash scripts/setup.sh
dotnet build src -v q -nologo
bash stubs/SqlServer/run.sh start
if [ -z "$DISPLAY" ]; then
  Xvfb :99 -screen 0 1280x900x24 >/dev/null 2>&1 &
  export DISPLAY=:99
  sleep 2
fi
cd src/bin/Debug/net48
exec mono SmartView.exe
