# Shared by run-tests.sh and start.sh: the build and the services the program runs on, all on
# 127.0.0.1, keeping their files under .run/ (ignored by git). Set MODE=test before sourcing to
# get the tests' own set (other ports, database lordeto_test made anew, folders /tmp/lordeto-tests).
if [ "${MODE:-}" = test ]; then
  MODE=test; RUN="$(pwd)/.run/test"; PG_PORT=55433; API_PORT=58090; WEB_PORT=58091; FCGI_PORT=59001; DB=lordeto_test; DIRS=/tmp/lordeto-tests
else
  RUN="$(pwd)/.run/app"; PG_PORT=55432; API_PORT=58080; WEB_PORT=8080; FCGI_PORT=59000; DB=lordeto; DIRS=/tmp/lordeto
fi
PG_BIN=$(ls -d /usr/lib/postgresql/*/bin | tail -1)
export MONO_IOMAP=all LANG=C.UTF-8
mkdir -p "$RUN" "$DIRS/logs" "$DIRS/reg" "$DIRS/errors"

build() {
  dotnet build lordeTo.slnx -nologo -v q 2>&1 | grep -E "error|Build succeeded" | sort -u
  [ "${PIPESTATUS[0]}" -eq 0 ]
}

as_pg() { su postgres -s /bin/sh -c "$*"; }

# PostgreSQL in $RUN/pg, owned by the postgres user (it refuses to run as root); in /tmp when
# the postgres user cannot reach the checkout.
pg_home() {
  PGD="$RUN/pg"
  mkdir -p "$PGD" && chown postgres "$PGD" && chmod 755 "$RUN" "$RUN/.."
  as_pg "test -w $PGD" || { PGD="/tmp/lordeto-pg-${MODE:-app}"; mkdir -p "$PGD"; chown postgres "$PGD"; }
}

start_pg() {
  pg_home
  if [ ! -d "$PGD/data" ]; then
    as_pg "$PG_BIN/initdb -D $PGD/data -A trust -U lordeto" >/dev/null || return 1
  fi
  as_pg "$PG_BIN/pg_ctl -D $PGD/data status" >/dev/null 2>&1 && return 0
  as_pg "$PG_BIN/pg_ctl -D $PGD/data -w -o '-p $PG_PORT -k $PGD -c listen_addresses=127.0.0.1' -l $PGD/log start" >/dev/null
}

# Creates the database with the schema, functions and reference data (the tests' one anew).
load_db() {
  local psql="psql -X -q -h 127.0.0.1 -p $PG_PORT -U lordeto -v ON_ERROR_STOP=1"
  [ "${MODE:-}" = test ] && $psql -d postgres -c "DROP DATABASE IF EXISTS $DB" >/dev/null 2>&1
  $psql -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = '$DB'" | grep -q 1 && return 0
  $psql -d postgres -c "CREATE DATABASE $DB" >/dev/null || return 1
  for f in lordeTo/Database/*.sql; do $psql -d "$DB" -f "$f" || return 1; done
}

stop_pid() {
  [ -f "$RUN/$1.pid" ] && kill "$(cat "$RUN/$1.pid")" 2>/dev/null
  rm -f "$RUN/$1.pid"
}

wait_http() {
  for i in $(seq 150); do curl -s -o /dev/null -w "%{http_code}" "$1" | grep -q "^[234]" && return 0; sleep 0.2; done
  return 1
}

# The e-way bill API stand-in (stubs/EwayBillApi), with the users of its data.json.
start_api() {
  stop_pid api
  nohup mono stubs/EwayBillApi/bin/Debug/net48/EwayBillApi.exe $API_PORT > "$RUN/api.log" 2>&1 &
  echo $! > "$RUN/api.pid"
  wait_http "http://127.0.0.1:$API_PORT/" || { echo "API stand-in did not start"; cat "$RUN/api.log"; return 1; }
}

# The web app under fastcgi-mono-server4 behind nginx. The web root is lordeTo/src; the
# tests' web root links to it with a Web.config of their own ports and folders.
start_web() {
  local root="$(pwd)/lordeTo/src"
  if [ "${MODE:-}" = test ]; then
    root="$RUN/web"; mkdir -p "$root"
    for f in bin Views Global.asax; do ln -sfn "$(pwd)/lordeTo/src/$f" "$root/$f"; done
    sed -e "s/55432/$PG_PORT/; s/Database=lordeto\"/Database=$DB\"/; s/58080/$API_PORT/; s#/tmp/lordeto/#$DIRS/#g" \
      lordeTo/src/Web.config > "$root/Web.config"
  fi
  stop_web
  nohup fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN/fastcgi.log" 2>&1 &
  echo $! > "$RUN/fastcgi.pid"
  mkdir -p "$RUN/nginx"
  cat > "$RUN/nginx/nginx.conf" <<CONF
worker_processes 1;
pid $RUN/nginx/nginx.pid;
error_log $RUN/nginx/error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $RUN/nginx/body; fastcgi_temp_path $RUN/nginx/fastcgi;
  proxy_temp_path $RUN/nginx/proxy; uwsgi_temp_path $RUN/nginx/uwsgi; scgi_temp_path $RUN/nginx/scgi;
  server {
    listen 127.0.0.1:$WEB_PORT;
    location / {
      root $root;
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
  nginx -c "$RUN/nginx/nginx.conf" || return 1
  wait_http "http://127.0.0.1:$WEB_PORT/Register" || { echo "web app did not start"; cat "$RUN/fastcgi.log"; return 1; }
}

stop_web() {
  [ -f "$RUN/nginx/nginx.pid" ] && nginx -c "$RUN/nginx/nginx.conf" -s stop 2>/dev/null
  stop_pid fastcgi
}

start_services() {
  start_pg || { echo "PostgreSQL did not start"; cat "$PGD/log"; return 1; }
  load_db || return 1
  start_api && start_web
}

stop_services() {
  stop_web
  stop_pid api
  pg_home
  as_pg "$PG_BIN/pg_ctl -D $PGD/data -m fast stop" >/dev/null 2>&1
}
