#!/usr/bin/env bash
# Starts the portal: MariaDB and the SQL Server stand-in (scripts/db.sh), then Web/ in the web host
# (scripts/host.sh), all on 127.0.0.1: http://127.0.0.1:$PORTAL_PORT/ (default 8080).
# Usage: scripts/portal.sh start | stop | run (start, wait for Ctrl-C, stop).
set -u
cd "$(dirname "$0")/.."
port=${PORTAL_PORT:-8080}

stop() {
  bash scripts/host.sh portal stop
  bash scripts/db.sh stop
}

start() {
  stop
  bash scripts/db.sh start || return 1
  bash scripts/host.sh portal start "$port" "${PORTAL_FCGI_PORT:-9000}" Web
}

case "${1:-run}" in
  start) start ;;
  stop) stop ;;
  run) start || { stop; exit 1; }
       echo "Portal: http://127.0.0.1:$port/Login.aspx (admin / admin); Ctrl-C stops it."
       trap 'stop; exit 0' INT TERM; while true; do sleep 1; done ;;
esac
