#!/usr/bin/env bash
# Installs what is missing, loads db/schema.sql anew, builds and serves the site on 127.0.0.1
set -euo pipefail
cd "$(dirname "$0")"
PORT=${PORT:-8080} FCGI_PORT=${FCGI_PORT:-9000}
PACKAGES="mono-devel mono-fastcgi-server4 nginx-light postgresql curl"
dpkg -s $PACKAGES >/dev/null 2>&1 || { apt-get update; DEBIAN_FRONTEND=noninteractive apt-get install -y $PACKAGES; }
service postgresql start
until su postgres -c "pg_isready -q"; do sleep 1; done
su postgres -c "psql -qc \"CREATE ROLE mf LOGIN PASSWORD 'mf'\"; createdb -O mf mf" 2>/dev/null || true
PGPASSWORD=mf PGOPTIONS="-c client_min_messages=warning" psql -q -h 127.0.0.1 -U mf -d mf -v ON_ERROR_STOP=1 -f db/schema.sql >/dev/null
dotnet build src/Site.csproj -nologo -v q
pkill -f "fastcgi-mono-server4.exe.*:$FCGI_PORT" || true
nginx -c /tmp/mf-nginx.conf -s stop 2>/dev/null || true
sleep 1
MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:$FCGI_PORT >/tmp/mf-fastcgi.log 2>&1 &
cat >/tmp/mf-nginx.conf <<CONF
pid /tmp/mf-nginx.pid;
error_log /tmp/mf-nginx-error.log;
events {}
http {
    server {
        listen 127.0.0.1:$PORT;
        root $PWD/src;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
        }
    }
}
CONF
nginx -c /tmp/mf-nginx.conf
until curl -so /dev/null "http://127.0.0.1:$PORT/SignIn.axd"; do sleep 1; done
echo "Site started: http://127.0.0.1:$PORT/frmUnitHoldings.aspx"
