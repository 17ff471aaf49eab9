# Shared by run-tests.sh and start.sh: the build and the services the program runs on, all on
# 127.0.0.1 and all keeping their files under .run/ (ignored by git).
RUN="$(pwd)/.run"
PG_PORT=55432
mkdir -p "$RUN"

build() {
  dotnet build lordeTo.slnx -nologo -v q 2>&1 | grep -E "error|Build succeeded" | sort -u
  [ "${PIPESTATUS[0]}" -eq 0 ]
}

start_services() {
  :
}

stop_services() {
  :
}
