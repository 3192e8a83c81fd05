# Stands in for the mail server the game sends to (src/EmailSending.cs, src/QuestionShow.cs):
# SMTP on 127.0.0.1 with STARTTLS and AUTH (any login is accepted); each message received is
# written as it came, headers and all, to its own file in MAIL_DIR.
# Usage: /usr/bin/python3 server.py PORT CERT KEY MAIL_DIR   (stubs/smtp/start.sh runs it)
import asyncio, os, ssl, sys, time
from aiosmtpd.smtp import SMTP, AuthResult

port, cert, key, mail_dir = int(sys.argv[1]), sys.argv[2], sys.argv[3], sys.argv[4]


class Server(SMTP):
    auth_login = SMTP.auth_LOGIN  # the client sends "AUTH login"; 1.4 matches the name by case


class Files:
    n = 0

    async def handle_DATA(self, server, session, envelope):
        Files.n += 1
        path = os.path.join(mail_dir, "%d-%d.eml" % (time.time_ns(), Files.n))
        with open(path + ".tmp", "wb") as f:
            f.write(envelope.original_content)
        os.rename(path + ".tmp", path)  # a reader never sees half a message
        return "250 OK"


async def main():
    tls = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
    tls.load_cert_chain(cert, key)
    accept = lambda *args: AuthResult(success=True)
    loop = asyncio.get_running_loop()
    srv = await loop.create_server(
        lambda: Server(Files(), hostname="localhost", tls_context=tls, authenticator=accept),
        "127.0.0.1", port)
    await srv.serve_forever()

os.makedirs(mail_dir, exist_ok=True)
asyncio.run(main())
