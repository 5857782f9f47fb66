#!/usr/bin/env bash
# Starts AlsaZo with the stand-ins of this folder: builds the program and, beside its exe, the
# Lasso engine stand-in; serves update-server/ on localhost:8731 (the feed address of App.config)
# while the program runs; runs it under Mono, under xvfb-run only where there is no display.
# Arguments go to the program, such as /lang=NAME.
set -e
cd "$(dirname "$0")/.."
out=src/AlsaZo/bin/Debug/net48
dotnet build src/AlsaZo -nologo -v q
gcc -shared -fPIC -o "$out/libLassoEmbeddedDll.so" stubs/LassoEmbeddedDll/LassoEmbeddedDll.c
python3 -m http.server 8731 --bind 127.0.0.1 --directory stubs/update-server > /dev/null 2>&1 &
server=$!
trap 'kill $server' EXIT
display=()
[ -n "${DISPLAY:-}" ] || display=(xvfb-run -a)
MONO_IOMAP=all "${display[@]}" mono "$out/AlsaZo.exe" "$@"
