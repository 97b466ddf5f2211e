#!/bin/bash
# Starts the shop: builds src/ when needed, makes APPDIR/App_Data/Database1.db from Database1.sql when missing,
# and serves APPDIR (default src/) with fastcgi-mono-server4 behind nginx on 127.0.0.1:PORT (default 8080).
# Usage: ./start.sh [PORT] [APPDIR]. Ctrl-C or TERM stops both servers.
set -e
cd "$(dirname "$0")"
port=${1:-8080}
app=$(realpath "${2:-src}")
dotnet build src -v q -nologo
[ -f "$app/App_Data/Database1.db" ] || sqlite3 "$app/App_Data/Database1.db" < "$app/App_Data/Database1.sql"
run=$(mktemp -d)
cat > "$run/nginx.conf" <<EOF
daemon off;
user $(id -un);
pid $run/nginx.pid;
events {}
http {
  access_log off;
  client_max_body_size 50m;
  server {
    listen 127.0.0.1:$port;
    root $app;
    location / {
      include /etc/nginx/fastcgi.conf;
      fastcgi_param PATH_INFO "";
      fastcgi_pass unix:$run/fcgi.sock;
    }
  }
}
EOF
fastcgi-mono-server4 --applications=/:"$app" --socket=unix --filename="$run/fcgi.sock" &
fcgi=$!
nginx -p "$run" -e "$run/error.log" -c "$run/nginx.conf" &
web=$!
trap 'kill $fcgi $web 2>/dev/null; wait; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
echo "serving $app on http://127.0.0.1:$port/"
wait -n
