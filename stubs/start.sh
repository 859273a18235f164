#!/usr/bin/env bash
# Starts what MapLib needs on this machine: MariaDB with the schema (src/schema.sql) and the user of
# the .config files' connection string, then the maps stand-in (stubs/maps.py) on 127.0.0.1:8765
# with the places file given, replacing one already running.
# Usage: bash stubs/start.sh PLACES_FILE [SQL_FILE...]   (each SQL file is loaded after the schema)
set -e
cd "$(dirname "$0")/.."
places=$1; shift
if ! mariadb-admin ping >/dev/null 2>&1; then
  service mariadb start >/dev/null
fi
mariadb < src/schema.sql
mariadb -e "CREATE USER IF NOT EXISTS 'maplib'@'%' IDENTIFIED BY 'maplib';
  GRANT ALL ON telbelia.* TO 'maplib'@'%'; GRANT ALL ON telbelia_ah.* TO 'maplib'@'%';
  GRANT ALL ON telbelia_cl.* TO 'maplib'@'%';"
for sql in "$@"; do mariadb telbelia < "$sql"; done
pkill -f stubs/maps.py || true
nohup python3 stubs/maps.py "$places" 8765 >/tmp/maps-stub.log 2>&1 &
for i in $(seq 50); do
  curl -s -o /dev/null http://127.0.0.1:8765/ && exit 0
  sleep 0.2
done
echo "the maps stand-in did not start: /tmp/maps-stub.log" >&2; exit 1
