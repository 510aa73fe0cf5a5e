#!/usr/bin/env bash
# Starts the tracking client gps2 against the portal that scripts/portal.sh serves (start that
# first). The GPS device stand-in reads its fixes from gps2/track.txt (setting GpsTrackFile in
# gps2.exe.config); tracker.txt and GpsTrackerLogs.txt are written in .run/client.
# Without a display it runs on Xvfb.
set -u
cd "$(dirname "$0")/.."
root=$PWD
[ -f gps2/bin/gps2.exe ] || dotnet build gps2/gps2.csproj -nologo -v q || exit 1
mkdir -p .run/client && cd .run/client || exit 1
if [ -n "${DISPLAY:-}" ]; then
  exec mono "$root/gps2/bin/gps2.exe"
else
  exec xvfb-run -a -s "-screen 0 1024x768x24" mono "$root/gps2/bin/gps2.exe"
fi
