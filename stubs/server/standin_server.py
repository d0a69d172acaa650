#!/usr/bin/env python3
"""Stand-in for the vendor's sign-in, membership and payment server (users.ashx, vip.ashx,
loginuid.ashx, phonesms.ashx, payorder.ashx under /newproject/) and for the WeChat sign-in API
(/sns/oauth2/access_token, /sns/userinfo), none of which can be had here.

It answers from what it is sent and never makes anyone a member: every membership and payment
question is answered "not paid" (isreg 0); a payment order is created but never paid.
phonesms.ashx sends no SMS: it prints the code it was asked to send, for typing into the login window.

It listens on 127.0.0.1 as an HTTP proxy: the program keeps its absolute URLs and reaches this
server through the proxy setting that .NET's HttpWebRequest uses by default:
  - Windows: Settings > Network > Proxy (or Internet Options > LAN settings), manual proxy
    127.0.0.1, port 8765; or
  - the program's MouseComboDevice360King.exe.config:
      <configuration><system.net><defaultProxy>
        <proxy usesystemdefault="False" proxyaddress="http://127.0.0.1:8765" bypassonlocal="False"/>
      </defaultProxy></system.net></configuration>
Requests sent straight to it (path only, e.g. curl http://127.0.0.1:8765/newproject/vip.ashx) work too.

Usage: python3 standin_server.py [port]     (default 8765; Python 3 standard library only)
"""
import json
import sys
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit


def first(form, name):
    return form.get(name, [""])[0]


def not_paid(form):
    openid = first(form, "openid")
    return {"code": openid, "isreg": 0, "expiretime": None, "result": 200 if openid else 400}


def answer(path, form):
    if path.endswith("/users.ashx"):
        return not_paid(form)
    if path.endswith("/vip.ashx"):
        return not_paid(form)
    if path.endswith("/loginuid.ashx"):
        return {"result": 200 if first(form, "newUserid") and first(form, "oldUserid") else 400}
    if path.endswith("/phonesms.ashx"):
        print("SMS code for %s: %s" % (first(form, "phone"), first(form, "code")), flush=True)
        return {"result": 200}
    if path.endswith("/payorder.ashx"):
        order = uuid.uuid4().hex
        kind = "alipay" if first(form, "paytype") == "1" else "wxpay"
        return {"result": 200, "orderid": order,
                "codeurl": "standin-%s://order/%s?productid=%s&amount=%s&paid=never"
                           % (kind, order, first(form, "productid"), first(form, "amount"))}
    if path.endswith("/sns/oauth2/access_token"):
        code = first(form, "code")
        if not code:
            return {"errcode": 40029, "errmsg": "invalid code"}
        return {"access_token": "token-" + code, "expires_in": 7200, "refresh_token": "refresh-" + code,
                "openid": "wx-" + code, "scope": "snsapi_login", "unionid": "union-" + code}
    if path.endswith("/sns/userinfo"):
        openid = first(form, "openid")
        if not openid or not first(form, "access_token"):
            return {"errcode": 40003, "errmsg": "invalid openid"}
        return {"openid": openid, "nickname": "微信用户", "sex": 0, "language": "zh_CN", "city": "",
                "province": "", "country": "CN", "headimgurl": "", "privilege": [], "unionid": "union-" + openid}
    return None


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"  # keeps the connection for the client's next request; every reply sends Content-Length

    def reply(self, body):
        url = urlsplit(self.path)
        form = parse_qs(url.query)
        for k, v in parse_qs(body).items():
            form.setdefault(k, []).extend(v)
        data = answer(url.path, form)
        raw = json.dumps(data, ensure_ascii=False).encode("utf-8") if data is not None else b""
        self.send_response(200 if data is not None else 404)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(raw)))
        self.end_headers()
        self.wfile.write(raw)

    def do_GET(self):
        self.reply("")

    def do_POST(self):
        length = int(self.headers.get("Content-Length") or 0)
        self.reply(self.rfile.read(length).decode("utf-8", "replace"))


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8765
    print("stand-in server on 127.0.0.1:%d" % port, flush=True)
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
