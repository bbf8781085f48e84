#!/usr/bin/env bash
# Stand-in for SQL Server: starts PostgreSQL 15, builds the TDS server, loads the host's scripts
# (stubs/SqlServer/data/*.sql) and the program's own objects (sql/*.sql), and serves TDS on loopback.
#   run.sh start   start (idempotent: reloads the scripts, restarts the server)
#   run.sh stop    stop the server (and PostgreSQL if this script started it)
set -euo pipefail
HERE="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
ROOT="$(cd "$HERE/../.." && pwd)"
STATE="${STANDIN_STATE:-/tmp/sqlserver-standin}"
PORT="${STANDIN_PORT:-1433}"
SERVER_DIR="$HERE/Server"
DLL="$SERVER_DIR/bin/Release/net10.0/SqlServerStandIn.dll"
mkdir -p "$STATE"

as_root() { if [ "$(id -u)" = 0 ]; then "$@"; else sudo "$@"; fi; }
psql_pg() { as_root su postgres -c "psql -v ON_ERROR_STOP=1 -qtA $*"; }

start_postgres() {
  if ! command -v pg_ctlcluster >/dev/null || [ ! -d /usr/lib/postgresql/15 ]; then
    as_root apt-get update -qq && as_root env DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql-15 >/dev/null
  fi
  if ! pg_lsclusters -h 2>/dev/null | grep -q '^15 *main'; then as_root pg_createcluster 15 main >/dev/null; fi
  if ! pg_lsclusters -h | grep -q '^15 *main .* online'; then
    as_root pg_ctlcluster 15 main start
    touch "$STATE/started-postgres"
  fi
  for _ in $(seq 1 30); do pg_isready -q -h 127.0.0.1 -p 5432 && break; sleep 1; done
  psql_pg "-c \"do \\\$\\\$ begin if not exists (select from pg_roles where rolname = 'standin') then create role standin login superuser password 'standin'; end if; end \\\$\\\$\""
  if [ -z "$(psql_pg "-c \"select 1 from pg_database where datname = 'standin'\"")" ]; then
    psql_pg "-c \"create database standin owner standin template template0 encoding 'UTF8' locale_provider icu icu_locale 'und' locale 'C.UTF-8'\""
  fi
}

build() {
  if [ ! -f "$DLL" ] || [ -n "$(find "$SERVER_DIR" -maxdepth 1 -newer "$DLL" \( -name '*.cs' -o -name '*.sql' -o -name '*.json' -o -name '*.csproj' \) | head -1)" ]; then
    dotnet build -c Release "$SERVER_DIR/SqlServerStandIn.csproj" -nologo -v q >"$STATE/build.log" 2>&1 || { cat "$STATE/build.log"; exit 1; }
  fi
}

load() {
  shopt -s nullglob
  local files=("$HERE"/data/*.sql "$ROOT"/sql/*.sql)
  dotnet "$DLL" --load "${files[@]}"
}

stop_server() {
  if [ -f "$STATE/server.pid" ]; then
    local pid; pid="$(cat "$STATE/server.pid")"
    if kill -0 "$pid" 2>/dev/null; then kill "$pid"; for _ in $(seq 1 20); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done; fi
    rm -f "$STATE/server.pid"
  fi
}

case "${1:-}" in
  start)
    start_postgres
    build
    stop_server
    load
    nohup dotnet "$DLL" --port "$PORT" >"$STATE/server.log" 2>&1 &
    echo $! >"$STATE/server.pid"
    for _ in $(seq 1 60); do
      if (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null; then echo "SQL Server stand-in up on 127.0.0.1:$PORT (log $STATE/server.log)"; exit 0; fi
      kill -0 "$(cat "$STATE/server.pid")" 2>/dev/null || break
      sleep 0.5
    done
    cat "$STATE/server.log"; echo "SQL Server stand-in did not start" >&2; exit 1 ;;
  stop)
    stop_server
    if [ -f "$STATE/started-postgres" ]; then as_root pg_ctlcluster 15 main stop || true; rm -f "$STATE/started-postgres"; fi
    echo "SQL Server stand-in stopped" ;;
  *) echo "usage: $0 start|stop" >&2; exit 2 ;;
esac
