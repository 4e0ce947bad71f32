#!/usr/bin/env bash
# Builds the tests, then runs each test class in a process of its own: the game keeps its singletons in statics, as
# in Unity, so every class starts from a fresh start of the game. Ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
project=tests/Telrorex.Tests/Telrorex.Tests.csproj
dotnet build "$project" -nologo -v q -clp:NoSummary || exit 1
passed=0; failed=0
for file in tests/Telrorex.Tests/*Tests.cs; do
	class=$(basename "$file" .cs)
	out=$(dotnet test "$project" --no-build --filter "FullyQualifiedName~Telrorex.Tests.$class." 2>&1)
	summary=$(printf '%s\n' "$out" | grep -E "^(Passed|Failed)!" | tail -1)
	p=$(printf '%s' "$summary" | sed -nE 's/.*Passed: *([0-9]+).*/\1/p'); f=$(printf '%s' "$summary" | sed -nE 's/.*Failed: *([0-9]+),.*/\1/p')
	if [ -z "$summary" ]; then f=1; p=0; fi
	[ "${f:-0}" -eq 0 ] || printf '%s\n' "$out" | awk 'NF && (!/^[[:space:]]+at / || /Telrorex\.Tests\./)' | tail -40
	echo "$class: ${p:-0} passed, ${f:-0} failed"
	passed=$((passed + ${p:-0})); failed=$((failed + ${f:-0}))
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
