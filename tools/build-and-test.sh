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
# The sequence editor's box (Courier New 8.25pt) counts the characters that fit in a line one Font.Height high: for
# Courier New fontconfig gives Debian's default monospaced fonts (DejaVu Sans Mono, Liberation Mono) otherwise, whose
# line is taller, so none fits. With URW's fonts it gives Nimbus Mono PS, whose line fits.
ls /usr/share/fonts/*/urw-base35/NimbusMonoPS-Regular.* >/dev/null 2>&1 || need+=(fonts-urw-base35)
[ -e /usr/lib/libgdiplus.so ] || [ -e /usr/lib/libgdiplus.so.0 ] || ls /usr/lib/*/libgdiplus.so* >/dev/null 2>&1 || need+=(libgdiplus)
if [ ${#need[@]} -gt 0 ]; then
  SUDO=; [ "$(id -u)" = 0 ] || SUDO=sudo
  $SUDO apt-get update -q
  DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -q "${need[@]}"
fi
# Say so at once when Courier New still maps to a font whose line does not fit (fonts-liberation, for one, takes it).
fit=$(csharp -r:System.Drawing -e 'var f = new System.Drawing.Font("Courier New", 8.25f); int chars, lines; var size = System.Drawing.Graphics.FromImage(new System.Drawing.Bitmap(1, 1)).MeasureString(new string((char)77, 280), f, new System.Drawing.SizeF(280, f.Height), System.Drawing.StringFormat.GenericTypographic, out chars, out lines); print(chars + " " + f.Name);')
if [ "${fit%% *}" = 0 ]; then
  echo "Courier New is drawn here with ${fit#* }, whose line does not fit one line's height: the sequence editor shows no" >&2
  echo "sequence and its test fails. Make fontconfig give Nimbus Mono PS (fonts-urw-base35) for Courier New." >&2
  exit 1
fi
dotnet build Analysis.slnx -c Debug -nologo -v q
export MONO_IOMAP=all
runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
cd tests/bin/Debug
# The runner runs from beside the tests: the main window reads its splash image beside the running program.
cp "$(dirname "$runner")"/xunit.console.exe* "$(dirname "$runner")"/xunit.runner.*.dll .
xvfb-run -a mono xunit.console.exe Tests.dll -noshadow -parallel none
