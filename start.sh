#!/usr/bin/env bash
# Builds everything, lays the service out as it is on Windows (C:\EESServiceHost with the exe, its
# config and its Projects folder; C:\EESSigner\ControllerAssemblies with the controller plug-in)
# under / with the symlinks that let Mono resolve those C:\ paths, starts the stubs/EESWeb stand-in
# on examples/documents and runs the service in the foreground with mono-service. Ctrl+C stops both.
set -euo pipefail
cd "$(dirname "$0")"
WEB_PORT=${EESWEB_PORT:-8085}
HOST=/EESServiceHost
PLUGINS=/EESSigner/ControllerAssemblies

dotnet build Security.sln -nologo -v q
mkdir -p "$HOST/Projects" "$PLUGINS"
cp EESServiceHost/bin/Debug/net48/EESServiceHost.exe* "$HOST/"
cp KamuSMController/bin/Debug/net48/* "$PLUGINS/"
ln -sfn / "$HOST/C:"
ln -sfn "$HOST/Projects" "$HOST/C:\\EESServiceHost\\Projects"
ln -sfn "$PLUGINS" "$HOST/C:\\EESSigner\\ControllerAssemblies"
shopt -s nullglob
for project in "$HOST"/Projects/*/; do
    ln -sfn .. "$project/C:\\EESServiceHost\\Projects"
done

mono stubs/EESWeb/bin/Debug/net48/EESWeb.exe "$WEB_PORT" examples/documents &
WEB=$!
trap 'kill $WEB 2>/dev/null' EXIT
cd "$HOST"
# A lock left by a service that was killed outright would keep mono-service from starting.
pgrep -f "mono-service.*EESHost.lock" >/dev/null || rm -f /tmp/EESHost.lock
# Mono's thread pool must grow past the self-host's many waiting receives before the controller's
# outgoing calls get a thread; a larger pool floor shortens that (about a minute after start).
MONO_THREADS_PER_CPU=${MONO_THREADS_PER_CPU:-200} mono-service --no-daemon -l:/tmp/EESHost.lock EESServiceHost.exe
