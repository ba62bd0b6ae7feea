#!/usr/bin/env bash
# The start: builds the program and the user32 stand-in, serves the update stand-in
# (stubs/update on 127.0.0.1:8765), and runs the program under Mono.
set -e
cd "$(dirname "$0")/.."
out=src/ShortcutMaker/bin/Debug/net48

dotnet build src/ShortcutMaker/ShortcutMaker.csproj -nologo -v q
gcc -shared -fPIC -O2 -o "$out/libuser32.so" stubs/user32/user32.c -lpthread
cp stubs/ShortcutMaker.exe.config "$out/ShortcutMaker.exe.config"
# Mono names another process after its executable: a copy of mono named ShortcutMaker lets
# the program see a second copy of itself.
[ -x "$out/ShortcutMaker" ] || cp "$(readlink -f "$(command -v mono)")" "$out/ShortcutMaker"

export USER32_INPUT="${USER32_INPUT:-/tmp/shortcutmaker-input.txt}"
export USER32_OUTPUT="${USER32_OUTPUT:-/tmp/shortcutmaker-output.txt}"
: > "$USER32_INPUT"
: > "$USER32_OUTPUT"
log=/tmp/shortcutmaker-update.log
echo "keyboard and desktop (append lines): $USER32_INPUT"
echo "keys delivered to the foreground window: $USER32_OUTPUT"
echo "update server log: $log"

python3 -m http.server 8765 --bind 127.0.0.1 --directory stubs/update >> "$log" 2>&1 &
pids=$!
if [ -z "${DISPLAY:-}" ]; then
    Xvfb :99 -screen 0 1024x768x24 > /dev/null 2>&1 &
    pids="$pids $!"
    export DISPLAY=:99
    sleep 1
fi
trap 'kill $pids 2> /dev/null' EXIT

MONO_IOMAP=all LD_LIBRARY_PATH="$PWD/$out${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}" "$out/ShortcutMaker" "$out/ShortcutMaker.exe"
