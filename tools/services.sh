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
PGPASSWORD=postgres PGOPTIONS=--client-min-messages=warning psql -q -h 127.0.0.1 -U postgres -d CyriNiaReport -f "$root/CyriNiaReportLib/CyriNiaReport.sql"

# メール: postfix (SMTP 127.0.0.1:25) がローカルのメールボックスに配送し、dovecot が POP3 (110) で渡す。
# アカウント (パスワードはユーザー名と同じ): report = サービス (report@localhost)、member1, member2 = メンバー
for u in report member1 member2; do
  id "$u" >/dev/null 2>&1 || useradd -m -s /usr/sbin/nologin "$u"
  echo "$u:$u" | chpasswd
done
postfix status >/dev/null 2>&1 || postfix start
pgrep -x dovecot >/dev/null || dovecot

# 印刷: CUPS と PDF プリンター (既定のプリンター)。PDF は /root/PDF などに書かれる
pgrep -x cupsd >/dev/null || cupsd
for i in $(seq 30); do lpstat -r >/dev/null 2>&1 && break; sleep 1; done
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -E 2>/dev/null
lpoptions -d PDF >/dev/null
