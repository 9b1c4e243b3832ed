#!/usr/bin/env bash
# Starts the stand-ins from stubs/ and the program in browser mode on http://127.0.0.1:5000 (open that address).
# UPDATE_INSTALLER=file UPDATE_VERSION=x.y.z.w makes the update stand-in offer that file as a newer version.
set -euo pipefail
root="$(cd "$(dirname "$0")" && pwd)"
app="$root/Valdatix.Companion.App"
run="$root/.run"
mkdir -p "$run/usb/Device 1" "$run/wifi"
[ -f "$run/usb/Device 1/device.info" ] || printf 'Manufacturer=Example Instruments\nModel=Screener\nSerialNumber=SN0001\n' > "$run/usb/Device 1/device.info"

pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
api_key="$(python3 -c 'import json,sys; print(json.load(open(sys.argv[1]))["ReportingService"]["ApiKey"])' "$app/appsettings.json")"
python3 "$root/stubs/servers/server.py" --port 5080 --api-key "$api_key" --analytics-log "$run/analytics.log" \
    ${UPDATE_INSTALLER:+--installer "$UPDATE_INSTALLER" --installer-version "${UPDATE_VERSION:-99.0.0.0}"} &
pids+=($!)
if /usr/bin/python3 -c 'import pyftpdlib' 2>/dev/null; then
    "$root/stubs/device/run.sh" "$run/wifi" 127.0.0.1 "$app/appsettings.json" &
    pids+=($!)
else
    echo "python3-pyftpdlib is missing (apt-get install -y python3-pyftpdlib): no Wi-Fi device stand-in" >&2
fi
cd "$app"
dotnet run --urls http://127.0.0.1:5000
