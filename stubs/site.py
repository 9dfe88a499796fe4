#!/usr/bin/env python3
"""Stand-in for the data site and ip138, which can't be had here: a small HTTP server on a
loopback port that answers the library's requests as their proxy (http_proxy). A path under
/xml/ gets the file of that name under stubs/site/xml/, or 404; /ip2city.asp gets a short page
with the caller's address in square brackets. Prints its port, then serves until stopped."""
import os
from http.server import HTTPServer, BaseHTTPRequestHandler
from urllib.parse import urlsplit

SITE_XML = os.path.join(os.path.dirname(os.path.abspath(__file__)), "site", "xml")


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        path = "/" + "/".join(part for part in urlsplit(self.path).path.split("/") if part)
        if path == "/ip2city.asp":
            self.answer(200, "text/html", ("<html><body>您的IP是：[%s] 来自：本机</body></html>" % self.client_address[0]).encode("utf-8"))
            return
        name = os.path.join(SITE_XML, os.path.basename(path))
        if path.startswith("/xml/") and os.path.isfile(name):
            with open(name, "rb") as f:
                self.answer(200, "text/xml", f.read())
        else:
            self.answer(404, "text/plain", b"not found")

    def answer(self, code, kind, body):
        self.send_response(code)
        self.send_header("Content-Type", kind + "; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


server = HTTPServer(("127.0.0.1", 0), Handler)
print(server.server_address[1], flush=True)
server.serve_forever()
