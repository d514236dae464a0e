#!/usr/bin/env bash
# Builds both programs and runs every test: the self-test program, then a session piped to the calculator.
set -u
cd "$(dirname "$0")"

out=$(dotnet run --project src/Pocket_Calculator/Calculator -c Debug)
status=$?
echo "$out"
if [ $status -ne 0 ] || grep -q '^FAILED' <<<"$out"; then
    echo "self-test program: FAILED"
    exit 1
fi

session=$(printf '2 3 4 + *\n(1 + 2) * 3\nh\n1 + 2)\n\n' | dotnet run --project src/ProjectEuler/Pocket_Calculator -c Debug)
status=$?
expected=$(printf '>>    14\n>>    9\n>> \n>> Unmatched ) in expression.\n>> ')
if [ $status -ne 0 ] || [ "$(grep '^>>' <<<"$session")" != "$expected" ] ||
   [ "$(grep -c '^This is a command line prompt calculator.$' <<<"$session")" -ne 2 ]; then
    echo "$session"
    echo "calculator session: FAILED"
    exit 1
fi

echo "calculator session: passed"
echo "self-test: $(grep -c '^PASSED' <<<"$out") passed, 0 failed"
