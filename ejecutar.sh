#!/usr/bin/env bash
# Starts the program on Linux: builds it, brings up the stand-ins of stubs/ (database, web services,
# Crystal Reports registry entry) and opens Vista.exe under Mono; under Xvfb when there is no display.
set -euo pipefail
cd "$(dirname "$0")"
raiz=$(pwd)
dotnet build Solucion.slnx -v q -nologo
bash stubs/iniciar.sh start
trap 'bash "$raiz/stubs/iniciar.sh" stop' EXIT
cd Vista/bin/Debug/net48
if [ -n "${DISPLAY:-}" ]; then MONO_IOMAP=all mono Vista.exe; else MONO_IOMAP=all xvfb-run -a mono Vista.exe; fi
