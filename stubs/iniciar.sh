#!/bin/bash
# Starts and stops the stand-ins that replace outside servers when the program runs on Linux:
# PostgreSQL plus the SQL Server stand-in (stubs/SqlServer, a TDS server on 127.0.0.1:1433), the
# web-service stand-in (stubs/ServiciosWeb, HTTP on 127.0.0.1:8089) and the Crystal Reports
# stand-in's registry entry (stubs/CrystalReports/instalar.sh, when run as root).
# Usage: stubs/iniciar.sh start [BASE] [RUTA_INIT_BAK] | stop
# BASE (default INITSIBACF) is restored from RUTA_INIT_BAK (default Modelo/INIT.bak) when missing.
set -e
STUBS=$(cd "$(dirname "$0")" && pwd)
DATOS=${DATOS_STUBS:-/tmp/stubs-datos}
PGBIN=${PGBIN:-/usr/lib/postgresql/15/bin}
PUERTO_PG=${PUERTO_PG:-55432}
PG="$DATOS/pg"

# PostgreSQL refuses to run as root: as root it runs as the postgres user.
como_pg() {
    if [ "$(id -u)" = 0 ]; then runuser -u postgres -- "$@"; else "$@"; fi
}

# Waits up to 60 s until something listens on the TCP port $1 of 127.0.0.1.
esperar_puerto() {
    for _ in $(seq 120); do
        if (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; then return 0; fi
        sleep 0.5
    done
    echo "nadie responde en el puerto $1" >&2
    return 1
}

iniciar_pg() {
    mkdir -p "$DATOS"
    if [ ! -s "$PG/PG_VERSION" ]; then
        mkdir -p "$PG"
        if [ "$(id -u)" = 0 ]; then chown postgres "$PG"; fi
        como_pg "$PGBIN/initdb" -D "$PG" -U postgres -A trust -E UTF8 --locale=C.UTF-8 > "$DATOS/initdb.log"
    fi
    if ! como_pg "$PGBIN/pg_ctl" -D "$PG" status > /dev/null 2>&1; then
        como_pg "$PGBIN/pg_ctl" -D "$PG" -l "$PG/postgres.log" -w \
            -o "-p $PUERTO_PG -c listen_addresses=127.0.0.1 -c unix_socket_directories=''" start > /dev/null
    fi
}

detener_pg() {
    if [ -s "$PG/PG_VERSION" ] && como_pg "$PGBIN/pg_ctl" -D "$PG" status > /dev/null 2>&1; then
        como_pg "$PGBIN/pg_ctl" -D "$PG" -m fast -w stop > /dev/null
    fi
}

iniciar_sqlserver() {
    local dll="$STUBS/SqlServer/bin/Release/net10.0/SqlServer.dll"
    if [ ! -f "$dll" ] || [ -n "$(find "$STUBS/SqlServer" -name '*.cs' -newer "$dll")" ]; then
        dotnet build "$STUBS/SqlServer/SqlServer.csproj" -c Release -v q -nologo > "$DATOS/sqlserver-build.log"
    fi
    if [ -s "$DATOS/sqlserver.pid" ] && kill -0 "$(cat "$DATOS/sqlserver.pid")" 2>/dev/null; then return 0; fi
    SQLSERVER_PG="Host=127.0.0.1;Port=$PUERTO_PG;Username=postgres" \
    SQLSERVER_BASE="${1:-INITSIBACF}" \
    SQLSERVER_BAK="${2:-$STUBS/../Modelo/INIT.bak}" \
        nohup dotnet "$dll" > "$DATOS/sqlserver.log" 2>&1 < /dev/null &
    echo $! > "$DATOS/sqlserver.pid"
    esperar_puerto "${SQLSERVER_PUERTO:-1433}"
}

detener_sqlserver() {
    if [ -s "$DATOS/sqlserver.pid" ]; then
        kill "$(cat "$DATOS/sqlserver.pid")" 2>/dev/null || true
        rm -f "$DATOS/sqlserver.pid"
    fi
}

iniciar_servicios_web() {
    local dll="$STUBS/ServiciosWeb/bin/Release/net10.0/ServiciosWeb.dll"
    if [ ! -f "$dll" ] || [ -n "$(find "$STUBS/ServiciosWeb" -name '*.cs' -newer "$dll")" ]; then
        dotnet build "$STUBS/ServiciosWeb/ServiciosWeb.csproj" -c Release -v q -nologo > "$DATOS/serviciosweb-build.log"
    fi
    if [ -s "$DATOS/serviciosweb.pid" ] && kill -0 "$(cat "$DATOS/serviciosweb.pid")" 2>/dev/null; then return 0; fi
    # Only the server itself is put in the background, so the pid kept is the one stop must end.
    (cd "$STUBS/ServiciosWeb" || exit 1; nohup dotnet "$dll" "${SERVICIOS_WEB_PUERTO:-8089}" > "$DATOS/serviciosweb.log" 2>&1 < /dev/null & echo $! > "$DATOS/serviciosweb.pid")
    esperar_puerto "${SERVICIOS_WEB_PUERTO:-8089}"
}

detener_servicios_web() {
    if [ -s "$DATOS/serviciosweb.pid" ]; then
        kill "$(cat "$DATOS/serviciosweb.pid")" 2>/dev/null || true
        rm -f "$DATOS/serviciosweb.pid"
    fi
}

case "$1" in
    start)
        iniciar_pg
        iniciar_sqlserver "$2" "$3"
        iniciar_servicios_web
        if [ "$(id -u)" = 0 ]; then sh "$STUBS/CrystalReports/instalar.sh"; fi
        ;;
    stop)
        detener_servicios_web
        detener_sqlserver
        detener_pg
        ;;
    *)
        echo "uso: $0 start [BASE] [RUTA_INIT_BAK] | stop" >&2
        exit 2
        ;;
esac
