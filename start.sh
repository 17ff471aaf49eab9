#!/usr/bin/env bash
# Builds and starts the program: PostgreSQL with the schema and reference data, the e-way bill
# API stand-in, fastcgi-mono-server4 and nginx, all on 127.0.0.1. "bash start.sh stop" stops them.
set -u
cd "$(dirname "$0")"
. scripts/services.sh
if [ "${1:-}" = stop ]; then stop_services; echo "stopped"; exit 0; fi
build || exit 1
start_services || exit 1
echo "Started PostgreSQL (127.0.0.1:$PG_PORT, database $DB), the e-way bill API stand-in (http://127.0.0.1:$API_PORT),"
echo "fastcgi-mono-server4 (127.0.0.1:$FCGI_PORT) and nginx. Logs in $RUN and $DIRS/logs. Stop: bash start.sh stop"
echo "lordeTo: http://127.0.0.1:$WEB_PORT/"
