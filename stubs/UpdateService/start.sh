#!/usr/bin/env bash
# Starts the update service stand-in (UpdateService.asmx, answering GetVersion from web.config's
# CurrentVersion) on 127.0.0.1:8085, where App.config's WELVATOWeb.WELVATO points, unless that port
# already answers. It runs in the background under stubs/WebHost.cs, built into stubs/bin with Mono's mcs.
here=$(cd "$(dirname "$0")" && pwd)
(exec 3<>/dev/tcp/127.0.0.1/8085) 2>/dev/null && exit 0
if [ ! "$here/../bin/WebHost.exe" -nt "$here/../WebHost.cs" ]; then
	mkdir -p "$here/../bin"
	mcs -nologo -r:System.Web.dll -out:"$here/../bin/WebHost.exe" "$here/../WebHost.cs" || exit 1
fi
mkdir -p "$HOME/.cmscreator"
(mono "$here/../bin/WebHost.exe" --root "$here" --address 127.0.0.1 --port 8085 </dev/null >"$HOME/.cmscreator/updateservice.log" 2>&1 &)
for i in $(seq 25); do (exec 3<>/dev/tcp/127.0.0.1/8085) 2>/dev/null && break; sleep 0.2; done
