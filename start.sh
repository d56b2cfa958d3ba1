#!/usr/bin/env bash
# Starts the API stand-in on 127.0.0.1:5080 unless it is already up, then the stand-in phone.
# Arguments go to the phone: --account NAME (who signs in), --data DIR (its storage), --api URL.
set -eu
cd "$(dirname "$0")"
api=http://127.0.0.1:5080

if ! curl -s -o /dev/null "$api/v1/settings/r1"; then
  dotnet run --project stubs/ApiWebService -- --urls "$api" \
    --AndroidAppInsightsInstrumentationKey 3f2c6a1e-7b4d-4e9a-8c21-5d6e7f8a9b0c \
    --IOSAppInsightsInstrumentationKey 9a8b7c6d-5e4f-4a3b-9c2d-1e0f2a3b4c5d \
    --Responders Sam > "${TMPDIR:-/tmp}/nortevan-api.log" 2>&1 &
  until curl -s -o /dev/null "$api/v1/settings/r1"; do sleep 1; done
fi

dotnet build stubs/Phone -nologo -v q "-clp:ErrorsOnly;NoSummary"
exec dotnet run --no-build --project stubs/Phone -- "$@"
