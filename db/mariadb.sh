#!/usr/bin/env bash
# Starts MariaDB on 127.0.0.1:${CMS_DB_PORT:-3306} with a private data folder and loads the sample
# database (cmssample, user cms, password cms). Registers the ODBC driver name `MySQL`.
set -e
D=${CMS_DB_DIR:-$HOME/.cmscreator/mariadb}; P=${CMS_DB_PORT:-3306}
here=$(cd "$(dirname "$0")" && pwd)
grep -q '^\[MySQL\]' /etc/odbcinst.ini || printf '\n[MySQL]\nDriver=libmaodbc.so\nDescription=MariaDB Connector/ODBC\nThreading=0\n' >> /etc/odbcinst.ini
ping() { mariadb-admin --no-defaults --protocol=tcp -h127.0.0.1 -P "$P" -uroot ping >/dev/null 2>&1; }
if ! ping; then
	mkdir -p "$D/run"
	[ -d "$D/data/mysql" ] || mariadb-install-db --no-defaults --user=root --datadir="$D/data" --auth-root-authentication-method=normal --skip-test-db >/dev/null
	(mariadbd --no-defaults --user=root --datadir="$D/data" --socket="$D/run/mysqld.sock" --bind-address=127.0.0.1 --port="$P" --skip-name-resolve >"$D/mariadb.log" 2>&1 &)
	for i in $(seq 50); do ping && break; sleep 0.2; done
fi
mariadb --no-defaults --protocol=tcp -h127.0.0.1 -P "$P" -uroot < "$here/sample.sql"
