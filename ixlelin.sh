#!/usr/bin/env bash
# ./ixlelin.sh       builds and serves screen UID02175A at http://127.0.0.1:8080/UID02175A.aspx?ZZLiveBlock=DEMO
# ./ixlelin.sh test  recreates the database from src/App_Data/schema.sql and runs the tests
set -e
cd "$(dirname "$0")"
pg_lsclusters -h | grep -q online || pg_ctlcluster 15 main start
db() { su postgres -c "psql -q -v ON_ERROR_STOP=1 $1"; }
load() { db "-c 'CREATE DATABASE ixlelin'" && db "-d ixlelin" < src/App_Data/schema.sql; }
if [ "$1" = test ]; then
	db "-c 'DROP DATABASE IF EXISTS ixlelin WITH (FORCE)'"
	load
	dotnet test tests
	exit
fi
db "-tAc 'SELECT datname FROM pg_database'" | grep -qx ixlelin || load
dotnet build src
pkill -f fastcgi-mono-server4 || true
[ -f /tmp/ixlelin-nginx.pid ] && nginx -c /tmp/ixlelin-nginx.conf -s stop && sleep 1
nohup fastcgi-mono-server4 /applications=/:$PWD/src /socket=tcp:127.0.0.1:9000 > /tmp/ixlelin-fastcgi.log 2>&1 &
cat > /tmp/ixlelin-nginx.conf <<CONF
pid /tmp/ixlelin-nginx.pid;
error_log /tmp/ixlelin-nginx.log;
events {}
http {
	access_log off;
	server {
		listen 127.0.0.1:8080;
		root $PWD/src;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_pass 127.0.0.1:9000;
		}
	}
}
CONF
nginx -c /tmp/ixlelin-nginx.conf
echo "Serving http://127.0.0.1:8080/UID02175A.aspx?ZZLiveBlock=DEMO"
