#!/bin/bash
# Starts ScreenCapture2 under Mono with the stand-ins of stubs/ (under Xvfb when there is no display).
# Arguments go to the program ("1" records the next window clicked).
set -e
here=$(cd "$(dirname "$0")" && pwd)
[ -f "$here/bin/mono.config" ] || dotnet build "$here/ScreenCapture2.csproj" >&2
export PATH="$here/stubs/bin:$PATH" MONO_IOMAP=all
export SC2_STUB_RECORD="${SC2_STUB_RECORD:-$here/bin/stub-calls.log}"
cd "$here/bin"
if [ -z "$DISPLAY" ]; then
  exec xvfb-run -a -s "-screen 0 1280x800x24" mono --config mono.config ScreenCapture2.exe "$@"
fi
exec mono --config mono.config ScreenCapture2.exe "$@"
