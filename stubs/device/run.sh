#!/usr/bin/env bash
# Stand-in for the device's app over Wi-Fi: run.sh FOLDER [ADDRESS=127.0.0.1] [APPSETTINGS_JSON]; needs Debian's python3-pyftpdlib.
exec /usr/bin/python3 "$(dirname "$0")/device.py" "$@"
