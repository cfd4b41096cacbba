#!/usr/bin/env bash
# Builds the solution and runs the xunit tests under Mono, with the stand-ins of stubs/ up.
set -euo pipefail
raiz=$(cd "$(dirname "$0")/.." && pwd)
cd "$raiz"
dotnet build Solucion.slnx -nologo -v q
if [ -f stubs/iniciar.sh ]; then
  bash stubs/iniciar.sh start
  trap 'bash stubs/iniciar.sh stop' EXIT
fi
# The runner's copy in the output folder (see Tests.csproj): the report viewer finds its layouts next to it.
runner=tests/bin/Debug/net48/xunit.console.exe
salida=$(mktemp)
set +e
MONO_IOMAP=all timeout 1500 xvfb-run -a mono "$runner" tests/bin/Debug/net48/Tests.dll "$@" 2>&1 | tee "$salida"
codigo=${PIPESTATUS[0]}
set -e
# The plain closing line: "N passed, N failed".
sed -nE 's/.*Total: ([0-9]+), Errors: ([0-9]+), Failed: ([0-9]+), Skipped: ([0-9]+).*/\1 \2 \3 \4/p' "$salida" |
  awk '{printf "%d passed, %d failed, %d skipped\n", $1-$2-$3-$4, $2+$3, $4}'
rm -f "$salida"
exit "$codigo"
