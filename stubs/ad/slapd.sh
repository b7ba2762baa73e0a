#!/usr/bin/env bash
# Stand-in for Active Directory: OpenLDAP's slapd on ldap://localhost:3890/ with suffix
# dc=example,dc=com, loaded from users.ldif into a fresh database.
# Usage: stubs/ad/slapd.sh start | stop
set -e
here=$(cd "$(dirname "$0")" && pwd)
dir=${TMPDIR:-/tmp}/ad-stand-in
[ -f "$dir/slapd.pid" ] && kill "$(cat "$dir/slapd.pid")" 2>/dev/null && sleep 1
[ "$1" = stop ] && exit 0
rm -rf "$dir" && mkdir -p "$dir/db"
sed -e "s|@DIR@|$dir|" -e "s|@HERE@|$here|" "$here/slapd.conf" > "$dir/slapd.conf"
slapadd -q -f "$dir/slapd.conf" -l "$here/users.ldif"
slapd -f "$dir/slapd.conf" -h ldap://localhost:3890/
