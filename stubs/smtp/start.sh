#!/usr/bin/env bash
# Starts the local SMTP stub in the background: bash stubs/smtp/start.sh DIR [PORT]
# Makes DIR/ca.pem (the CA to trust: SSL_CERT_FILE=DIR/ca.pem) and a localhost certificate it
# signs, writes messages into DIR/mail/ and the pid into DIR/smtp.pid, and returns once the port
# accepts connections. Stop it with: kill "$(cat DIR/smtp.pid)"
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd) dir=$(mkdir -p "$1" && cd "$1" && pwd) port=${2:-2525}
cd "$dir"
openssl req -x509 -newkey rsa:2048 -nodes -days 30 -subj /CN=smtp-stub-ca \
  -keyout ca.key -out ca.pem 2>/dev/null
openssl req -newkey rsa:2048 -nodes -subj /CN=localhost -keyout key.pem -out cert.csr 2>/dev/null
openssl x509 -req -in cert.csr -CA ca.pem -CAkey ca.key -CAcreateserial -days 30 -out cert.pem \
  -extfile <(printf 'subjectAltName=DNS:localhost\nextendedKeyUsage=serverAuth\n') 2>/dev/null
mkdir -p mail
/usr/bin/python3 "$here/server.py" "$port" cert.pem key.pem "$dir/mail" \
  > smtp.log 2>&1 &
echo $! > smtp.pid
for _ in $(seq 100); do
  (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && exit 0
  kill -0 "$(cat smtp.pid)" 2>/dev/null || break
  sleep 0.1
done
echo "smtp stub did not start; see $dir/smtp.log" >&2; cat smtp.log >&2; exit 1
