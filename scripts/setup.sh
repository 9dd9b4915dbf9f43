#!/usr/bin/env bash
# Installs the Debian packages, starts MariaDB with old_mode NO_NULL_COLLATION_IDS, creates the database
# and its user from settings.env, loads db/schema.sql and writes src/Web/connectionStrings.config from the same settings.
set -euo pipefail
cd "$(dirname "$0")/.."
source settings.env

packages="mono-devel mariadb-server mono-fastcgi-server4 nginx-light"
if ! dpkg -s $packages >/dev/null 2>&1; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y $packages
fi

if ! mariadb-admin ping >/dev/null 2>&1; then
    service mariadb start
fi
mariadb -e "SET GLOBAL old_mode='NO_NULL_COLLATION_IDS'"
mariadb <<SQL
CREATE DATABASE IF NOT EXISTS \`$DB_NAME\` CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS '$DB_USER'@'%' IDENTIFIED BY '$DB_PASSWORD';
GRANT ALL PRIVILEGES ON \`$DB_NAME\`.* TO '$DB_USER'@'%';
SQL
mariadb "$DB_NAME" < db/schema.sql

cat > src/Web/connectionStrings.config <<XML
<connectionStrings>
  <add name="DatabaseEntities" providerName="System.Data.EntityClient" connectionString="metadata=res://*/Model.csdl|res://*/Model.ssdl|res://*/Model.msl;provider=MySql.Data.MySqlClient;provider connection string=&quot;server=$DB_HOST;port=$DB_PORT;database=$DB_NAME;user id=$DB_USER;password=$DB_PASSWORD;charset=utf8mb4&quot;" />
</connectionStrings>
XML
