#!/bin/sh
# 启动Web应用：没有数据库时由 Menus.sql 建立 App_Data/Navigation.db，
# 再在 127.0.0.1 上启动 fastcgi-mono-server4 和 nginx（端口 PORT，默认 8080）；Ctrl-C 停止。
set -e
web=$(cd "$(dirname "$0")" && pwd)
port=${PORT:-8080}
run=$(mktemp -d)
mkdir -p "$web/App_Data" "$run/temp"
chmod 1777 "$run/temp"
[ -f "$web/App_Data/Navigation.db" ] || sqlite3 "$web/App_Data/Navigation.db" < "$web/../Happy.Navigation/Menus.sql"
sed "s|8080|$port|; s|@WEB@|$web|" "$web/nginx.conf" > "$run/nginx.conf"

TMPDIR=$run fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:9000 &
mono_pid=$!
trap 'kill $mono_pid 2>/dev/null' EXIT INT TERM
echo "http://127.0.0.1:$port/"
nginx -p "$run" -c "$run/nginx.conf"
