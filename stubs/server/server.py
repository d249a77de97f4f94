#!/usr/bin/env python3
# Stand-in for the vendor's servers that the cashier program calls (the network list and its
# ApiTest, the ticket service NewPrintTicket, the cloud print service CloudPrint, the download
# site of update files, advert pictures and sounds), and for a network ESC/POS receipt printer.
# Written from the callers in src/poscashier (FrmPosCashier.GetUrlItem, TicketPrint.Tag/.TagPrinters,
# TicketPrint.GMShiftTurnOver/.Online, DownLoadUpdate); standard library only.
#
#   python3 server.py HTTP_PORT PRINTER_PORT ROOT [RECORD]
#
# Both listen on 127.0.0.1; a port of 0 takes a free one. The first line printed says which:
#   listening http=PORT printer=PORT
# ROOT: files served by GET (network.json, update.zip, updatelist.xml, ...), and orders/<OrderID>.json,
# the orders NewPrintTicket prints (an order file that is not JSON gets a plain-text error 500).
# RECORD (default ROOT/record): cloudprint/job-N.json, one per cloud print job; printer/job-N.bin,
# the bytes of each printer connection, and job-N.txt, its text.
import json, os, socket, sys, threading, unicodedata
from http.server import ThreadingHTTPServer, BaseHTTPRequestHandler
from urllib.parse import urlparse, unquote

ROOT = RECORD = None
lock = threading.Lock()


def next_path(folder, ext):
    """The next free job-N.ext in folder."""
    os.makedirs(folder, exist_ok=True)
    with lock:
        n = 1
        while os.path.exists(os.path.join(folder, "job-%d%s" % (n, ext))):
            n += 1
        path = os.path.join(folder, "job-%d%s" % (n, ext))
        open(path, "wb").close()
    return path


def width(s):
    """Printer columns: a wide (Chinese) character takes two."""
    return sum(2 if unicodedata.east_asian_width(c) in "WF" else 1 for c in s)


def money(v):
    return "%.2f" % float(v or 0)


def ticket_lines(order, cols, line_num, cut):
    """The tagged lines of a ticket for an order, as TicketPrint.TagPrinters reads them."""
    lines = ["<LOG>"]
    lines.append("<BC>%s</BC><BR>" % order.get("ShopName", ""))
    lines.append("<C>单号:%s</C><BR>" % order.get("BillCode", ""))
    if order.get("Time"):
        lines.append("<T>时间:%s</T><BR>" % order["Time"])
    lines.append("<LINE>")
    for d in order.get("Details", []):
        lines.append("<T>%s</T><BR>" % d.get("GoodsName", ""))
        left = "  %s x %s" % (d.get("Number", 0), money(d.get("DiscountPrice")))
        right = money(d.get("TotalMoney"))
        lines.append("<T>%s%s%s</T><BR>" % (left, " " * max(1, cols - width(left) - width(right)), right))
    lines.append("<LINE>")
    if "TotalNum" in order:
        lines.append("<T>数量:%s</T><BR>" % order["TotalNum"])
    lines.append("<B>合计:%s</B><BR>" % money(order.get("TotalMoney")))
    if order.get("DiscountMoney"):
        lines.append("<T>优惠:%s</T><BR>" % money(order["DiscountMoney"]))
    for p in order.get("Payments", []):
        lines.append("<T>%s:%s</T><BR>" % (p.get("PaymentName", ""), money(p.get("PayAmount"))))
    lines.append("<QRCODE>")
    lines.extend(["<BR>"] * line_num)
    if cut > 0:
        lines.append("<CUT>")
    return lines


def to_int(v, default=0):
    try:
        return int(v)
    except (TypeError, ValueError):
        return default


class Handler(BaseHTTPRequestHandler):
    # HTTP/1.1, keeping the connection between requests, as the vendor's servers do: every answer has a
    # Content-Length, and every request's body is read.
    protocol_version = "HTTP/1.1"

    def answer(self, code, body, ctype="application/json; charset=utf-8"):
        if isinstance(body, (dict, list)):
            body = json.dumps(body, ensure_ascii=False)
        if isinstance(body, str):
            body = body.encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(body)

    def body_json(self):
        n = int(self.headers.get("Content-Length") or 0)
        raw = self.rfile.read(n) if n else b""
        try:
            return json.loads(raw.decode("utf-8")) if raw.strip() else {}
        except ValueError:
            return None

    def do_POST(self):
        path = urlparse(self.path).path
        if path.endswith("/api/GeneralInterface/ApiTest"):
            self.body_json()
            return self.answer(200, {"status": 1, "code": "000000", "msg": "操作成功"})
        if path.endswith("/api/GeneralInterface/NewPrintTicket"):
            return self.new_print_ticket(self.body_json())
        if path.endswith("/api/GeneralInterface/CloudPrint"):
            return self.cloud_print(self.body_json())
        self.body_json()
        return self.answer(404, {"status": 0, "code": "009904", "msg": "接口不存在"})

    def new_print_ticket(self, req):
        if req is None:
            return self.answer(400, {"status": 0, "code": "009901", "msg": "参数错误"})
        order_id = str(req.get("OrderID") or "")
        file = os.path.join(ROOT, "orders", os.path.basename(order_id) + ".json")
        if not order_id or not os.path.isfile(file):
            return self.answer(200, {"status": 0, "code": "009903", "msg": "订单不存在"})
        with open(file, encoding="utf-8") as f:
            try:
                order = json.load(f)
            except ValueError:
                # An order file that is not JSON: the service fails with a plain-text error page.
                return self.answer(500, "Internal Server Error", "text/plain")
        lines = ticket_lines(order, to_int(req.get("TicketPageWidth"), 32),
                             to_int(req.get("LineNum")), to_int(req.get("Cut")))
        if str(req.get("IsCloudPrint")) == "1":
            # The service sends the ticket to the cloud printer itself.
            job = dict(req, ticketMsg=lines)
            with open(next_path(os.path.join(RECORD, "cloudprint"), ".json"), "w", encoding="utf-8") as f:
                json.dump(job, f, ensure_ascii=False, indent=1)
            return self.answer(200, {"status": 1, "code": "000000", "msg": "操作成功"})
        return self.answer(200, {"status": 1, "code": "000000", "msg": "操作成功", "data": lines})

    def cloud_print(self, req):
        if req is None:
            return self.answer(400, {"status": 0, "code": "009901", "msg": "参数错误"})
        if not req.get("code"):
            return self.answer(200, {"status": 0, "code": "009902", "msg": "打印机编码为空"})
        with open(next_path(os.path.join(RECORD, "cloudprint"), ".json"), "w", encoding="utf-8") as f:
            json.dump(req, f, ensure_ascii=False, indent=1)
        return self.answer(200, {"status": 1, "code": "000000", "msg": "操作成功"})

    def do_GET(self):
        path = unquote(urlparse(self.path).path)
        if path.endswith("/api/GeneralInterface/ApiTest"):
            return self.answer(200, {"status": 1, "code": "000000", "msg": "操作成功"})
        file = os.path.realpath(os.path.join(ROOT, path.lstrip("/").replace("\\", "/")))
        if not file.startswith(os.path.realpath(ROOT) + os.sep) or not os.path.isfile(file):
            return self.answer(404, "not found", "text/plain")
        ctype = {".json": "application/json", ".xml": "text/xml", ".txt": "text/plain; charset=utf-8",
                 ".jpg": "image/jpeg", ".png": "image/png", ".mp3": "audio/mpeg"}.get(
            os.path.splitext(file)[1].lower(), "application/octet-stream")
        with open(file, "rb") as f:
            self.answer(200, f.read(), ctype)

    do_HEAD = do_GET

    def log_message(self, fmt, *args):
        sys.stderr.write("%s\n" % (fmt % args))


# ESC/POS commands with their argument lengths, dropped from the printed text.
ESC_ARGS = {b"\x1b@": 0, b"\x1ba": 1, b"\x1bd": 1, b"\x1bE": 1, b"\x1b!": 1, b"\x1b3": 1, b"\x1b2": 0,
            b"\x1d!": 1, b"\x1dV": 1, b"\x1bJ": 1}


def printed_text(data):
    """The text an ESC/POS printer would print from data: commands dropped, a raster image as [image]."""
    out = bytearray()
    i = 0
    while i < len(data):
        two = data[i:i + 2]
        if two == b"\x1dv" and i + 8 <= len(data):      # GS v 0 m xL xH yL yH d...
            xb = data[i + 4] + 256 * data[i + 5]
            yb = data[i + 6] + 256 * data[i + 7]
            i += 8 + xb * yb
            out += b"[image]\n"
        elif two == b"\x1b*" and i + 5 <= len(data):    # ESC * m nL nH d...
            m = data[i + 2]
            n = data[i + 3] + 256 * data[i + 4]
            i += 5 + n * (3 if m in (32, 33) else 1)
            out += b"[image]"
        elif two in ESC_ARGS:
            i += 2 + ESC_ARGS[two]
        elif data[i] in (0x1b, 0x1d):
            i += 2
        else:
            out.append(data[i])
            i += 1
    return out.decode("utf-8", "replace")


def printer(sock):
    while True:
        conn, _ = sock.accept()
        threading.Thread(target=print_job, args=(conn,), daemon=True).start()


def print_job(conn):
    data = bytearray()
    with conn:
        while True:
            chunk = conn.recv(65536)
            if not chunk:
                break
            data += chunk
    if not data:
        return   # a connection that sends nothing (an online check) prints nothing
    path = next_path(os.path.join(RECORD, "printer"), ".bin")
    with open(path, "wb") as f:
        f.write(data)
    with open(path[:-4] + ".txt", "w", encoding="utf-8") as f:
        f.write(printed_text(bytes(data)))


def main():
    global ROOT, RECORD
    if len(sys.argv) < 4:
        sys.exit("usage: server.py HTTP_PORT PRINTER_PORT ROOT [RECORD]")
    ROOT = os.path.abspath(sys.argv[3])
    RECORD = os.path.abspath(sys.argv[4]) if len(sys.argv) > 4 else os.path.join(ROOT, "record")
    httpd = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
    psock = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
    psock.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    psock.bind(("127.0.0.1", int(sys.argv[2])))
    psock.listen(5)
    threading.Thread(target=printer, args=(psock,), daemon=True).start()
    print("listening http=%d printer=%d" % (httpd.server_address[1], psock.getsockname()[1]), flush=True)
    try:
        httpd.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    main()
