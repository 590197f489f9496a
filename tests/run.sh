#!/usr/bin/env bash
# Builds every part and the tests, starts what the tests need, runs them all under Mono
# and ends with the line "N passed, N failed".
set -e
cd "$(dirname "$0")/.."
# the WinForms tests need an X display: without one, run everything under a private Xvfb
if [ -z "$DISPLAY" ]; then exec xvfb-run -a bash "$0" "$@"; fi
export MONO_IOMAP=all
dotnet build Norvedex.sln -nologo -v q -clp:ErrorsOnly
for start in tests/start.d/*.sh; do [ -e "$start" ] && bash "$start"; done
runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
rm -rf tests/bin/results && mkdir -p tests/bin/results
status=0
for dir in tests/bin/*.Tests; do
    name=$(basename "$dir"); dll="$dir/$name.dll"
    mono "$runner" "$dll" -noshadow -xml "tests/bin/results/$name.xml" || status=1
done
python3 - <<'PY'
import glob, xml.etree.ElementTree as ET
passed = failed = skipped = 0
for f in glob.glob('tests/bin/results/*.xml'):
    for a in ET.parse(f).getroot().iter('assembly'):
        passed += int(a.get('passed')); failed += int(a.get('failed')) + int(a.get('errors', 0)); skipped += int(a.get('skipped'))
print(f"{passed} passed, {failed} failed" + (f", {skipped} skipped" if skipped else ""))
PY
exit $status
