#!/usr/bin/env bash
# MariaDB 代替 SQL Server：没有 mariadbd 时安装 Debian 的 mariadb-server，启动它并载入 db/schema.sql
set -e
cd "$(dirname "$0")"
if ! command -v mariadbd >/dev/null 2>&1 && [ ! -x /usr/sbin/mariadbd ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
service mariadb start
mariadb < schema.sql
