#!/usr/bin/env bash
# Builds everything, starts both services with ../start.sh, runs the tests against them over HTTP, and stops them.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
port=${PORT:-8080}
dotnet build "$root/tests/ServiceTests" -nologo -v q
"$root/start.sh" > "$root/tests/services.log" 2>&1 &
server=$!
trap 'kill $server; wait $server || true' EXIT
for i in $(seq 120); do
  curl -sf -o /dev/null -X POST -H 'Content-Type: application/json' -d '{}' "http://127.0.0.1:$port/ZalviVia/DranoTro.svc/GetProductRelatedFiles" \
    && curl -sf -o /dev/null -X POST -H 'Content-Type: application/json' -d '{}' "http://127.0.0.1:$port/ZalviViaOBNORA/DranoTroMSEC.svc/ECPlaceOrder" && break
  sleep 1
done
dotnet test "$root/tests/ServiceTests" --no-build
