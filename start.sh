#!/usr/bin/env bash
# Builds both parts and serves them until stopped: nginx on 127.0.0.1:${PORT:-8080} in front of Mono's
# FastCGI ASP.NET server, /ZalviVia -> ZalviVia and /ZalviViaOBNORA -> ZalviViaOBNORA.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
port=${PORT:-8080}
run=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT

dotnet build "$root/ZalviVia/ZalviVia.csproj" -nologo -v q
dotnet build "$root/ZalviViaOBNORA/ZalviViaOBNORA.csproj" -nologo -v q

cat > "$run/nginx.conf" <<EOF
user $(id -un);
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $run/body;
  fastcgi_temp_path $run/fastcgi;
  client_max_body_size 64m;
  server {
    listen 127.0.0.1:$port;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass unix:$run/fastcgi.sock;
    }
  }
}
EOF

export MONO_IOMAP=all
fastcgi-mono-server4 --applications="/ZalviVia:$root/ZalviVia,/ZalviViaOBNORA:$root/ZalviViaOBNORA" \
  --socket=unix --filename="$run/fastcgi.sock" &
nginx -c "$run/nginx.conf" &
echo "Serving http://127.0.0.1:$port/ZalviVia/DranoTro.svc and http://127.0.0.1:$port/ZalviViaOBNORA/ (Ctrl-C stops)"
wait -n
