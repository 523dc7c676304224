#!/usr/bin/env bash
# Start of the example host site: builds it (with the module and the host stand-in), then serves it on 127.0.0.1 with
# nginx + fastcgi-mono-server4 and prints the admin URLs. Ctrl-C (or SIGTERM) stops everything it started.
#   SITE_PORT   port of the site (default 8080)
#   BAIDU_PORT  port of the Baidu Tongji replacement server (default SITE_PORT+1)
# Each port gets its own run folder (nginx prefix, pid, temp dirs, logs, FastCGI socket), so several copies can run at once.
# Usable in the background: `bash stubs/start.sh &`, wait for "ready", then curl; stop it with
#   kill "$(cat /tmp/lanravia-site-$SITE_PORT/start.pid)"
set -euo pipefail
export DEBIAN_FRONTEND=noninteractive DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1 MONO_IOMAP=all

ROOT=$(cd "$(dirname "$0")/.." && pwd)
SITE="$ROOT/stubs/ExampleSite"
export SITE_PORT=${SITE_PORT:-8080}
export BAIDU_PORT=${BAIDU_PORT:-$((SITE_PORT + 1))}
RUN="/tmp/lanravia-site-$SITE_PORT"
URL="http://127.0.0.1:$SITE_PORT"
mkdir -p "$RUN"
# an earlier copy still running on this port is stopped first (it stops what it started)
if [ -f "$RUN/start.pid" ]; then
  old=$(cat "$RUN/start.pid")
  if [ -n "$old" ] && [ "$old" != $$ ] && kill -0 "$old" 2>/dev/null; then
    kill "$old" 2>/dev/null || true
    for _ in $(seq 1 200); do kill -0 "$old" 2>/dev/null || break; sleep 0.1; done
  fi
fi
echo $$ > "$RUN/start.pid"   # stop a background copy with: kill "$(cat "$RUN/start.pid")"

# what the site needs: nginx, the Mono FastCGI server, the npm client libraries
need=()
command -v nginx >/dev/null 2>&1 || need+=(nginx-light)
command -v fastcgi-mono-server4 >/dev/null 2>&1 || need+=(mono-fastcgi-server4)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq && apt-get install -y -qq "${need[@]}" >/dev/null
fi
if [ ! -d "$SITE/node_modules/jquery" ] || [ ! -d "$SITE/node_modules/layui" ]; then
  (cd "$SITE" && npm install --no-audit --no-fund --silent)
fi

# stop what an earlier run on this port left (the FastCGI server must restart after every build)
stop() {
  for name in nginx fastcgi baidu; do
    local f="$RUN/$name.pid"
    if [ -f "$f" ]; then
      local pid; pid=$(cat "$f")
      if [ -n "$pid" ] && kill -0 "$pid" 2>/dev/null; then
        kill "$pid" 2>/dev/null || true
        for _ in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.1; done
        kill -9 "$pid" 2>/dev/null || true
      fi
      rm -f "$f"
    fi
  done
  rm -f "$RUN/fastcgi.sock"
}
stop

echo "building..."
dotnet build "$SITE/ExampleSite.csproj" -nologo -v q -clp:ErrorsOnly

sed -e "s#@PORT@#$SITE_PORT#g" -e "s#@SITE@#$SITE#g" -e "s#@RUN@#$RUN#g" -e "s#@USER@#$(id -un)#g" \
  "$ROOT/stubs/nginx.conf.template" > "$RUN/nginx.conf"

cleanup() {
  trap - EXIT INT TERM
  echo "stopping site on port $SITE_PORT"
  stop
  [ "$(cat "$RUN/start.pid" 2>/dev/null)" = $$ ] && rm -f "$RUN/start.pid"
}
trap cleanup EXIT
trap 'exit 130' INT
trap 'exit 143' TERM

# the Baidu Tongji replacement server listens on BAIDU_PORT
"$ROOT/stubs/BaiduTongjiServer/start.sh" > "$RUN/baidu.log" 2>&1 &
echo $! > "$RUN/baidu.pid"

fastcgi-mono-server4 /applications=/:"$SITE"/ /socket=unix:"$RUN/fastcgi.sock" /printlog=false > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
for _ in $(seq 1 100); do [ -S "$RUN/fastcgi.sock" ] && break; sleep 0.1; done

nginx -p "$RUN" -c "$RUN/nginx.conf" > "$RUN/nginx.log" 2>&1 &
echo $! > "$RUN/nginx.pid"

# the first request starts the application (Application_Start); wait for it
code=000
for _ in $(seq 1 120); do
  code=$(curl -s -o /dev/null -w '%{http_code}' "$URL/Manager/1/Home/Main" || true)
  [ "$code" = 200 ] && break
  sleep 1
done
if [ "$code" != 200 ]; then
  echo "site did not start (last status $code); logs in $RUN" >&2
  exit 1
fi

W="$URL/Manager/1"
echo "ready: $URL  (logs in $RUN)"
echo "admin main page:              $W/Home/Main"
echo "settings (per mode ?lid=0..4): $W/Analytics_Manager/VisitAnalyticsConfig"
for p in VisitAnalyticsDayList VisitAnalyticsDayHourGroupList VisitAnalyticsDayProvinceGroupList VisitAnalyticsListList \
         BaiduTongjiSiteList BaiduTongjiTrendAnalysis BaiduTongjiOverviewSource BaiduTongjiRealTimeVisitors BaiduTongjiAllSources \
         BaiduTongjiSearchEngines BaiduTongjiSearchKeywords BaiduTongjiExternalLinks BaiduTongjiVisitedPages BaiduTongjiEntryPages \
         BaiduTongjiVisitedDomains BaiduTongjiRegionProvince BaiduTongjiRegionCountry; do
  echo "  $W/Analytics_Manager/$p"
done
echo "admin API calls:              $URL/api/1/Analytics_ApiManager/<action> (POST)"
echo "job screen (POST name, json): $W/Home/RunJob"
echo "permission log:               $W/Home/PermissionsLog"
echo "Baidu Tongji replacement:     http://127.0.0.1:$BAIDU_PORT"
echo "press Ctrl-C to stop"

# keep running until Ctrl-C or until nginx or the FastCGI server ends
while kill -0 "$(cat "$RUN/nginx.pid")" 2>/dev/null && kill -0 "$(cat "$RUN/fastcgi.pid")" 2>/dev/null; do
  sleep 1
done
echo "nginx or the FastCGI server ended; see $RUN" >&2
exit 1
