#!/usr/bin/env bash
# Starts the portal: MariaDB and the SQL Server stand-in (scripts/db.sh), fastcgi-mono-server4 for
# Web/ (and Examples/ at /Examples) and nginx in front of it, all on 127.0.0.1.
# Usage: scripts/portal.sh start | stop | run (start, wait for Ctrl-C, stop).
# The portal answers on http://127.0.0.1:$PORTAL_PORT/ (default 8080).
set -u
cd "$(dirname "$0")/.."
root=$PWD
run=$root/.run
port=${PORTAL_PORT:-8080}
fcgi=${PORTAL_FCGI_PORT:-9000}

stop() {
  for name in nginx fastcgi; do
    if [ -f "$run/$name.pid" ]; then
      kill "$(cat "$run/$name.pid")" 2>/dev/null
      rm -f "$run/$name.pid"
    fi
  done
  bash scripts/db.sh stop
}

start() {
  stop
  mkdir -p "$run/nginx"
  bash scripts/db.sh start || return 1
  MONO_IOMAP=all fastcgi-mono-server4 --applications="/:$root/Web/,/Examples:$root/Examples/" \
    --socket="tcp:127.0.0.1:$fcgi" --loglevels=Standard >"$run/fastcgi.log" 2>&1 &
  echo $! >"$run/fastcgi.pid"
  cat >"$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx/nginx.pid;
error_log $run/nginx/error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $run/nginx/body;
  fastcgi_temp_path $run/nginx/fastcgi;
  proxy_temp_path $run/nginx/proxy;
  uwsgi_temp_path $run/nginx/uwsgi;
  scgi_temp_path $run/nginx/scgi;
  include /etc/nginx/mime.types;
  server {
    listen 127.0.0.1:$port;
    root $root/Web;
    location / {
      index Default.aspx;
      fastcgi_pass 127.0.0.1:$fcgi;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
  nginx -c "$run/nginx.conf" &
  echo $! >"$run/nginx.pid"
  # The first request compiles the application: wait until the portal answers.
  for _ in $(seq 120); do
    curl -sf -o /dev/null "http://127.0.0.1:$port/Login.aspx" && return 0
    sleep 1
  done
  echo "the portal did not start" >&2; cat "$run/fastcgi.log" >&2; return 1
}

case "${1:-run}" in
  start) start ;;
  stop) stop ;;
  run) start || exit 1; echo "Portal: http://127.0.0.1:$port/ (admin / admin); Ctrl-C stops it."
       trap 'stop; exit 0' INT TERM; while true; do sleep 1; done ;;
esac
