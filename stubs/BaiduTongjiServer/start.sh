#!/usr/bin/env bash
# Builds and runs the Baidu Tongji open API replacement on 127.0.0.1:$BAIDU_PORT (stubs/start.sh runs it beside the site).
set -euo pipefail
cd "$(dirname "$0")"
: "${BAIDU_PORT:?set BAIDU_PORT}"
dotnet build BaiduTongjiServer.csproj -nologo -v q -clp:ErrorsOnly
exec mono bin/Debug/net48/BaiduTongjiServer.exe "$BAIDU_PORT"
