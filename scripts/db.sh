#!/usr/bin/env bash
# Starts MariaDB in a data folder of its own (.run/mariadb), loads Database/GpsDb.sql into a fresh
# GpsDb, and starts the SQL Server stand-in (stubs/SqlServer) on 127.0.0.1:$GPSDB_PORT.
# Usage: scripts/db.sh start | stop. The stand-in must be built (dotnet build GpsTracker.slnx).
set -u
cd "$(dirname "$0")/.."
run=$PWD/.run
port=${GPSDB_PORT:-14330}
sock=$run/mariadb.sock

stop() {
  for name in sqlserver mariadb; do
    if [ -f "$run/$name.pid" ]; then
      kill "$(cat "$run/$name.pid")" 2>/dev/null
      rm -f "$run/$name.pid"
    fi
  done
  sleep 1
}

start() {
  stop
  mkdir -p "$run"
  rm -rf "$run/mariadb"
  mariadb-install-db --no-defaults --user=root --datadir="$run/mariadb" \
    --auth-root-authentication-method=normal >"$run/mariadb-install.log" 2>&1 || { cat "$run/mariadb-install.log"; return 1; }
  mariadbd --no-defaults --user=root --datadir="$run/mariadb" --socket="$sock" --skip-networking \
    --log-error="$run/mariadb.log" &
  echo $! >"$run/mariadb.pid"
  for _ in $(seq 60); do
    mariadb --no-defaults -uroot --socket="$sock" -e "select 1" >/dev/null 2>&1 && break
    sleep 0.5
  done
  mariadb --no-defaults -uroot --socket="$sock" -e "create database GpsDb character set utf8mb4" || return 1
  mariadb --no-defaults -uroot --socket="$sock" GpsDb <Database/GpsDb.sql || return 1
  dotnet stubs/SqlServer/bin/SqlServer.dll "$port" "Server=$sock;Protocol=Unix;User ID=root;Database=GpsDb" \
    >"$run/sqlserver.log" 2>&1 &
  echo $! >"$run/sqlserver.pid"
  for _ in $(seq 60); do
    (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && return 0
    sleep 0.5
  done
  echo "the SQL Server stand-in did not start" >&2; cat "$run/sqlserver.log" >&2; return 1
}

case "${1:-start}" in
  start) start ;;
  stop) stop ;;
esac
