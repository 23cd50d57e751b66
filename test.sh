#!/bin/bash
# Builds the program, its stand-ins and the tests, and runs the tests under Mono (and Xvfb when
# there is no display). Exits non-zero when a test fails.
set -e
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/tests/Tests.csproj"
export PATH="$here/stubs/bin:$PATH" MONO_IOMAP=all SC2_STUB_RECORD="$here/bin/stub-calls.log"
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
cd "$here/tests/bin"
run=(mono --config mono.config "$runner" "$here/tests/bin/Tests.dll" -noshadow -parallel none)
if [ -z "$DISPLAY" ]; then
  exec xvfb-run -a -s "-screen 0 1280x800x24" "${run[@]}"
fi
exec "${run[@]}"
