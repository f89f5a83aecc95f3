#!/usr/bin/env bash
# Builds every project and runs the tests under Mono (installing Mono, Xvfb and libgdiplus when missing).
set -euo pipefail
cd "$(dirname "$0")/.."
need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v xvfb-run >/dev/null || need+=(xvfb xauth)
ls /usr/lib/*/libsqlite3.so.0 >/dev/null 2>&1 || need+=(libsqlite3-0)
# The mzData 1.05 schema the mzData export validates against (Core copies it beside the programs as mzdata.xsd).
[ -e /usr/share/openms/SCHEMAS/mzData_1_05.xsd ] || need+=(openms-common)
[ -e /usr/lib/libgdiplus.so ] || [ -e /usr/lib/libgdiplus.so.0 ] || ls /usr/lib/*/libgdiplus.so* >/dev/null 2>&1 || need+=(libgdiplus)
if [ ${#need[@]} -gt 0 ]; then
  SUDO=; [ "$(id -u)" = 0 ] || SUDO=sudo
  $SUDO apt-get update -q
  DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -q "${need[@]}"
fi
dotnet build Analysis.slnx -c Debug -nologo -v q
export MONO_IOMAP=all
runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
cd tests/bin/Debug
xvfb-run -a mono "$runner" Tests.dll -noshadow -parallel none
