#!/usr/bin/env bash
# The web host: fastcgi-mono-server4 for one application folder, with nginx in front of it, both
# on 127.0.0.1. Usage: scripts/host.sh NAME start PORT FASTCGI-PORT FOLDER | scripts/host.sh NAME stop
set -u
cd "$(dirname "$0")/.."
root=$PWD
name=$1
run=$root/.run/$name

stop() {
  for p in nginx fastcgi; do
    if [ -f "$run/$p.pid" ]; then
      pid=$(cat "$run/$p.pid")
      kill "$pid" 2>/dev/null
      # A start right after waits until the ports are free.
      while kill -0 "$pid" 2>/dev/null; do sleep 0.2; done
      rm -f "$run/$p.pid"
    fi
  done
}

start() {
  local port=$1 fcgi=$2 dir=$root/$3
  stop
  mkdir -p "$run/nginx"
  MONO_IOMAP=all fastcgi-mono-server4 --applications="/:$dir/" --socket="tcp:127.0.0.1:$fcgi" \
    >"$run/fastcgi.log" 2>&1 &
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
    root $dir;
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
  # The first request compiles the application: wait until it answers.
  for _ in $(seq 120); do
    curl -sf -o /dev/null "http://127.0.0.1:$port/" && return 0
    sleep 1
  done
  echo "$name did not start on 127.0.0.1:$port" >&2; cat "$run/fastcgi.log" >&2; return 1
}

case "$2" in
  start) start "$3" "$4" "$5" ;;
  stop) stop ;;
esac
