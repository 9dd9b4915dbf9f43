#!/usr/bin/env bash
# The README's test command: packages, MariaDB and its schema, the build, then the tests.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/setup.sh
dotnet test tests/Managers.Tests
