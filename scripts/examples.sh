#!/usr/bin/env bash
# Serves the control libraries' example application (Examples/) in the web host on 127.0.0.1:
# http://127.0.0.1:$EXAMPLES_PORT/ (default 8081). The build puts the libraries into Examples/bin.
# Usage: scripts/examples.sh start | stop | run (start, wait for Ctrl-C, stop).
set -u
cd "$(dirname "$0")/.."
port=${EXAMPLES_PORT:-8081}

case "${1:-run}" in
  start) bash scripts/host.sh examples start "$port" "${EXAMPLES_FCGI_PORT:-9001}" Examples ;;
  stop) bash scripts/host.sh examples stop ;;
  run) bash scripts/host.sh examples start "$port" "${EXAMPLES_FCGI_PORT:-9001}" Examples || exit 1
       echo "Examples: http://127.0.0.1:$port/ ; Ctrl-C stops them."
       trap 'bash scripts/host.sh examples stop; exit 0' INT TERM; while true; do sleep 1; done ;;
esac
