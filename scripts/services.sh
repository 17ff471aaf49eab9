# Shared by run-tests.sh and start.sh: the build and the services the program runs on, all on
# 127.0.0.1 and all keeping their files under .run/ (ignored by git).
RUN="$(pwd)/.run"
PG_BIN=$(ls -d /usr/lib/postgresql/*/bin | tail -1)
PG_PORT=55432
API_PORT=58080
mkdir -p "$RUN"

build() {
  dotnet build lordeTo.slnx -nologo -v q 2>&1 | grep -E "error|Build succeeded" | sort -u
  [ "${PIPESTATUS[0]}" -eq 0 ]
}

as_pg() { su postgres -s /bin/sh -c "$*"; }

# PostgreSQL in .run/pg, owned by the postgres user (it refuses to run as root).
start_pg() {
  if [ ! -d "$RUN/pg/data" ]; then
    mkdir -p "$RUN/pg" && chown postgres "$RUN/pg" && chmod 755 "$RUN"
    as_pg "$PG_BIN/initdb -D $RUN/pg/data -A trust -U lordeto" >/dev/null || return 1
  fi
  as_pg "$PG_BIN/pg_ctl -D $RUN/pg/data status" >/dev/null 2>&1 && return 0
  as_pg "$PG_BIN/pg_ctl -D $RUN/pg/data -w -o '-p $PG_PORT -k $RUN/pg -c listen_addresses=127.0.0.1' -l $RUN/pg/log start" >/dev/null
}

# Creates database $1 with the schema, functions and reference data; $2 = fresh drops it first.
load_db() {
  local psql="psql -X -q -h 127.0.0.1 -p $PG_PORT -U lordeto -v ON_ERROR_STOP=1"
  [ "${2:-}" = fresh ] && $psql -d postgres -c "DROP DATABASE IF EXISTS $1" >/dev/null 2>&1
  $psql -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = '$1'" | grep -q 1 && return 0
  $psql -d postgres -c "CREATE DATABASE $1" >/dev/null || return 1
  for f in 003_lordeTo/Database/*.sql; do $psql -d "$1" -f "$f" || return 1; done
}

stop_pg() {
  as_pg "$PG_BIN/pg_ctl -D $RUN/pg/data -m fast stop" >/dev/null 2>&1
}

# The e-way bill API stand-in (stubs/EwayBillApi), with the users of its data.json.
start_api() {
  stop_pid api
  nohup mono stubs/EwayBillApi/bin/Debug/net48/EwayBillApi.exe $API_PORT > "$RUN/api.log" 2>&1 &
  echo $! > "$RUN/api.pid"
  for i in $(seq 50); do curl -s -o /dev/null "http://127.0.0.1:$API_PORT/" && return 0; sleep 0.2; done
  echo "API stand-in did not start"; cat "$RUN/api.log"; return 1
}

stop_pid() {
  [ -f "$RUN/$1.pid" ] && kill "$(cat "$RUN/$1.pid")" 2>/dev/null
  rm -f "$RUN/$1.pid"
}

# $1 = test: a fresh test database
start_services() {
  start_pg || { echo "PostgreSQL did not start"; cat "$RUN/pg/log"; return 1; }
  if [ "${1:-}" = test ]; then load_db lordeto_test fresh; else load_db lordeto; fi || return 1
  start_api
}

stop_services() {
  stop_pid api
  stop_pg
}
