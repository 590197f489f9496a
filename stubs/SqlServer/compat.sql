-- T-SQL built-ins, operators and system catalogs for the SQL Server stand-in, created in every database it serves.
-- Objects live in schema mssql (on the search path after public), sys and mssql_is (INFORMATION_SCHEMA).
CREATE EXTENSION IF NOT EXISTS citext;
CREATE SCHEMA IF NOT EXISTS mssql;
CREATE SCHEMA IF NOT EXISTS sys;
CREATE SCHEMA IF NOT EXISTS mssql_is;
SET search_path = mssql, public;
SET check_function_bodies = off;
DO $$ DECLARE v record; BEGIN   -- the catalog views are made anew below
  FOR v IN SELECT schemaname, viewname FROM pg_views WHERE schemaname IN ('mssql', 'sys', 'mssql_is') LOOP
    EXECUTE format('DROP VIEW IF EXISTS %I.%I CASCADE', v.schemaname, v.viewname); END LOOP;
END $$;
CREATE TABLE IF NOT EXISTS mssql.procs (name citext PRIMARY KEY, definition text NOT NULL, created timestamp DEFAULT localtimestamp);
CREATE TABLE IF NOT EXISTS mssql.config (name citext PRIMARY KEY, minimum int, maximum int, value int);
INSERT INTO mssql.config VALUES ('show advanced options', 0, 1, 0), ('max server memory (MB)', 128, 2147483647, 2147483647) ON CONFLICT DO NOTHING;

-- dates
CREATE OR REPLACE FUNCTION getdate() RETURNS timestamp LANGUAGE sql STABLE AS $$ SELECT statement_timestamp()::timestamp(3) $$;
CREATE OR REPLACE FUNCTION getutcdate() RETURNS timestamp LANGUAGE sql STABLE AS $$ SELECT (statement_timestamp() AT TIME ZONE 'UTC')::timestamp(3) $$;
CREATE OR REPLACE FUNCTION mssql.unit(u text) RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE lower(u) WHEN 'yy' THEN 'year' WHEN 'yyyy' THEN 'year' WHEN 'qq' THEN 'quarter' WHEN 'q' THEN 'quarter'
    WHEN 'mm' THEN 'month' WHEN 'm' THEN 'month' WHEN 'dy' THEN 'dayofyear' WHEN 'y' THEN 'dayofyear' WHEN 'dd' THEN 'day' WHEN 'd' THEN 'day'
    WHEN 'wk' THEN 'week' WHEN 'ww' THEN 'week' WHEN 'dw' THEN 'weekday' WHEN 'w' THEN 'weekday' WHEN 'hh' THEN 'hour' WHEN 'mi' THEN 'minute'
    WHEN 'n' THEN 'minute' WHEN 'ss' THEN 'second' WHEN 's' THEN 'second' WHEN 'ms' THEN 'millisecond' ELSE lower(u) END $$;
CREATE OR REPLACE FUNCTION dateadd(u text, n double precision, d timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE mssql.unit(u) WHEN 'year' THEN d + make_interval(years => trunc(n)::int) WHEN 'quarter' THEN d + make_interval(months => 3 * trunc(n)::int)
    WHEN 'month' THEN d + make_interval(months => trunc(n)::int) WHEN 'week' THEN d + make_interval(weeks => trunc(n)::int)
    WHEN 'hour' THEN d + make_interval(hours => trunc(n)::int) WHEN 'minute' THEN d + make_interval(mins => trunc(n)::int)
    WHEN 'second' THEN d + make_interval(secs => trunc(n)) WHEN 'millisecond' THEN d + make_interval(secs => trunc(n) / 1000)
    ELSE d + make_interval(days => trunc(n)::int) END $$;
CREATE OR REPLACE FUNCTION datediff(u text, a timestamp, b timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE mssql.unit(u)
    WHEN 'year' THEN extract(year FROM b)::int - extract(year FROM a)::int
    WHEN 'quarter' THEN (extract(year FROM b)::int * 4 + extract(quarter FROM b)::int) - (extract(year FROM a)::int * 4 + extract(quarter FROM a)::int)
    WHEN 'month' THEN (extract(year FROM b)::int * 12 + extract(month FROM b)::int) - (extract(year FROM a)::int * 12 + extract(month FROM a)::int)
    WHEN 'week' THEN ((b::date - extract(dow FROM b)::int) - (a::date - extract(dow FROM a)::int)) / 7
    WHEN 'hour' THEN (extract(epoch FROM date_trunc('hour', b) - date_trunc('hour', a)) / 3600)::int
    WHEN 'minute' THEN (extract(epoch FROM date_trunc('minute', b) - date_trunc('minute', a)) / 60)::int
    WHEN 'second' THEN extract(epoch FROM date_trunc('second', b) - date_trunc('second', a))::int
    WHEN 'millisecond' THEN (extract(epoch FROM b - a) * 1000)::int
    ELSE b::date - a::date END $$;
CREATE OR REPLACE FUNCTION datepart(u text, d timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE mssql.unit(u) WHEN 'weekday' THEN extract(dow FROM d)::int + 1 WHEN 'dayofyear' THEN extract(doy FROM d)::int
    WHEN 'week' THEN (extract(doy FROM d)::int + extract(dow FROM date_trunc('year', d))::int - 1) / 7 + 1
    WHEN 'millisecond' THEN extract(milliseconds FROM d)::int % 1000 ELSE date_part(mssql.unit(u), d)::int END $$;
CREATE OR REPLACE FUNCTION datename(u text, d timestamp) RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE mssql.unit(u) WHEN 'month' THEN trim(to_char(d, 'Month')) WHEN 'weekday' THEN trim(to_char(d, 'Day')) ELSE datepart(u, d)::text END $$;
CREATE OR REPLACE FUNCTION year(d timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT extract(year FROM d)::int $$;
CREATE OR REPLACE FUNCTION month(d timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT extract(month FROM d)::int $$;
CREATE OR REPLACE FUNCTION day(d timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT extract(day FROM d)::int $$;
-- a string where a datetime is wanted is converted to datetime (YEAR('20240304'), date = '3/1/2024')
CREATE OR REPLACE FUNCTION year(d text) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT year(d::timestamp) $$;
CREATE OR REPLACE FUNCTION month(d text) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT month(d::timestamp) $$;
CREATE OR REPLACE FUNCTION day(d text) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT day(d::timestamp) $$;
-- CONVERT(varchar, date, style)
CREATE OR REPLACE FUNCTION convert_style(d timestamp, style int) RETURNS text LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE style
    WHEN 1 THEN to_char(d, 'MM/DD/YY') WHEN 101 THEN to_char(d, 'MM/DD/YYYY') WHEN 2 THEN to_char(d, 'YY.MM.DD') WHEN 102 THEN to_char(d, 'YYYY.MM.DD')
    WHEN 3 THEN to_char(d, 'DD/MM/YY') WHEN 103 THEN to_char(d, 'DD/MM/YYYY') WHEN 4 THEN to_char(d, 'DD.MM.YY') WHEN 104 THEN to_char(d, 'DD.MM.YYYY')
    WHEN 10 THEN to_char(d, 'MM-DD-YY') WHEN 110 THEN to_char(d, 'MM-DD-YYYY') WHEN 11 THEN to_char(d, 'YY/MM/DD') WHEN 111 THEN to_char(d, 'YYYY/MM/DD')
    WHEN 12 THEN to_char(d, 'YYMMDD') WHEN 112 THEN to_char(d, 'YYYYMMDD') WHEN 8 THEN to_char(d, 'HH24:MI:SS') WHEN 108 THEN to_char(d, 'HH24:MI:SS')
    WHEN 14 THEN to_char(d, 'HH24:MI:SS:MS') WHEN 114 THEN to_char(d, 'HH24:MI:SS:MS')
    WHEN 20 THEN to_char(d, 'YYYY-MM-DD HH24:MI:SS') WHEN 120 THEN to_char(d, 'YYYY-MM-DD HH24:MI:SS')
    WHEN 21 THEN to_char(d, 'YYYY-MM-DD HH24:MI:SS.MS') WHEN 121 THEN to_char(d, 'YYYY-MM-DD HH24:MI:SS.MS')
    WHEN 126 THEN to_char(d, 'YYYY-MM-DD"T"HH24:MI:SS.MS')
    WHEN 9 THEN to_char(d, 'Mon ') || lpad(extract(day FROM d)::text, 2) || to_char(d, ' YYYY ') || lpad(to_char(d, 'FMHH12'), 2) || to_char(d, ':MI:SS:MSAM')
    WHEN 109 THEN to_char(d, 'Mon ') || lpad(extract(day FROM d)::text, 2) || to_char(d, ' YYYY ') || lpad(to_char(d, 'FMHH12'), 2) || to_char(d, ':MI:SS:MSAM')
    WHEN 7 THEN to_char(d, 'Mon DD, YY') WHEN 107 THEN to_char(d, 'Mon DD, YYYY') WHEN 6 THEN to_char(d, 'DD Mon YY') WHEN 106 THEN to_char(d, 'DD Mon YYYY')
    WHEN 13 THEN to_char(d, 'DD Mon YYYY HH24:MI:SS:MS') WHEN 113 THEN to_char(d, 'DD Mon YYYY HH24:MI:SS:MS')
    ELSE to_char(d, 'Mon ') || lpad(extract(day FROM d)::text, 2) || to_char(d, ' YYYY ') || lpad(to_char(d, 'FMHH12'), 2) || to_char(d, ':MIAM') END $$;
CREATE OR REPLACE FUNCTION convert_style(v anycompatible, style int) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT v::text $$;

-- strings
CREATE OR REPLACE FUNCTION len(s text) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT length(rtrim(s, ' ')) $$;
CREATE OR REPLACE FUNCTION charindex(f text, s text, start int DEFAULT 1) RETURNS int LANGUAGE sql IMMUTABLE AS $$
  SELECT CASE WHEN strpos(lower(substr(s, greatest(start, 1))), lower(f)) = 0 THEN 0
    ELSE strpos(lower(substr(s, greatest(start, 1))), lower(f)) + greatest(start, 1) - 1 END $$;
CREATE OR REPLACE FUNCTION patindex(p text, s text) RETURNS int LANGUAGE sql IMMUTABLE AS $$
  SELECT coalesce(regexp_instr(s, (CASE WHEN left(p, 1) = '%' THEN '' ELSE '^' END)
    || replace(replace(replace(replace(trim(both '%' FROM p), '.', '\.'), '%', '.*'), '_', '.'), '[^', '[^')
    || (CASE WHEN right(p, 1) = '%' THEN '' ELSE '$' END), 1, 1, 0, 'i'), 0) $$;
CREATE OR REPLACE FUNCTION str(x double precision, l int DEFAULT 10, decimals int DEFAULT 0) RETURNS text LANGUAGE plpgsql IMMUTABLE AS $$
DECLARE d int := least(greatest(decimals, 0), 16); s text;
BEGIN
  IF x IS NULL THEN RETURN NULL; END IF;
  LOOP
    s := round(x::numeric, d)::text;
    EXIT WHEN length(s) <= l OR d = 0;
    d := d - 1;
  END LOOP;
  IF length(s) > l THEN RETURN repeat('*', l); END IF;
  RETURN lpad(s, l);
END $$;
CREATE OR REPLACE FUNCTION space(n int) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT repeat(' ', n) $$;
CREATE OR REPLACE FUNCTION quotename(s text) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT '[' || replace(s, ']', ']]') || ']' $$;
CREATE OR REPLACE FUNCTION isnumeric(s text) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT CASE WHEN s ~ '^\s*[-+]?([0-9]+\.?[0-9]*|\.[0-9]+)([eE][-+]?[0-9]+)?\s*$' THEN 1 ELSE 0 END $$;
CREATE OR REPLACE FUNCTION round(x double precision, n int) RETURNS double precision LANGUAGE sql IMMUTABLE AS $$ SELECT round(x::numeric, n)::double precision $$;
CREATE OR REPLACE FUNCTION mssql.sum_type(v bigint) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT v::int $$;
CREATE OR REPLACE FUNCTION mssql.sum_type(v anyelement) RETURNS anyelement LANGUAGE sql IMMUTABLE AS $$ SELECT v $$;
CREATE OR REPLACE FUNCTION mssql.as_type(t anyelement, n int) RETURNS anyelement LANGUAGE plpgsql IMMUTABLE AS $$
BEGIN
  IF pg_typeof(t) IN ('timestamp'::regtype, 'date'::regtype) THEN RETURN timestamp '1900-01-01' + make_interval(days => n); END IF;
  RETURN n;
END $$;
CREATE OR REPLACE FUNCTION mssql.as_type(t anyelement, s text) RETURNS anyelement LANGUAGE plpgsql IMMUTABLE AS $$
BEGIN
  IF s = '' AND pg_typeof(t) IN ('double precision'::regtype, 'numeric'::regtype, 'integer'::regtype, 'bigint'::regtype, 'smallint'::regtype, 'real'::regtype) THEN RETURN 0; END IF;
  IF s = '' AND pg_typeof(t) IN ('timestamp'::regtype, 'date'::regtype) THEN RETURN timestamp '1900-01-01'; END IF;
  RETURN s;
END $$;
-- ISNULL(date, string): T-SQL converts the later arguments to the first one's type (mssql.as_first(first, later))
CREATE OR REPLACE FUNCTION mssql.as_first(t anycompatible, v anycompatible) RETURNS anycompatible LANGUAGE sql IMMUTABLE AS $$ SELECT v $$;
CREATE OR REPLACE FUNCTION mssql.as_first(t timestamp, v text) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$ SELECT v::timestamp $$;
CREATE OR REPLACE FUNCTION mssql.textplus(a text, b text) RETURNS text LANGUAGE sql IMMUTABLE AS $$ SELECT a || b $$;
CREATE OR REPLACE FUNCTION mssql.tsplusint(a timestamp, b int) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$ SELECT a + make_interval(days => b) $$;
CREATE OR REPLACE FUNCTION mssql.tsminusint(a timestamp, b int) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$ SELECT a - make_interval(days => b) $$;
CREATE OR REPLACE FUNCTION mssql.booleqint(a boolean, b int) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT a = (b <> 0) $$;
CREATE OR REPLACE FUNCTION mssql.boolneint(a boolean, b int) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT a <> (b <> 0) $$;
CREATE OR REPLACE FUNCTION mssql.inteqbool(a int, b boolean) RETURNS boolean LANGUAGE sql IMMUTABLE AS $$ SELECT (a <> 0) = b $$;
CREATE OR REPLACE FUNCTION mssql.tstoint(a timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $$ SELECT round(extract(epoch FROM a - timestamp '1900-01-01') / 86400)::int $$;
CREATE OR REPLACE FUNCTION mssql.inttots(n int) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $$ SELECT timestamp '1900-01-01' + make_interval(days => n) $$;
DO $$ DECLARE src text; dst text; BEGIN
  -- 'a' + 'b' on strings, datetime +/- days, bit = 1
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '+' AND oprleft = 'text'::regtype AND oprright = 'text'::regtype) THEN
    CREATE OPERATOR mssql.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = mssql.textplus); END IF;
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '+' AND oprleft = 'timestamp'::regtype AND oprright = 'int4'::regtype) THEN
    CREATE OPERATOR mssql.+ (LEFTARG = timestamp, RIGHTARG = int, FUNCTION = mssql.tsplusint); END IF;
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '-' AND oprleft = 'timestamp'::regtype AND oprright = 'int4'::regtype) THEN
    CREATE OPERATOR mssql.- (LEFTARG = timestamp, RIGHTARG = int, FUNCTION = mssql.tsminusint); END IF;
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '=' AND oprleft = 'bool'::regtype AND oprright = 'int4'::regtype) THEN
    CREATE OPERATOR mssql.= (LEFTARG = boolean, RIGHTARG = int, FUNCTION = mssql.booleqint, NEGATOR = OPERATOR(mssql.<>));
    CREATE OPERATOR mssql.<> (LEFTARG = boolean, RIGHTARG = int, FUNCTION = mssql.boolneint, NEGATOR = OPERATOR(mssql.=));
    CREATE OPERATOR mssql.= (LEFTARG = int, RIGHTARG = boolean, FUNCTION = mssql.inteqbool); END IF;
  FOR src, dst IN SELECT * FROM (VALUES ('=', 'eq'), ('<>', 'ne'), ('<', 'lt'), ('>', 'gt'), ('<=', 'le'), ('>=', 'ge')) v LOOP
    EXECUTE format('CREATE OR REPLACE FUNCTION mssql.ts%stext(a timestamp, b text) RETURNS boolean LANGUAGE sql IMMUTABLE AS $f$ SELECT a %s b::timestamp $f$', dst, src);
    EXECUTE format('CREATE OR REPLACE FUNCTION mssql.text%sts(a text, b timestamp) RETURNS boolean LANGUAGE sql IMMUTABLE AS $f$ SELECT a::timestamp %s b $f$', dst, src);
    IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = src AND oprleft = 'timestamp'::regtype AND oprright = 'text'::regtype) THEN
      EXECUTE format('CREATE OPERATOR mssql.%s (LEFTARG = timestamp, RIGHTARG = text, FUNCTION = mssql.ts%stext)', src, dst);
      EXECUTE format('CREATE OPERATOR mssql.%s (LEFTARG = text, RIGHTARG = timestamp, FUNCTION = mssql.text%sts)', src, dst); END IF;
  END LOOP;
  -- CAST(datetime AS int) is the nearest day number from 1900-01-01, CAST(int AS datetime) that day
  IF NOT EXISTS (SELECT 1 FROM pg_cast WHERE castsource = 'timestamp'::regtype AND casttarget = 'int4'::regtype) THEN
    CREATE CAST (timestamp AS int) WITH FUNCTION mssql.tstoint(timestamp); CREATE CAST (int AS timestamp) WITH FUNCTION mssql.inttots(int); END IF;
  -- T-SQL converts on assignment: 0/1 into bit, strings into numbers and dates
  UPDATE pg_cast SET castcontext = 'a' WHERE castsource = 'int4'::regtype AND casttarget = 'bool'::regtype;
  FOR src, dst IN SELECT * FROM (VALUES ('text', 'int4'), ('text', 'int8'), ('text', 'float8'), ('text', 'numeric'), ('text', 'timestamp'),
      ('text', 'bytea'), ('text', 'bool'), ('citext', 'int4'), ('citext', 'int8'), ('citext', 'float8'), ('citext', 'numeric'), ('citext', 'timestamp'), ('citext', 'bool')) v LOOP
    IF NOT EXISTS (SELECT 1 FROM pg_cast WHERE castsource = src::regtype AND casttarget = dst::regtype) THEN
      EXECUTE format('CREATE CAST (%s AS %s) WITH INOUT AS ASSIGNMENT', src, dst); END IF;
  END LOOP;
END $$;

-- system functions
CREATE OR REPLACE FUNCTION db_name() RETURNS text LANGUAGE sql STABLE AS $$
  SELECT coalesce(split_part(substr(shobj_description(oid, 'pg_database'), 7), '|', 1), datname) FROM pg_database WHERE datname = current_database() $$;
CREATE OR REPLACE FUNCTION object_id(n text) RETURNS int LANGUAGE sql STABLE AS $$
  SELECT id FROM mssql.sysobjects WHERE name = regexp_replace(n, '^.*\.|\[|\]', '', 'g')::citext LIMIT 1 $$;
CREATE OR REPLACE FUNCTION objectproperty(i int, p text) RETURNS int LANGUAGE sql STABLE AS $$
  SELECT CASE lower(p) WHEN 'isusertable' THEN (SELECT count(*)::int FROM mssql.sysobjects WHERE id = i AND type = 'U')
    WHEN 'isprocedure' THEN (SELECT count(*)::int FROM mssql.sysobjects WHERE id = i AND type = 'P')
    WHEN 'istrigger' THEN (SELECT count(*)::int FROM mssql.sysobjects WHERE id = i AND type = 'TR') END $$;
CREATE OR REPLACE FUNCTION object_name(i int) RETURNS text LANGUAGE sql STABLE AS $$ SELECT name::text FROM mssql.sysobjects WHERE id = i LIMIT 1 $$;

-- catalogs: the declared (T-SQL) names are kept as comments on tables and columns
CREATE OR REPLACE VIEW mssql.sysdatabases AS
  SELECT split_part(substr(c, 7), '|', 1)::citext AS name, nullif(split_part(substr(c, 7), '|', 2), '')::citext AS filename,
         d.oid::int AS dbid, 1 AS sid, 0 AS mode, 0 AS status, localtimestamp::timestamp(3) AS crdate, 80 AS cmptlevel
  FROM pg_database d, LATERAL shobj_description(d.oid, 'pg_database') c WHERE c LIKE 'mssql:%';
CREATE OR REPLACE VIEW sys.databases AS SELECT name, dbid AS database_id, crdate AS create_date, 'ONLINE'::citext AS state_desc FROM mssql.sysdatabases;
CREATE OR REPLACE VIEW mssql.sysobjects AS
  SELECT coalesce(obj_description(c.oid, 'pg_class'), c.relname)::citext AS name, c.oid::int AS id,
         (CASE c.relkind WHEN 'v' THEN 'V' ELSE 'U' END)::citext AS xtype, (CASE c.relkind WHEN 'v' THEN 'V' ELSE 'U' END)::citext AS type,
         1 AS uid, 0 AS parent_obj, localtimestamp::timestamp(3) AS crdate
    FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace WHERE n.nspname = 'public' AND c.relkind IN ('r', 'v', 'p')
  UNION ALL
  SELECT DISTINCT ON (t.tgrelid, regexp_replace(t.tgname, '__(ins|upd|del)$', ''))
         coalesce(obj_description(t.oid, 'pg_trigger'), regexp_replace(t.tgname, '__(ins|upd|del)$', ''))::citext, t.oid::int, 'TR', 'TR', 1, t.tgrelid::int, localtimestamp::timestamp(3)
    FROM pg_trigger t WHERE NOT t.tgisinternal AND t.tgname LIKE '%\_\_%'
  UNION ALL
  SELECT p.name, (hashtext(lower(p.name)) & 2147483647)::int, 'P', 'P', 1, 0, p.created FROM mssql.procs p
  UNION ALL
  SELECT k.conname::citext, k.oid::int, (CASE k.contype WHEN 'p' THEN 'PK' WHEN 'f' THEN 'F' WHEN 'u' THEN 'UQ' ELSE 'C' END)::citext,
         (CASE k.contype WHEN 'p' THEN 'K' WHEN 'f' THEN 'F' WHEN 'u' THEN 'K' ELSE 'C' END)::citext, 1, k.conrelid::int, localtimestamp::timestamp(3)
    FROM pg_constraint k JOIN pg_namespace n ON n.oid = k.connamespace WHERE n.nspname = 'public';
CREATE OR REPLACE VIEW sys.objects AS SELECT name, id AS object_id, type, parent_obj AS parent_object_id, crdate AS create_date FROM mssql.sysobjects;
CREATE OR REPLACE VIEW sys.tables AS SELECT name, object_id, type, create_date FROM sys.objects WHERE type = 'U';
CREATE OR REPLACE VIEW sys.procedures AS SELECT name, object_id, create_date FROM sys.objects WHERE type = 'P';
CREATE OR REPLACE VIEW mssql.syscolumns AS
  SELECT coalesce(col_description(a.attrelid, a.attnum), a.attname)::citext AS name, a.attrelid::int AS id, a.attnum::int AS colid,
         format_type(a.atttypid, a.atttypmod)::citext AS typename, (CASE WHEN a.atttypmod > 4 THEN a.atttypmod - 4 ELSE a.attlen END)::int AS length,
         (CASE WHEN a.attnotnull THEN 0 ELSE 1 END)::int AS isnullable
  FROM pg_attribute a JOIN pg_class c ON c.oid = a.attrelid JOIN pg_namespace n ON n.oid = c.relnamespace
  WHERE n.nspname = 'public' AND a.attnum > 0 AND NOT a.attisdropped;
CREATE OR REPLACE VIEW sys.columns AS SELECT id AS object_id, name, colid AS column_id, length AS max_length, isnullable::boolean AS is_nullable FROM mssql.syscolumns;
CREATE OR REPLACE VIEW sys.indexes AS
  SELECT i.indrelid::int AS object_id, c.relname::citext AS name, row_number() OVER (PARTITION BY i.indrelid)::int AS index_id,
         (CASE WHEN i.indisprimary THEN 1 ELSE 2 END) AS type, i.indisprimary AS is_primary_key, i.indisunique AS is_unique
  FROM pg_index i JOIN pg_class c ON c.oid = i.indexrelid JOIN pg_class t ON t.oid = i.indrelid JOIN pg_namespace n ON n.oid = t.relnamespace
  WHERE n.nspname = 'public';
CREATE OR REPLACE VIEW mssql.sysindexes AS SELECT object_id AS id, name, index_id AS indid FROM sys.indexes;
CREATE OR REPLACE VIEW mssql_is.tables AS
  SELECT current_database()::citext AS table_catalog, 'dbo'::citext AS table_schema, name AS table_name,
         (CASE type WHEN 'V' THEN 'VIEW' ELSE 'BASE TABLE' END)::citext AS table_type FROM mssql.sysobjects WHERE type IN ('U', 'V');
CREATE OR REPLACE VIEW mssql_is.columns AS
  SELECT current_database()::citext AS table_catalog, 'dbo'::citext AS table_schema, o.name AS table_name, c.name AS column_name,
         c.colid AS ordinal_position, c.typename AS data_type, (CASE c.isnullable WHEN 1 THEN 'YES' ELSE 'NO' END)::citext AS is_nullable
  FROM mssql.syscolumns c JOIN mssql.sysobjects o ON o.id = c.id AND o.type = 'U';
CREATE OR REPLACE VIEW mssql_is.routines AS
  SELECT current_database()::citext AS routine_catalog, 'dbo'::citext AS routine_schema, name AS routine_name, 'PROCEDURE'::citext AS routine_type FROM mssql.procs;
CREATE OR REPLACE VIEW mssql_is.table_constraints AS
  SELECT 'dbo'::citext AS constraint_schema, o.name AS constraint_name, t.name AS table_name,
         (CASE o.xtype WHEN 'PK' THEN 'PRIMARY KEY' WHEN 'F' THEN 'FOREIGN KEY' WHEN 'UQ' THEN 'UNIQUE' ELSE 'CHECK' END)::citext AS constraint_type
  FROM mssql.sysobjects o JOIN mssql.sysobjects t ON t.id = o.parent_obj AND t.type = 'U' WHERE o.xtype IN ('PK', 'F', 'UQ', 'C');
