# Stand-in for the client's update server (the real service is not rebuilt here): answers the version check from a
# data folder (one sub-folder per version with entry.json, and files/ for a hot update; a resourceUrl in entry.json
# is answered as it stands), serves the hot-update
# resource lists and files, and stores uploads.
# Usage: python3 update_server.py --data DIR [--port N] [--host 127.0.0.1]
import argparse
import email.parser
import email.policy
import hashlib
import json
import os
import re
import urllib.parse
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

VERSION = re.compile(r'\d+(\.\d+)*')


def version_key(text):
    parts = [int(p) if p.isdigit() else 0 for p in str(text).split('.')]
    while parts and parts[-1] == 0:
        parts.pop()
    return parts


class Handler(BaseHTTPRequestHandler):
    def reply(self, code, body):
        data = body if isinstance(body, bytes) else json.dumps(body).encode()
        self.send_response(code)
        self.send_header('Content-Type', 'application/octet-stream' if isinstance(body, bytes) else 'application/json')
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        version, _, name = urllib.parse.unquote(self.path.split('?')[0]).lstrip('/').partition('/')
        root = os.path.realpath(os.path.join(self.server.data, version, 'files'))
        if not VERSION.fullmatch(version) or not os.path.isdir(root):
            return self.reply(404, {'code': 404, 'msg': 'not found'})
        if name == 'resourcelist.json':
            items = []
            for folder, _, files in os.walk(root):
                for file in files:
                    path = os.path.join(folder, file)
                    with open(path, 'rb') as f:
                        md5 = hashlib.md5(f.read()).hexdigest()
                    items.append({'name': os.path.relpath(path, root).replace(os.sep, '/'), 'md5': md5, 'size': os.path.getsize(path)})
            return self.reply(200, sorted(items, key=lambda item: item['name']))
        path = os.path.realpath(os.path.join(root, name))
        if not path.startswith(root + os.sep) or not os.path.isfile(path):
            return self.reply(404, {'code': 404, 'msg': 'not found'})
        with open(path, 'rb') as f:
            self.reply(200, f.read())

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get('Content-Length') or 0))
        path = self.path.split('?')[0]
        if path == '/student/version/check':
            try:
                current = version_key(json.loads(body or b'{}').get('version', ''))
            except (ValueError, AttributeError):
                return self.reply(400, {'code': 400, 'msg': 'bad body'})
            items = []
            for version in os.listdir(self.server.data):
                entry_path = os.path.join(self.server.data, version, 'entry.json')
                if VERSION.fullmatch(version) and os.path.isfile(entry_path) and version_key(version) > current:
                    with open(entry_path, encoding='utf-8') as f:
                        entry = json.load(f)
                    hot = entry.get('updateType') == 3
                    items.append({'updateType': entry.get('updateType', 0), 'launchType': entry.get('launchType', 0),
                                  'version': version, 'setupUrl': entry.get('setupUrl', ''), 'dec': entry.get('dec', ''),
                                  'resourceUrl': entry.get('resourceUrl', '%s/%s/resourcelist.json' % (self.server.url, version) if hot else '')})
            items.sort(key=lambda item: version_key(item['version']), reverse=True)
            return self.reply(200, {'code': 0, 'msg': 'ok', 'requestId': str(uuid.uuid4()), 'data': items})
        if path == '/upload':
            head = b'Content-Type: ' + (self.headers.get('Content-Type') or '').encode() + b'\r\n\r\n'
            message = email.parser.BytesParser(policy=email.policy.HTTP).parsebytes(head + body)
            fields, content = {}, None
            for part in message.iter_parts() if message.is_multipart() else []:
                if part.get_filename() is not None:
                    content = part.get_payload(decode=True)
                else:
                    fields[part.get_param('name', header='content-disposition')] = part.get_payload(decode=True).decode()
            key = re.sub(r'[^A-Za-z0-9._-]', '_', fields.get('key', '')).lstrip('.')
            if not key or content is None:
                return self.reply(400, {'code': 400, 'msg': 'key and file required'})
            os.makedirs(os.path.join(self.server.data, 'uploads'), exist_ok=True)
            with open(os.path.join(self.server.data, 'uploads', key), 'wb') as f:
                f.write(content)
            return self.reply(200, {'code': 0, 'msg': 'ok', 'key': key, 'size': len(content)})
        self.reply(404, {'code': 404, 'msg': 'not found'})


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument('--data', required=True)
    parser.add_argument('--port', type=int, default=8080)
    parser.add_argument('--host', default='127.0.0.1')
    args = parser.parse_args()
    server = ThreadingHTTPServer((args.host, args.port), Handler)
    server.data = os.path.realpath(args.data)
    server.url = 'http://%s:%d' % server.server_address[:2]
    print('listening on ' + server.url, flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == '__main__':
    main()
