#!/bin/bash
# Stops the stand-in TestPro device started by start.sh (see there). Usage: stop.sh [ADDR] [PORT]
# (or env TESTPRO_ADDR, TESTPRO_PORT). The stand-in root folder is left as it is.
ADDR="${1:-${TESTPRO_ADDR:-127.0.0.2}}"
PORT="${2:-${TESTPRO_PORT:-22}}"
STATE="${TMPDIR:-/tmp}/testpro-standin-$ADDR-$PORT"
[ -f "$STATE/pid" ] || exit 0
# unshare ignores SIGTERM; SIGKILL to it makes the kernel kill sshd, the namespace's first
# process, and with it every process of the namespace.
kill -KILL "$(cat "$STATE/pid")" 2>/dev/null
for i in $(seq 50); do
  timeout 1 bash -c "exec 3<>/dev/tcp/$ADDR/$PORT" 2>/dev/null || break
  sleep 0.1
done
rm -rf "$STATE"
