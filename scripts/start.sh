#!/usr/bin/env bash
# Starts the site: MariaDB with the schema (scripts/setup.sh), the build of src/Web, fastcgi-mono-server4 and nginx
# on the loopback ports of settings.env; prints the site's address. Run again, it restarts them.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/setup.sh
source settings.env
dotnet build src/Web

mkdir -p run
[ -f run/nginx.pid ] && kill "$(cat run/nginx.pid)" 2>/dev/null || true
[ -f run/fastcgi.pid ] && kill "$(cat run/fastcgi.pid)" 2>/dev/null || true
sleep 1

setsid fastcgi-mono-server4 --applications=/:"$PWD/src/Web" --socket=tcp:127.0.0.1:$FASTCGI_PORT \
    > run/fastcgi.log 2>&1 < /dev/null &
echo $! > run/fastcgi.pid

cat > run/nginx.conf <<CONF
pid $PWD/run/nginx.pid;
error_log $PWD/run/nginx.log;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$SITE_PORT;
        root $PWD/src/Web;
        index Default.aspx;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
        }
    }
}
CONF
nginx -c "$PWD/run/nginx.conf"

for i in $(seq 60); do
    curl -sf -o /dev/null "http://127.0.0.1:$SITE_PORT/" && break
    sleep 1
done
echo "The site is at http://127.0.0.1:$SITE_PORT/"
