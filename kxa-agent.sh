#!/usr/bin/env bash
# Starts the agent on this machine: builds it if needed, then runs it against the stand-ins for the
# monitoring framework (requests on standard input, replies on standard output, the log on standard
# error) and for the Windows host and XenApp (the host data file KXA_HOST_DATA describes).
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
out="$root/src/bin/Release/net10.0"
if ! build=$(dotnet build "$root/src/KxaAgent.csproj" -c Release --nologo -v quiet 2>&1); then
  echo "$build" >&2
  exit 1
fi

export KXA_LOG_LEVEL="${KXA_LOG_LEVEL-DEBUG}"
export KXA_RECORD_LIMIT="${KXA_RECORD_LIMIT-0}"
export KXA_INSTANCE_NAME="${KXA_INSTANCE_NAME-xa65}"
for name in KXA_LOG_LEVEL KXA_RECORD_LIMIT KXA_INSTANCE_NAME KXA_STARTUP_DELAY; do
  [ -n "${!name:-}" ] || unset "$name"
done

export KXA_HOST_DATA=$(realpath "${KXA_HOST_DATA:-$root/stubs/host/xa65srv01.json}")
export KXA_HOST_DIR=$(dirname "$KXA_HOST_DATA")
export COMPUTERNAME=$(tr -d '\n' < "$KXA_HOST_DATA" | grep -o '"COMPUTERNAME" *: *"[^"]*"' | sed 's/.*"\([^"]*\)"$/\1/')
# The agent reads env:computername; names of the environment are case-sensitive here.
export computername="$COMPUTERNAME"
export PSModulePath="$root/stubs/PowerShell"
export KXA_HEALTHMON_DIR="$out/HealthMon"
mkdir -p "$KXA_HEALTHMON_DIR"
for check in CheckTermSrv ICAListener IMATest RequestTicket; do
  install -m 755 "$root/stubs/HealthMon/healthcheck.sh" "$KXA_HEALTHMON_DIR/Tests\\Citrix\\$check.exe"
done

exec dotnet "$out/KxaAgent.dll"
