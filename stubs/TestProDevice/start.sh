#!/bin/bash
# Stand-in for the TestPro device (the tester that Twilight.Module.Core.TestPro.Communicator reaches
# over SSH/SCP/SFTP as root). Starts Debian's OpenSSH server on a loopback address in a private mount
# and PID namespace; it accepts root with the password that Communicator.cs sends (read from that
# file) through private copies of /etc/passwd and /etc/shadow bound over the real ones inside the
# namespace only, and chroots every session into the stand-in root folder ROOTDIR, which holds the
# device's folders, a busybox userland, scp, and stand-in programs that only record that they ran.
# This machine's accounts and its / are never touched; `reboot`/`shutdown`/`halt`/`poweroff` only
# append a line to ROOTDIR/standin/power.log (and any reboot call could only reach the namespace).
#
# Usage: start.sh ROOTDIR [ADDR] [PORT]      (or env TESTPRO_ROOT, TESTPRO_ADDR, TESTPRO_PORT)
# Needs root, openssh-server and busybox-static. Stop it with stop.sh [ADDR] [PORT].
set -e
ROOT="${1:-$TESTPRO_ROOT}"
ADDR="${2:-${TESTPRO_ADDR:-127.0.0.2}}"
PORT="${3:-${TESTPRO_PORT:-22}}"
[ -n "$ROOT" ] || { echo "usage: $0 ROOTDIR [ADDR] [PORT]" >&2; exit 2; }
HERE="$(cd "$(dirname "$0")" && pwd -P)"
STATE="${TMPDIR:-/tmp}/testpro-standin-$ADDR-$PORT"
if [ -z "$TESTPRO_PASSWORD" ]; then
  TESTPRO_PASSWORD="$(grep -o 'PasswordAuthenticationMethod("root", "[^"]*")' \
    "$HERE/../../Twilight.Module.Core/src/TestPro/Communicator.cs" | head -1 | sed 's/.*, "\(.*\)")$/\1/')"
fi

if [ -f "$STATE/pid" ] && kill -0 "$(cat "$STATE/pid")" 2>/dev/null; then
  echo "stand-in device already running on $ADDR:$PORT" >&2; exit 1
fi
rm -rf "$STATE"; mkdir -p "$STATE"; chmod 700 "$STATE"

# --- the stand-in root (sshd wants it owned by root and not writable by others) ---
mkdir -p "$ROOT"; ROOT="$(cd "$ROOT" && pwd)"; chown root:root "$ROOT"; chmod 755 "$ROOT"
cd "$ROOT"
mkdir -p bin etc dev proc tmp standin root/TSData root/RecycleBin root/App/AppExe \
  "root/App/AppDB/LimitsDB/Copper/14 Vendor" root/Log root/UserConfig
chmod 1777 tmp
mkdir -p usr/local
[ -e sbin ] || ln -s bin sbin
for l in usr/bin usr/sbin; do [ -e $l ] || ln -s ../bin $l; done
for l in usr/local/bin usr/local/sbin; do [ -e $l ] || ln -s ../../bin $l; done
cp -f "$(command -v busybox)" bin/busybox
for a in $(bin/busybox --list); do [ -e "bin/$a" ] || ln -s busybox "bin/$a"; done
# busybox's own sh runs its applets ahead of PATH, so the shell is dash: PATH then finds the
# stand-in power scripts below. scp serves `scp -t`/`scp -f`; busybox has no nohup.
for b in "$(readlink -f /bin/sh)" "$(command -v scp)" "$(command -v nohup)"; do
  rm -f "bin/$(basename "$b")"; cp -f "$b" "bin/$(basename "$b")"
  for lib in $(ldd "$b" | grep -o '/[^ ]*'); do mkdir -p ".$(dirname "$lib")"; cp -fL "$lib" ".$lib"; done
done
[ "$(basename "$(readlink -f /bin/sh)")" = sh ] || { rm -f bin/sh; ln -s "$(basename "$(readlink -f /bin/sh)")" bin/sh; }
for p in reboot shutdown halt poweroff; do
  rm -f "bin/$p"; printf '#!/bin/sh\necho "%s $*" >> /standin/power.log\n' "$p" > "bin/$p"; chmod 755 "bin/$p"
done
for p in ThunderStorm OTDR; do
  printf '#!/bin/sh\necho "%s $*" >> /standin/started.log\n' "$p" > "root/App/AppExe/$p"; chmod 755 "root/App/AppExe/$p"
done
echo "root:x:0:0:root:/root:/bin/sh" > etc/passwd
echo "root:x:0:" > etc/group
for d in null zero tty random urandom; do [ -e "dev/$d" ] || touch "dev/$d"; done

# --- the accounts the namespace's sshd sees (copies; the real files stay as they are) ---
{ echo "root:x:0:0:root:/root:/bin/sh"; grep -v '^root:' /etc/passwd; } > "$STATE/passwd"
{ echo "root:$(busybox mkpasswd -m sha512 "$TESTPRO_PASSWORD"):::::::"; grep -v '^root:' /etc/shadow; } > "$STATE/shadow"
chmod 644 "$STATE/passwd"; chmod 600 "$STATE/shadow"
ssh-keygen -q -t ed25519 -N '' -f "$STATE/host_ed25519_key"
cat > "$STATE/sshd_config" <<CONF
ListenAddress $ADDR:$PORT
HostKey $STATE/host_ed25519_key
PidFile none
UsePAM no
PermitRootLogin yes
PasswordAuthentication yes
KbdInteractiveAuthentication no
PubkeyAuthentication no
AllowUsers root
UseDNS no
PrintMotd no
PrintLastLog no
ChrootDirectory /run/testpro-device
Subsystem sftp internal-sftp
CONF

# --- inside the namespace: private /run (sshd's privsep dir, utmp, the chroot's mount point),
# the account copies, /dev nodes and /proc of the namespace for the device's killall ---
cat > "$STATE/inner.sh" <<INNER
set -e
mount -t tmpfs -o mode=755 tmpfs /run
mkdir -p /run/sshd /run/testpro-device
mount --bind "$ROOT" /run/testpro-device
mount --bind "$STATE/passwd" /etc/passwd
mount --bind "$STATE/shadow" /etc/shadow
for f in wtmp btmp lastlog; do [ -e /var/log/\$f ] && touch "$STATE/\$f" && mount --bind "$STATE/\$f" /var/log/\$f; done
for d in null zero tty random urandom; do mount --bind /dev/\$d /run/testpro-device/dev/\$d; done
mount -t proc proc /run/testpro-device/proc
exec $(command -v sshd) -D -e -f "$STATE/sshd_config"
INNER
unshare --mount --pid --fork --mount-proc --kill-child=SIGKILL \
  /bin/sh "$STATE/inner.sh" > "$STATE/sshd.log" 2>&1 < /dev/null &
echo $! > "$STATE/pid"

for i in $(seq 100); do
  grep -q "^Server listening" "$STATE/sshd.log" && { echo "stand-in device on $ADDR:$PORT, root $ROOT"; exit 0; }
  kill -0 "$(cat "$STATE/pid")" 2>/dev/null || break
  sleep 0.1
done
echo "stand-in device did not start:" >&2; cat "$STATE/sshd.log" >&2; exit 1
