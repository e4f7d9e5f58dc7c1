#!/usr/bin/env bash
# Stand-in for the SQL Server that the library expects: starts this machine's PostgreSQL 15 (installing
# it where it is missing), creates the role and the database that tests/App.config names, keeps the
# database's DateStyle at ISO, MDY and loads db/schema.sql. Running it twice does no harm.
set -euo pipefail
cd "$(dirname "$0")/.."
setting() { grep -o "$1=[^;\"]*" tests/App.config | head -1 | cut -d= -f2; }
db=$(setting Database)
user=$(setting 'User Id')
password=$(setting Password)
if ! command -v pg_ctlcluster >/dev/null; then
    apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
pg_lsclusters -h | grep -q '^15 \+main .*online' || pg_ctlcluster 15 main start
as_postgres() { su postgres -c "psql -v ON_ERROR_STOP=1 -qtAc \"$1\""; }
[ "$(as_postgres "select 1 from pg_roles where rolname = '$user'")" = 1 ] ||
    as_postgres "create role $user login password '$password'"
[ "$(as_postgres "select 1 from pg_database where datname = '$db'")" = 1 ] ||
    as_postgres "create database $db owner $user"
as_postgres "alter database $db set datestyle = 'ISO, MDY'"
PGPASSWORD=$password PGOPTIONS='-c client_min_messages=warning' \
    psql -h 127.0.0.1 -U "$user" -d "$db" -v ON_ERROR_STOP=1 -q -f db/schema.sql
echo "PostgreSQL ready: database $db, role $user"
