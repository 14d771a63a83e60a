#!/bin/sh
# Starts MariaDB when it isn't running, creates the database blog afresh with its user blog
# (password blog), and loads db/blog.sql into it.
set -e
cd "$(dirname "$0")"
mariadb-admin ping >/dev/null 2>&1 || service mariadb start
mariadb <<SQL
DROP DATABASE IF EXISTS blog;
CREATE DATABASE blog CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'blog'@'localhost' IDENTIFIED BY 'blog';
GRANT ALL ON blog.* TO 'blog'@'localhost';
SQL
mariadb blog < blog.sql
