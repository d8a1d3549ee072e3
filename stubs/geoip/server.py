#!/usr/bin/env python3
"""Stand-in for the geoip web service that DataMng asks for the player's country.

Answers GET .../geoip (also the absolute form of a proxied request) with JSON
{"ip": ..., "country_code": ...}, the code looked up for the caller's address in ranges.tsv beside
this file. Listens on 127.0.0.1 only: python3 server.py PORT (default 8765).
"""
import ipaddress, json, os, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit

with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "ranges.tsv")) as f:
    RANGES = [(ipaddress.ip_network(net), code) for net, code in (l.split() for l in f if l.strip() and not l.startswith("#"))]


class Handler(BaseHTTPRequestHandler):
    def log_message(self, *args):
        pass

    def do_GET(self):
        if urlsplit(self.path).path.rstrip("/").split("/")[-1] != "geoip":
            self.send_error(404)
            return
        ip = ipaddress.ip_address(self.client_address[0])
        code = next((c for net, c in RANGES if ip.version == net.version and ip in net), None)
        body = json.dumps({"ip": str(ip), "country_code": code}).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8765), Handler)
    print("geoip listening on", server.server_address[1], flush=True)
    server.serve_forever()
