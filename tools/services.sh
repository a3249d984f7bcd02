#!/usr/bin/env bash
# メール de レポート が使うサーバーを起動する (何度実行しても害はない)。
# PostgreSQL: 127.0.0.1:5432、ユーザー postgres / パスワード postgres、データベース CyriNiaReport。
set -euo pipefail
root="$(cd "$(dirname "$0")/.." && pwd)"

# PostgreSQL
if ! pg_isready -q -h 127.0.0.1 -p 5432; then
  ver=$(ls /usr/lib/postgresql | sort -n | tail -n 1)
  pg_lsclusters -h | grep -q "^$ver main" || pg_createcluster "$ver" main
  pg_ctlcluster "$ver" main start
  for i in $(seq 30); do pg_isready -q -h 127.0.0.1 -p 5432 && break; sleep 1; done
fi
su postgres -c "psql -q -c \"ALTER USER postgres PASSWORD 'postgres';\""
su postgres -c "psql -tAc \"SELECT 1 FROM pg_database WHERE datname = 'CyriNiaReport'\"" | grep -q 1 \
  || su postgres -c "createdb CyriNiaReport"
PGPASSWORD=postgres psql -q -h 127.0.0.1 -U postgres -d CyriNiaReport -f "$root/004_CyriNiaReportLib/CyriNiaReport.sql"
