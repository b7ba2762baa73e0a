#!/usr/bin/env bash
# Builds and runs the tests, with the directory stand-in started for them; the tests start the
# authentication server stand-in themselves.
set -e
cd "$(dirname "$0")"
stubs/ad/slapd.sh start
trap 'stubs/ad/slapd.sh stop' EXIT
MONO_IOMAP=all dotnet test DirectorySync.slnx
