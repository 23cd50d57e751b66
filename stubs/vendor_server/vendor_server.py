#!/usr/bin/env python3
"""Stand-in for the vendor's web server (update check, help pages, support uploads), on 127.0.0.1.

  python3 vendor_server.py PORT [FOLDER]

FOLDER (default: beside this file) holds versions.txt, the newest version and the id of its
download for each product ("ScreenCapture2 1.10 7"), uploads/, where each support upload is
stored, and server.log, a line a request. A request whose line holds a whole address
(GET http://host/...) came through a proxy and is logged so.
"""
import os
import sys
import time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

FOLDER = os.path.abspath(sys.argv[2] if len(sys.argv) > 2 else os.path.dirname(__file__))


def newest(product):
    with open(os.path.join(FOLDER, "versions.txt")) as f:
        for line in f:
            parts = line.split()
            if len(parts) == 3 and parts[0] == product:
                return parts[1], parts[2]
    return None


class Handler(BaseHTTPRequestHandler):
    def log_message(self, fmt, *args):
        with open(os.path.join(FOLDER, "server.log"), "a") as log:
            via = "proxy " if self.path.startswith("http") else ""
            log.write("%s %s%s\n" % (time.strftime("%H:%M:%S"), via, fmt % args))

    def answer(self, status, text, ctype="text/plain"):
        body = text.encode()
        self.send_response(status)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        url = urlsplit(self.path)
        query = parse_qs(url.query)
        if url.path.endswith("MediaInfo.php"):
            found = newest(query.get("product", [""])[0])
            return self.answer(200, "%s\n%s\n" % found) if found else self.answer(404, "unknown product")
        if url.path.endswith(("page.php", "download.php")):
            return self.answer(200, "<html><body><h1>%s %s</h1></body></html>" % (url.path, query.get("id", [""])[0]), "text/html")
        self.answer(200, "ok")

    def do_POST(self):
        data = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        ctype = self.headers.get("Content-Type", "")
        if "boundary=" not in ctype:
            return self.answer(400, "multipart upload expected")
        boundary = ctype.split("boundary=")[1].strip('"').encode()
        for part in data.split(b"--" + boundary):
            head, _, content = part.partition(b"\r\n\r\n")
            if b'filename="' not in head:
                continue
            name = os.path.basename(head.split(b'filename="')[1].split(b'"')[0].decode()) or "upload"
            os.makedirs(os.path.join(FOLDER, "uploads"), exist_ok=True)
            with open(os.path.join(FOLDER, "uploads", name), "wb") as f:
                f.write(content[:-2] if content.endswith(b"\r\n") else content)
            return self.answer(200, "OK")
        self.answer(400, "no file")


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
