# Stand-in for the device's app over Wi-Fi: serves one folder over FTP (Debian's python3-pyftpdlib) on port 2228
# with the user name and password from the program's settings, plus a listener on port 2581 that DeviceFactory scans for.
import json
import logging
import os
import socket
import sys
import threading

from pyftpdlib.authorizers import DummyAuthorizer
from pyftpdlib.handlers import FTPHandler
from pyftpdlib.servers import FTPServer


def credential(name, settings_file):
    # Same keys as the program's configuration: Credentials:<name> in appsettings.json, or Credentials__<name>.
    value = os.environ.get("Credentials__" + name)
    if value is None and settings_file:
        with open(settings_file, encoding="utf-8-sig") as f:
            value = json.load(f).get("Credentials", {}).get(name)
    if not value:
        sys.exit("missing setting Credentials:" + name)
    return value


def listen(server):
    while True:
        connection, _ = server.accept()
        connection.close()


def main():
    if len(sys.argv) < 2:
        sys.exit("usage: device.py FOLDER [ADDRESS] [APPSETTINGS_JSON]")
    folder = os.path.abspath(sys.argv[1])
    address = sys.argv[2] if len(sys.argv) > 2 else "127.0.0.1"
    settings_file = sys.argv[3] if len(sys.argv) > 3 else None
    os.makedirs(folder, exist_ok=True)

    authorizer = DummyAuthorizer()
    authorizer.add_user(credential("FtpUsername", settings_file), credential("FtpPassword", settings_file), folder, perm="elradfmwMT")
    handler = FTPHandler
    handler.authorizer = authorizer
    server = FTPServer((address, 2228), handler)
    listener = socket.create_server((address, 2581))
    threading.Thread(target=listen, args=(listener,), daemon=True).start()
    print("device ready on %s (ftp 2228, listener 2581) serving %s" % (address, folder), flush=True)
    logging.basicConfig(level=logging.WARNING)
    server.serve_forever()


if __name__ == "__main__":
    main()
