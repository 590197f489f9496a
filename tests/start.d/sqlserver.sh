# The SQL Server stand-in on 127.0.0.1,1433 (PostgreSQL behind it), for the tests that reach the database.
bash stubs/SqlServer/start.sh
