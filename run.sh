#!/usr/bin/env bash
# Starts the WPT site on this machine (as root, Debian): MariaDB on 127.0.0.1:3306,
# fastcgi-mono-server4 on 127.0.0.1:9000 and nginx on 127.0.0.1:8080.
#   ./run.sh         install what is missing, start the database, build, start the site
#   ./run.sh stop    stop what an earlier ./run.sh started
# SKIP_BUILD=1 skips `dotnet build`. Everything the servers write goes to .run/ (ignored by git).
set -e
cd "$(dirname "$0")"
REPO=$(pwd)
RUN=$REPO/.run
SITE=$REPO/Site
DATA=$RUN/mariadb
SOCK=$DATA/mysqld.sock
CONFIG=Debug
URL=http://127.0.0.1:8080/wpt_nodemonitor.aspx
unset MONO_IOMAP

# A process is alive until all its threads are gone (a zombie leader may still have running threads).
alive() {
  local state; state=$(sed 's/.*) //' "/proc/$1/stat" 2>/dev/null | cut -c1)
  [ -n "$state" ] && { [ "$state" != Z ] || [ "$(ls "/proc/$1/task" 2>/dev/null | wc -l)" -gt 1 ]; }
}

# Stops the process whose id is in .run/NAME.pid (and its process group, which setsid gave it),
# if that process is still the one we started (its command line or name names NAME).
stop_one() {
  local name=$1 pidfile=$RUN/$1.pid pid i
  [ -f "$pidfile" ] || return 0
  pid=$(cat "$pidfile")
  if [ -n "$pid" ] && alive "$pid" && cat "/proc/$pid/cmdline" "/proc/$pid/comm" 2>/dev/null | tr '\0' ' ' | grep -q "$name"; then
    echo "stopping $name (pid $pid)"
    kill -TERM -- "-$pid" 2>/dev/null || kill -TERM "$pid" 2>/dev/null || true
    for i in $(seq 1 60); do alive "$pid" || break; sleep 0.5; done
    if alive "$pid"; then kill -KILL -- "-$pid" 2>/dev/null || kill -KILL "$pid" 2>/dev/null || true; fi
  fi
  rm -f "$pidfile"
}

if [ "${1:-}" = stop ]; then
  stop_one nginx
  stop_one fastcgi-mono-server4
  if [ -S "$SOCK" ] && [ -f "$RUN/mariadbd.pid" ]; then
    mariadb-admin --socket="$SOCK" -uroot shutdown 2>/dev/null || true
  fi
  stop_one mariadbd
  exit 0
elif [ -n "${1:-}" ]; then
  echo "usage: $0 [stop]" >&2; exit 2
fi

# --- Debian packages -----------------------------------------------------------------------
missing=()
for p in mono-devel mono-fastcgi-server4 nginx-light mariadb-server mariadb-client; do
  dpkg -s "$p" 2>/dev/null | grep -q '^Status: install ok installed' || missing+=("$p")
done
if [ ${#missing[@]} -gt 0 ]; then
  echo "installing ${missing[*]}"
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -q
  apt-get install -y -q "${missing[@]}"
  # Where services may start, Debian has just started its own MariaDB on port 3306, which ours needs.
  if [ -S /run/mysqld/mysqld.sock ]; then service mariadb stop || true; fi
fi

mkdir -p "$RUN" "$DATA"

# --- MariaDB --------------------------------------------------------------------------------
db_up() { mariadb-admin --socket="$SOCK" -uroot ping >/dev/null 2>&1; }
if ! db_up; then
  if [ -z "$(ls -A "$DATA")" ]; then
    echo "creating the MariaDB data folder $DATA"
    mariadb-install-db --user=root --datadir="$DATA" --skip-test-db > "$RUN/mariadb-install.log" 2>&1 \
      || { cat "$RUN/mariadb-install.log" >&2; exit 1; }
  fi
  echo "starting MariaDB on 127.0.0.1:3306"
  setsid mariadbd --user=root --datadir="$DATA" --socket="$SOCK" --pid-file="$DATA/mariadbd.pid" \
    --bind-address=127.0.0.1 --port=3306 >> "$RUN/mariadb.log" 2>&1 < /dev/null &
  echo $! > "$RUN/mariadbd.pid"
  for i in $(seq 1 60); do db_up && break; sleep 1; done
  db_up || { tail -n 30 "$RUN/mariadb.log" >&2; echo "MariaDB did not start" >&2; exit 1; }
fi

mariadb --socket="$SOCK" -uroot <<'SQL'
CREATE DATABASE IF NOT EXISTS WPT CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'WPTUser'@'localhost' IDENTIFIED BY 'PASSWORD_PLACEHOLDER';
CREATE USER IF NOT EXISTS 'WPTUser'@'127.0.0.1' IDENTIFIED BY 'PASSWORD_PLACEHOLDER';
CREATE USER IF NOT EXISTS 'WPTUser'@'%' IDENTIFIED BY 'PASSWORD_PLACEHOLDER';
GRANT ALL ON WPT.* TO 'WPTUser'@'localhost', 'WPTUser'@'127.0.0.1', 'WPTUser'@'%';
GRANT PROCESS, RELOAD ON *.* TO 'WPTUser'@'localhost', 'WPTUser'@'127.0.0.1', 'WPTUser'@'%';
FLUSH PRIVILEGES;
SQL
mariadb --socket="$SOCK" -uroot --default-character-set=utf8mb4 WPT < Database/WPT.sql
echo "database WPT ready (user WPTUser)"

# --- build ----------------------------------------------------------------------------------
if [ "${SKIP_BUILD:-0}" != 1 ]; then
  dotnet build WPT.csproj -c "$CONFIG" -nologo -v q -clp:NoSummary
fi

# --- fastcgi-mono-server4 and nginx ---------------------------------------------------------
stop_one nginx
stop_one fastcgi-mono-server4
for port in 9000 8080; do
  for i in $(seq 1 20); do ss -ltnH "sport = :$port" | grep -q . || break; sleep 0.5; done
  if ss -ltnH "sport = :$port" | grep -q .; then
    echo "port $port is in use by a process this script did not start:" >&2
    ss -ltnpH "sport = :$port" >&2; exit 1
  fi
done
[ -d "$SITE" ] || { echo "no $SITE folder" >&2; exit 1; }

echo "starting fastcgi-mono-server4 on 127.0.0.1:9000 (log .run/fastcgi.log)"
(cd "$SITE" && PATH="$REPO/stubs/bin:$PATH" exec setsid fastcgi-mono-server4 \
  /applications=/:"$SITE"/ /socket=tcp:127.0.0.1:9000 /printlog /loglevels=Standard \
  > "$RUN/fastcgi.log" 2>&1 < /dev/null) &
echo $! > "$RUN/fastcgi-mono-server4.pid"

mkdir -p "$RUN/nginx"
cat > "$RUN/nginx.conf" <<EOF
# Written by run.sh; started as: nginx -c $RUN/nginx.conf
daemon off;
worker_processes 1;
user root;
pid $RUN/nginx/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
  include /etc/nginx/mime.types;
  access_log $RUN/nginx-access.log;
  client_body_temp_path $RUN/nginx/client_body;
  fastcgi_temp_path $RUN/nginx/fastcgi;
  proxy_temp_path $RUN/nginx/proxy;
  uwsgi_temp_path $RUN/nginx/uwsgi;
  scgi_temp_path $RUN/nginx/scgi;
  client_max_body_size 20m;
  charset utf-8;
  server {
    listen 127.0.0.1:8080;
    location / {
      root $SITE;
      index wpt_nodemonitor.aspx;
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:9000;
      fastcgi_read_timeout 300s;
    }
  }
}
EOF
echo "starting nginx on 127.0.0.1:8080 (config .run/nginx.conf)"
setsid nginx -p "$RUN/nginx" -e "$RUN/nginx-error.log" -c "$RUN/nginx.conf" \
  >> "$RUN/nginx-error.log" 2>&1 < /dev/null &
echo $! > "$RUN/nginx.pid"

# --- wait until the site answers ------------------------------------------------------------
up=
for i in $(seq 1 120); do
  if ss -ltnH "sport = :9000" | grep -q .; then
    code=$(curl -s -o /dev/null -w '%{http_code}' --max-time 5 http://127.0.0.1:8080/ || true)
    if [ -n "$code" ] && [ "$code" != 000 ]; then up=1; break; fi
  fi
  alive "$(cat "$RUN/fastcgi-mono-server4.pid")" || break
  alive "$(cat "$RUN/nginx.pid")" || break
  sleep 1
done
if [ -z "$up" ]; then
  echo "the site did not answer; logs:" >&2
  tail -n 20 "$RUN/fastcgi.log" "$RUN/nginx-error.log" >&2
  exit 1
fi
echo "site is up: $URL"
