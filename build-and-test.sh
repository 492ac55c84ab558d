#!/usr/bin/env bash
# Builds the whole solution and runs all tests with the xUnit console runner under Mono and Xvfb.
# Prints "N passed, N failed" last; exits non-zero when the build or a test fails.
set -uo pipefail
cd "$(dirname "$0")"

dotnet build UNI.sln -c Debug -nologo -v q || { echo "0 passed, 1 failed"; exit 1; }

runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
xvfb-run -a mono "$runner" tests/UNI.Tests/bin/Debug/net48/UNI.Tests.dll -noshadow -xml TestResults.xml
status=$?

python3 - <<'PY'
import xml.etree.ElementTree as ET
try:
    a = ET.parse("TestResults.xml").getroot().find("assembly")
    passed, failed = int(a.get("passed")), int(a.get("failed")) + int(a.get("errors", 0))
except Exception:
    passed, failed = 0, 1
print(f"{passed} passed, {failed} failed")
PY
[ $status -eq 0 ] || exit 1
