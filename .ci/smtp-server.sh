# Starts Debian's aiosmtpd on 127.0.0.1 with STARTTLS, for the mail tests and the example.
# Use it with `source .ci/smtp-server.sh`: it exports SMTP_PORT, SMTP_LOG and SSL_CERT_FILE,
# so that .NET trusts the server's certificate in the commands that follow.
SMTP_PORT="${SMTP_PORT:-2525}"
SMTP_DIR="${SMTP_DIR:-/tmp/ralratra-smtp}"
SMTP_LOG="$SMTP_DIR/messages.log"
missing=""
[ -x /usr/bin/openssl ] || missing="$missing openssl"
/usr/bin/python3 -c 'import aiosmtpd' 2>/dev/null || missing="$missing python3-aiosmtpd"
if [ -n "$missing" ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
mkdir -p "$SMTP_DIR"
if [ ! -f "$SMTP_DIR/cert.pem" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 30 -subj "/CN=localhost" \
    -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" \
    -keyout "$SMTP_DIR/key.pem" -out "$SMTP_DIR/cert.pem" 2>/dev/null
fi
if ! (exec 3<>"/dev/tcp/127.0.0.1/$SMTP_PORT") 2>/dev/null; then
  nohup /usr/bin/python3 -u -m aiosmtpd -n -l "127.0.0.1:$SMTP_PORT" \
    --tlscert "$SMTP_DIR/cert.pem" --tlskey "$SMTP_DIR/key.pem" >>"$SMTP_LOG" 2>&1 &
  for _ in $(seq 50); do
    (exec 3<>"/dev/tcp/127.0.0.1/$SMTP_PORT") 2>/dev/null && break
    sleep 0.2
  done
fi
export SMTP_PORT SMTP_LOG SSL_CERT_FILE="$SMTP_DIR/cert.pem"
echo "SMTP server on 127.0.0.1:$SMTP_PORT (STARTTLS), messages in $SMTP_LOG"
