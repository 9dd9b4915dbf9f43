#!/usr/bin/env bash
# The README's test command: the site with its database and build (scripts/start.sh), then the tests.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/start.sh
source settings.env
SITE_PORT=$SITE_PORT dotnet test tests/Managers.Tests
