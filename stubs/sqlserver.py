# Stand-in for Microsoft SQL Server (none runs here): answers the TDS messages that Mono's SqlClient sends
# and runs each SQL batch in an in-memory SQLite database loaded from the schema file.
# Usage: python3 stubs/sqlserver.py <schema.sql>   (listens on 127.0.0.1:1433, SQL Server's port)
import re, socket, sqlite3, struct, sys, threading

db = sqlite3.connect(':memory:', check_same_thread=False, isolation_level=None)
db.executescript(open(sys.argv[1], encoding='utf-8').read())
lock = threading.Lock()

def bvarchar(s):
    return bytes([len(s)]) + s.encode('utf-16le')

def done(count):
    return b'\xfd' + struct.pack('<HHQ', 0x10, 0, count)

def run(sql):
    sql = re.sub(r'(?is)^\s*select\s+top\s+(\d+)\s+(.*?);?\s*$', r'select \2 limit \1', sql)
    with lock:
        cur = db.execute(sql)
        if cur.description is None:
            return done(cur.rowcount)
        rows = cur.fetchall()
    out = b'\x81' + struct.pack('<H', len(cur.description))
    for col in cur.description:
        out += struct.pack('<IHBH', 0, 1, 0xE7, 8000) + b'\x09\x04\xd0\x00\x34' + bvarchar(col[0])
    for row in rows:
        out += b'\xd1'
        for value in row:
            if value is None:
                out += b'\xff\xff'
            else:
                data = str(value).encode('utf-16le')
                out += struct.pack('<H', len(data)) + data
    return out + done(len(rows))

def answer(kind, body):
    if kind == 0x12:
        return b'\x00\x00\x0b\x00\x06\x01\x00\x11\x00\x01\xff' + b'\x0e\x00\x00\x00\x00\x00' + b'\x02'
    if kind == 0x10:
        ack = b'\x01\x74\x00\x00\x04' + bvarchar('sqlserver.py') + b'\x01\x00\x00\x00'
        return b'\xad' + struct.pack('<H', len(ack)) + ack + done(0)
    if kind == 0x01:
        return run(body[struct.unpack('<I', body[:4])[0]:].decode('utf-16le'))

def serve(conn):
    with conn:
        f = conn.makefile('rb')
        while True:
            body = b''
            while True:
                header = f.read(8)
                if len(header) < 8:
                    return
                body += f.read(struct.unpack('>H', header[2:4])[0] - 8)
                if header[1] & 1:
                    break
            reply = answer(header[0], body)
            for i in range(0, len(reply), 4088):
                part = reply[i:i + 4088]
                last = 1 if i + 4088 >= len(reply) else 0
                conn.sendall(struct.pack('>BBHHBB', 4, last, len(part) + 8, 0, 1, 0) + part)

server = socket.create_server(('127.0.0.1', 1433))
while True:
    threading.Thread(target=serve, args=(server.accept()[0],), daemon=True).start()
