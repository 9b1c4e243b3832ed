#!/usr/bin/env python3
"""Stand-in for the update, reporting (feedback/analytics) and geolocation services: one local web server."""
import argparse, hashlib, ipaddress, json, os, sys
from http.server import ThreadingHTTPServer, BaseHTTPRequestHandler
from urllib.parse import urlparse, parse_qs


def parse_version(text):
    parts = [int(p) for p in str(text).split('.')][:4]
    return tuple(parts + [0] * (4 - len(parts)))


def load_geo(path):
    table = []
    with open(path, encoding='utf-8') as f:
        for line in f:
            line = line.strip()
            if line and not line.startswith('#'):
                network, country = line.split(',')[:2]
                table.append((ipaddress.ip_network(network.strip()), country.strip()))
    return table


class Handler(BaseHTTPRequestHandler):
    args = None

    def answer(self, status, body=b'', content_type='application/json'):
        self.send_response(status)
        self.send_header('Content-Type', content_type)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def read_body(self):
        return self.rfile.read(int(self.headers.get('Content-Length') or 0))

    def do_POST(self):
        path = urlparse(self.path).path.strip('/')
        if path == 'api/update':
            self.update(json.loads(self.read_body() or b'{}'))
        elif path == 'api/analytics':
            body = self.read_body()
            if self.headers.get('ApiKey') != self.args.api_key:
                return self.answer(401)
            with open(self.args.analytics_log, 'ab') as f:
                f.write(body + b'\n')
            self.answer(200)
        else:
            self.answer(404)

    def update(self, request):
        a = self.args
        if not a.installer or parse_version(request.get('Version') or '0') >= parse_version(a.installer_version):
            return self.answer(200, json.dumps({'UpdateAvailable': False}).encode())
        with open(a.installer, 'rb') as f:
            sha = hashlib.sha256(f.read()).hexdigest()
        major, minor, build, revision = parse_version(a.installer_version)
        result = {
            'ProductGroupName': request.get('ProductGroupName'),
            'ProductName': request.get('ProductName'),
            'UpdateAvailable': True,
            'Version': {'major': major, 'minor': minor, 'build': build, 'revision': revision},
            'DownloadLink': 'http://%s/download/%s' % (self.headers.get('Host'), os.path.basename(a.installer)),
            'Sha256Hash': sha,
        }
        self.answer(200, json.dumps(result).encode())

    def do_GET(self):
        url = urlparse(self.path)
        path = url.path.strip('/')
        a = self.args
        if a.installer and path == 'download/' + os.path.basename(a.installer):
            with open(a.installer, 'rb') as f:
                return self.answer(200, f.read(), 'application/octet-stream')
        if path == 'geolocation/ip/json':
            ip = ipaddress.ip_address((parse_qs(url.query).get('ip') or [''])[0])
            country = next((c for n, c in load_geo(a.geo_data) if ip.version == n.version and ip in n), None)
            if country is None:
                return self.answer(404)
            return self.answer(200, json.dumps({'countryRegion': {'isoCode': country}, 'ipAddress': str(ip)}).encode())
        self.answer(404)


def main():
    here = os.path.dirname(os.path.abspath(__file__))
    p = argparse.ArgumentParser(description=__doc__)
    p.add_argument('--host', default='127.0.0.1')
    p.add_argument('--port', type=int, default=5080)
    p.add_argument('--installer', help='installer file offered by api/update')
    p.add_argument('--installer-version', default='0.0.0.0', help='version of that installer')
    p.add_argument('--api-key', required=True, help='ApiKey header value that api/analytics accepts')
    p.add_argument('--analytics-log', default=os.path.join(here, 'analytics.log'), help='file the received data is appended to')
    p.add_argument('--geo-data', default=os.path.join(here, 'geo.csv'), help='network,country lines')
    Handler.args = p.parse_args()
    server = ThreadingHTTPServer((Handler.args.host, Handler.args.port), Handler)
    print('listening on http://%s:%d/' % server.server_address[:2], flush=True)
    server.serve_forever()


if __name__ == '__main__':
    sys.exit(main())
