#!/usr/bin/env bash
# Builds PaintingPC, starts the stand-ins and opens the station chosen by PageView.
set -e
cd "$(dirname "$0")"
dotnet build src/PaintingPC.csproj -nologo -v q
run="$PWD/run/start"
source stubs/standins.sh
trap 'kill $standin_pids 2>/dev/null' EXIT
cd src/bin/Debug/net48
MONO_IOMAP=all mono PaintingPC.exe
