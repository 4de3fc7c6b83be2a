# Builds and starts the stand-ins (sourced by start.sh and test.sh): the SQL Server stand-in on
# 127.0.0.1:14330 and the WMS stand-in on 127.0.0.1:18081, their files under $run.
# Sets standin_pids; the caller stops them by pid.
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q
dotnet build stubs/WMS/WMS.csproj -nologo -v q
mkdir -p "$run"
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll --port 14330 --db "$run/paintingpc.db" \
    db/schema.sql stubs/SqlServer/othersystems.sql > "$run/sqlserver.log" 2>&1 &
standin_pids="$!"
dotnet stubs/WMS/bin/Debug/net10.0/WMS.dll --port 18081 --file "$run/wms-received.txt" > "$run/wms.log" 2>&1 &
standin_pids="$standin_pids $!"
for port in 14330 18081; do
    for _ in $(seq 1 100); do (echo > /dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
done
