-- Part of the stand-in for SQL Server: PostgreSQL objects that give T-SQL semantics.
-- Schema tsql: functions and operators the translator relies on (searched before pg_catalog,
-- so string comparison is case- and trailing-space-insensitive as under SQL Server's default collation).
-- Schema tsql_sys: logins, original-case names, declared types and the catalogue views
-- (sysobjects, sys.columns, sys.tables, INFORMATION_SCHEMA) with a db column per database (= schema).
drop schema if exists tsql cascade;
drop schema if exists tsql_sys cascade;
create schema tsql;
create schema tsql_sys;

create table tsql_sys.logins (name text primary key, password text not null, default_db text not null default 'master');
create table tsql_sys.names (lname text primary key, name text not null);
create table tsql_sys.coltypes (db text, tbl text, col text, type text, len int, prec int, scale int, primary key (db, tbl, col));

-- string comparison (text and char): case-insensitive, trailing spaces ignored
do $$
declare t text; o record;
begin
  foreach t in array array['text', 'bpchar'] loop
    execute format('create function tsql.ci_cmp(a %s, b %s) returns int language sql immutable strict as $f$ select case when pg_catalog.lower(pg_catalog.rtrim(a::text)) operator(pg_catalog.=) pg_catalog.lower(pg_catalog.rtrim(b::text)) then 0 when pg_catalog.lower(pg_catalog.rtrim(a::text)) operator(pg_catalog.<) pg_catalog.lower(pg_catalog.rtrim(b::text)) then -1 else 1 end $f$', t, t);
    execute format('create function tsql.ci_eq(a %s, b %s) returns bool language sql immutable strict as $f$ select pg_catalog.lower(pg_catalog.rtrim(a::text)) operator(pg_catalog.=) pg_catalog.lower(pg_catalog.rtrim(b::text)) $f$', t, t);
    execute format('create function tsql.ci_ne(a %s, b %s) returns bool language sql immutable strict as $f$ select not tsql.ci_eq(a, b) $f$', t, t);
    execute format('create function tsql.ci_lt(a %s, b %s) returns bool language sql immutable strict as $f$ select tsql.ci_cmp(a, b) operator(pg_catalog.<) 0 $f$', t, t);
    execute format('create function tsql.ci_le(a %s, b %s) returns bool language sql immutable strict as $f$ select tsql.ci_cmp(a, b) operator(pg_catalog.<=) 0 $f$', t, t);
    execute format('create function tsql.ci_gt(a %s, b %s) returns bool language sql immutable strict as $f$ select tsql.ci_cmp(a, b) operator(pg_catalog.>) 0 $f$', t, t);
    execute format('create function tsql.ci_ge(a %s, b %s) returns bool language sql immutable strict as $f$ select tsql.ci_cmp(a, b) operator(pg_catalog.>=) 0 $f$', t, t);
    execute format('create function tsql.ci_like(a %s, b text) returns bool language sql immutable strict as $f$ select pg_catalog.lower(a::text) operator(pg_catalog.~~) pg_catalog.lower(b) $f$', t);
    execute format('create function tsql.ci_notlike(a %s, b text) returns bool language sql immutable strict as $f$ select not tsql.ci_like(a, b) $f$', t);
    for o in select * from (values ('=', 'ci_eq', '<>'), ('<>', 'ci_ne', '='), ('<', 'ci_lt', '>='), ('<=', 'ci_le', '>'), ('>', 'ci_gt', '<='), ('>=', 'ci_ge', '<')) v(op, fn, neg) loop
      execute format('create operator tsql.%s (leftarg = %s, rightarg = %s, function = tsql.%s, negator = operator(tsql.%s))', o.op, t, t, o.fn, o.neg);
    end loop;
    execute format('create operator tsql.~~ (leftarg = %s, rightarg = text, function = tsql.ci_like)', t);
    execute format('create operator tsql.!~~ (leftarg = %s, rightarg = text, function = tsql.ci_notlike)', t);
  end loop;
end $$;

-- string + string, datetime + days
create operator tsql.+ (leftarg = text, rightarg = text, function = pg_catalog.textcat);
create function tsql.ts_add_days(a timestamp, n numeric) returns timestamp language sql immutable strict as $$ select a + n * interval '1 day' $$;
create function tsql.ts_sub_days(a timestamp, n numeric) returns timestamp language sql immutable strict as $$ select a - n * interval '1 day' $$;
create operator tsql.+ (leftarg = timestamp, rightarg = numeric, function = tsql.ts_add_days);
create operator tsql.- (leftarg = timestamp, rightarg = numeric, function = tsql.ts_sub_days);

-- string functions
create function tsql.len(s text) returns int language sql immutable strict as $$ select pg_catalog.length(pg_catalog.rtrim(s)) $$;
create function tsql.len(b bytea) returns int language sql immutable strict as $$ select pg_catalog.octet_length(b) $$;
create function tsql.charindex(f text, s text, st int default 1) returns int language sql immutable strict as
$$ select case when st <= 1 then pg_catalog.strpos(pg_catalog.lower(s) collate "C", pg_catalog.lower(f) collate "C")
  else coalesce(nullif(pg_catalog.strpos(pg_catalog.substr(pg_catalog.lower(s), st) collate "C", pg_catalog.lower(f) collate "C"), 0) + st - 1, 0) end $$;
create function tsql.str(x float8, l int default 10, d int default 0) returns varchar language sql immutable strict as
$$ select case when pg_catalog.length(v) > l then pg_catalog.repeat('*', l) else pg_catalog.lpad(v, l) end
   from (select pg_catalog.btrim(pg_catalog.to_char(pg_catalog.round(x::numeric, d), 'FM99999999999999999990' || case when d > 0 then '.' || pg_catalog.repeat('0', d) else '' end)) as v) q $$;
create function tsql.fn_varbintohexstr(b bytea) returns varchar language sql immutable strict as $$ select '0x' || pg_catalog.encode(b, 'hex') $$;

-- conversion to strings (CONVERT/CAST to char types), with SQL Server's date style 120
create function tsql.tostr(s text) returns text language sql immutable as $$ select s $$;
create function tsql.tostr(n numeric) returns text language sql immutable as $$ select n::text $$;
create function tsql.tostr(n bigint) returns text language sql immutable as $$ select n::text $$;
create function tsql.tostr(n int) returns text language sql immutable as $$ select n::text $$;
create function tsql.tostr(d timestamp, style int) returns text language sql immutable as
$$ select case style when 120 then pg_catalog.to_char(d, 'YYYY-MM-DD HH24:MI:SS') end $$;

-- dates
create function tsql.getdate() returns timestamp language sql stable as $$ select localtimestamp(3) $$;
create function tsql.unit(u text) returns text language sql immutable as
$$ select case pg_catalog.lower(u) when 'yy' then 'year' when 'yyyy' then 'year' when 'qq' then 'quarter' when 'q' then 'quarter'
  when 'mm' then 'month' when 'm' then 'month' when 'dy' then 'dayofyear' when 'y' then 'dayofyear' when 'dd' then 'day' when 'd' then 'day'
  when 'wk' then 'week' when 'ww' then 'week' when 'dw' then 'weekday' when 'w' then 'weekday' when 'hh' then 'hour' when 'mi' then 'minute'
  when 'n' then 'minute' when 'ss' then 'second' when 's' then 'second' when 'ms' then 'millisecond' else pg_catalog.lower(u) end $$;
create function tsql.datepart(u text, d timestamp) returns int language sql immutable strict as
$$ select case tsql.unit(u) when 'year' then pg_catalog.date_part('year', d) when 'quarter' then pg_catalog.date_part('quarter', d)
  when 'month' then pg_catalog.date_part('month', d) when 'dayofyear' then pg_catalog.date_part('doy', d) when 'day' then pg_catalog.date_part('day', d)
  when 'week' then pg_catalog.floor((pg_catalog.date_part('doy', d) + pg_catalog.date_part('dow', pg_catalog.date_trunc('year', d)) - 1) / 7) + 1
  when 'weekday' then pg_catalog.date_part('dow', d) + 1 when 'hour' then pg_catalog.date_part('hour', d) when 'minute' then pg_catalog.date_part('minute', d)
  when 'second' then pg_catalog.floor(pg_catalog.date_part('second', d)) when 'millisecond' then pg_catalog.floor(pg_catalog.date_part('milliseconds', d))::int % 1000 end::int $$;
create function tsql.datename(u text, d timestamp) returns varchar language sql immutable strict as
$$ select case tsql.unit(u) when 'month' then pg_catalog.to_char(d, 'FMMonth') when 'weekday' then pg_catalog.to_char(d, 'FMDay')
  else tsql.datepart(u, d)::text end $$;
create function tsql.datediff(u text, a timestamp, b timestamp) returns int language sql immutable strict as
$$ select case tsql.unit(u)
  when 'year' then pg_catalog.date_part('year', b) - pg_catalog.date_part('year', a)
  when 'quarter' then (pg_catalog.date_part('year', b) - pg_catalog.date_part('year', a)) * 4 + pg_catalog.date_part('quarter', b) - pg_catalog.date_part('quarter', a)
  when 'month' then (pg_catalog.date_part('year', b) - pg_catalog.date_part('year', a)) * 12 + pg_catalog.date_part('month', b) - pg_catalog.date_part('month', a)
  when 'day' then b::date - a::date when 'dayofyear' then b::date - a::date
  when 'week' then ((b::date - pg_catalog.date_part('dow', b)::int) - (a::date - pg_catalog.date_part('dow', a)::int)) / 7
  when 'hour' then pg_catalog.floor(pg_catalog.date_part('epoch', pg_catalog.date_trunc('hour', b) - pg_catalog.date_trunc('hour', a)) / 3600)
  when 'minute' then pg_catalog.floor(pg_catalog.date_part('epoch', pg_catalog.date_trunc('minute', b) - pg_catalog.date_trunc('minute', a)) / 60)
  when 'second' then pg_catalog.floor(pg_catalog.date_part('epoch', pg_catalog.date_trunc('second', b) - pg_catalog.date_trunc('second', a)))
  else pg_catalog.floor(pg_catalog.date_part('epoch', b - a) * 1000) end::int $$;

-- catalogue: original-case names, object ids
create function tsql.oname(n name) returns varchar language sql stable as $$ select coalesce((select m.name from tsql_sys.names m where m.lname operator(pg_catalog.=) n::text), n::text) $$;
create function tsql.is_user_schema(n name) returns bool language sql immutable as
$$ select n::text operator(pg_catalog.<>) all (array['pg_catalog', 'information_schema', 'tsql', 'tsql_sys', 'public', 'pg_toast']) and n::text not like 'pg\_%' $$;
create function tsql.object_id(db text, obj text) returns int language sql stable as
$$ with p as (select pg_catalog.string_to_array(pg_catalog.lower(pg_catalog.translate(obj, '[]"', '')), '.') a),
        q as (select case when pg_catalog.array_length(a, 1) >= 3 then a[pg_catalog.array_length(a, 1) - 2] else pg_catalog.lower(db) end s, a[pg_catalog.array_length(a, 1)] o from p)
   select coalesce((select c.oid::bigint::int from pg_catalog.pg_class c join pg_catalog.pg_namespace n on n.oid operator(pg_catalog.=) c.relnamespace, q
                     where n.nspname operator(pg_catalog.=) q.s::name and c.relname operator(pg_catalog.=) q.o::name and c.relkind in ('r', 'v') limit 1),
                   (select p.oid::bigint::int from pg_catalog.pg_proc p join pg_catalog.pg_namespace n on n.oid operator(pg_catalog.=) p.pronamespace, q
                     where n.nspname operator(pg_catalog.=) q.s::name and p.proname operator(pg_catalog.=) q.o::name limit 1)) $$;
create function tsql.sqltype(db name, tbl name, col name, t oid, mod int) returns varchar language sql stable as
$$ select coalesce((select ct.type from tsql_sys.coltypes ct where ct.db operator(pg_catalog.=) $1::text and ct.tbl operator(pg_catalog.=) $2::text and ct.col operator(pg_catalog.=) $3::text),
  case pg_catalog.format_type($4, null) when 'character' then 'char' when 'character varying' then 'varchar' when 'integer' then 'int' when 'boolean' then 'bit'
  when 'double precision' then 'float' when 'timestamp without time zone' then 'datetime' when 'bytea' then 'varbinary' else pg_catalog.format_type($4, null) end) $$;

create view tsql_sys.sysobjects as
  select n.nspname::text as db, tsql.oname(c.relname) as name, c.oid::bigint::int as id,
         (case c.relkind when 'r' then 'U ' else 'V ' end)::char(2) as xtype, (case c.relkind when 'r' then 'U ' else 'V ' end)::char(2) as type,
         1 as uid, 0 as parent_obj, localtimestamp(3) as crdate
  from pg_catalog.pg_class c join pg_catalog.pg_namespace n on n.oid = c.relnamespace
  where c.relkind in ('r', 'v') and tsql.is_user_schema(n.nspname)
  union all
  select n.nspname::text, tsql.oname(p.proname), p.oid::bigint::int, 'FN'::char(2), 'FN'::char(2), 1, 0, localtimestamp(3)
  from pg_catalog.pg_proc p join pg_catalog.pg_namespace n on n.oid = p.pronamespace where tsql.is_user_schema(n.nspname);
create view tsql_sys.objects as
  select db, name, id as object_id, 1 as schema_id, 0 as parent_object_id, type,
         (case type when 'U ' then 'USER_TABLE' when 'V ' then 'VIEW' else 'SQL_SCALAR_FUNCTION' end)::varchar(60) as type_desc, crdate as create_date, crdate as modify_date
  from tsql_sys.sysobjects;
create view tsql_sys.tables as select * from tsql_sys.objects where type = 'U ';
create view tsql_sys.columns as
  select n.nspname::text as db, c.oid::bigint::int as object_id, tsql.oname(a.attname) as name, a.attnum::int as column_id,
         tsql.sqltype(n.nspname, c.relname, a.attname, a.atttypid, a.atttypmod) as type_name,
         (case when a.atttypmod > 4 then a.atttypmod - 4 else greatest(a.attlen, 0) end)::smallint as max_length,
         (not a.attnotnull) as is_nullable
  from pg_catalog.pg_attribute a join pg_catalog.pg_class c on c.oid = a.attrelid join pg_catalog.pg_namespace n on n.oid = c.relnamespace
  where a.attnum > 0 and not a.attisdropped and c.relkind in ('r', 'v') and tsql.is_user_schema(n.nspname);
create view tsql_sys.is_columns as
  select c.table_schema::text as db, tsql.oname(c.table_schema::name) as table_catalog, 'dbo'::varchar(128) as table_schema,
         tsql.oname(c.table_name::name) as table_name, tsql.oname(c.column_name::name) as column_name, c.ordinal_position::int as ordinal_position,
         c.column_default::varchar as column_default, c.is_nullable::varchar(3) as is_nullable,
         tsql.sqltype(c.table_schema::name, c.table_name::name, c.column_name::name, (select a.atttypid from pg_catalog.pg_attribute a where a.attrelid = (pg_catalog.quote_ident(c.table_schema) || '.' || pg_catalog.quote_ident(c.table_name))::regclass and a.attname = c.column_name::name), 0) as data_type,
         c.character_maximum_length::int as character_maximum_length, c.numeric_precision::smallint as numeric_precision, c.numeric_scale::int as numeric_scale
  from information_schema.columns c where tsql.is_user_schema(c.table_schema::name);
create function tsql.tostr(s text, style int) returns text language sql immutable as $$ select s $$;
create function tsql.tostr(n numeric, style int) returns text language sql immutable as $$ select n::text $$;
