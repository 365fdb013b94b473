#!/usr/bin/env bash
# bash run.sh test            installs what is missing, starts MariaDB, loads both databases, builds, runs the tests
# bash run.sh start [ARGS]    the same up to the build, then starts the program with ARGS
set -euo pipefail
cd "$(dirname "$0")"
paket="mono-devel libgdiplus xvfb xauth mariadb-server"
if ! dpkg -s $paket >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $paket >/dev/null
fi
mariadb-admin ping >/dev/null 2>&1 || service mariadb start
mariadb -e "CREATE DATABASE IF NOT EXISTS apotek; CREATE DATABASE IF NOT EXISTS apotek2;
  CREATE USER IF NOT EXISTS 'apotek'@'localhost' IDENTIFIED BY 'apotek';
  GRANT ALL ON apotek.* TO 'apotek'@'localhost'; GRANT ALL ON apotek2.* TO 'apotek'@'localhost';"
for db in apotek apotek2; do mariadb "$db" < db/apotek.sql; done
dotnet build tests/SoftwareApotek.Tests -c Release -v q -nologo
export MONO_IOMAP=all
case "${1:-}" in
  test) xvfb-run -a mono tests/SoftwareApotek.Tests/bin/Release/net48/SoftwareApotek.Tests.exe ;;
  start) shift; exec mono src/bin/Release/net48/SoftwareApotek.exe "$@" ;;
  *) echo "usage: bash run.sh test | start [ARGS]" >&2; exit 2 ;;
esac
