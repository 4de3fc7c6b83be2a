#!/usr/bin/env bash
# Builds PaintingPC, starts Xvfb (when DISPLAY is unset) and the stand-ins on a new database,
# and runs the tests.
set -e
cd "$(dirname "$0")"
pids=""
trap 'kill $pids 2>/dev/null' EXIT
if [ -z "$DISPLAY" ]; then
    Xvfb :97 -screen 0 1600x1200x24 > /dev/null 2>&1 &
    pids="$!"
    export DISPLAY=:97
fi
dotnet build tests/PaintingPC.Tests -nologo -v q
run="$PWD/run/test"
rm -rf "$run"
source stubs/standins.sh
pids="$pids $standin_pids"
export MONO_IOMAP=all WMS_RECEIVED="$run/wms-received.txt"
dotnet test tests/PaintingPC.Tests --no-build
