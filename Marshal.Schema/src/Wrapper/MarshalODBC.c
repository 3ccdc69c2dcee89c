/*
 * MarshalODBC64: the native foreign-key helper of OdbcSchemaLoader.LoadForeignKeys, built by
 * Marshal.Schema.csproj with gcc against unixODBC and embedded as Marshal.Schema.Wrapper.MarshalODBC64.dll.
 * X64_ForeignKeys connects with the connection string, calls SQLForeignKeys and returns a UTF-16
 * JSON array, one object per key column, named as Key.ToJson writes them; an error gives "[]".
 * The result is malloc'ed: Marshal.FreeCoTaskMem frees it (free() on Mono).
 */
#include <stdio.h>
#include <stdlib.h>
#include <sql.h>
#include <sqlext.h>

typedef struct { SQLWCHAR *p; size_t n, cap; } Buf;

static void put(Buf *b, SQLWCHAR c)
{
	if (b->n + 1 >= b->cap) {
		SQLWCHAR *q = realloc(b->p, b->cap * 2 * sizeof(SQLWCHAR));
		if (!q) return;
		b->p = q;
		b->cap *= 2;
	}
	b->p[b->n++] = c;
	b->p[b->n] = 0;
}

static void putA(Buf *b, const char *s)
{
	while (*s) put(b, (SQLWCHAR)*s++);
}

/* A JSON string, or null */
static void putS(Buf *b, const SQLWCHAR *s, SQLLEN len)
{
	static const char hex[] = "0123456789abcdef";
	if (len == SQL_NULL_DATA) { putA(b, "null"); return; }
	put(b, '"');
	for (; *s; s++) {
		if (*s == '"' || *s == '\\') { put(b, '\\'); put(b, *s); }
		else if (*s < 0x20) { putA(b, "\\u00"); put(b, hex[*s >> 4]); put(b, hex[*s & 15]); }
		else put(b, *s);
	}
	put(b, '"');
}

/* SQLForeignKeys result columns, read in ascending order, and their JSON names (KEY_SEQ is idx) */
static const int cols[] = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 12, 13 };
static const char *names[] = { "pkTableCat", "pkTableSchem", "pkTableName", "pkColName", "fkTableCat",
	"fkTableSchem", "fkTableName", "fkColName", "idx", "fkName", "pkName" };

static void keys(Buf *b, SQLHSTMT st)
{
	SQLWCHAR v[512];
	SQLLEN len;
	SQLINTEGER idx;
	char n[16];
	int i, first = 1;
	while (SQL_SUCCEEDED(SQLFetch(st))) {
		if (!first) put(b, ',');
		first = 0;
		for (i = 0; i < 11; i++) {
			putA(b, i ? ",\"" : "{\""); putA(b, names[i]); putA(b, "\":");
			if (cols[i] == 9) {
				idx = 0;
				SQLGetData(st, 9, SQL_C_SLONG, &idx, 0, &len);
				snprintf(n, sizeof(n), "%d", (int)idx);
				putA(b, n);
			} else {
				v[0] = 0;
				if (!SQL_SUCCEEDED(SQLGetData(st, cols[i], SQL_C_WCHAR, v, sizeof(v), &len))) len = SQL_NULL_DATA;
				putS(b, v, len);
			}
		}
		put(b, '}');
	}
}

SQLWCHAR *X64_ForeignKeys(SQLWCHAR *connectionString, SQLWCHAR *pkCat, SQLWCHAR *pkSchem, SQLWCHAR *pkTable,
	SQLWCHAR *fkCat, SQLWCHAR *fkSchem, SQLWCHAR *fkTable)
{
	Buf b = { malloc(64 * sizeof(SQLWCHAR)), 0, 64 };
	SQLHENV env = SQL_NULL_HENV;
	SQLHDBC dbc = SQL_NULL_HDBC;
	SQLHSTMT st = SQL_NULL_HSTMT;
	if (!b.p) return NULL;
	put(&b, '[');
	if (SQL_SUCCEEDED(SQLAllocHandle(SQL_HANDLE_ENV, SQL_NULL_HANDLE, &env))
		&& SQL_SUCCEEDED(SQLSetEnvAttr(env, SQL_ATTR_ODBC_VERSION, (SQLPOINTER)SQL_OV_ODBC3, 0))
		&& SQL_SUCCEEDED(SQLAllocHandle(SQL_HANDLE_DBC, env, &dbc))) {
		if (SQL_SUCCEEDED(SQLDriverConnectW(dbc, NULL, connectionString, SQL_NTS, NULL, 0, NULL, SQL_DRIVER_NOPROMPT))) {
			if (SQL_SUCCEEDED(SQLAllocHandle(SQL_HANDLE_STMT, dbc, &st))) {
				if (SQL_SUCCEEDED(SQLForeignKeysW(st, pkCat, pkCat ? SQL_NTS : 0, pkSchem, pkSchem ? SQL_NTS : 0,
					pkTable, pkTable ? SQL_NTS : 0, fkCat, fkCat ? SQL_NTS : 0, fkSchem, fkSchem ? SQL_NTS : 0,
					fkTable, fkTable ? SQL_NTS : 0)))
					keys(&b, st);
				SQLFreeHandle(SQL_HANDLE_STMT, st);
			}
			SQLDisconnect(dbc);
		}
		SQLFreeHandle(SQL_HANDLE_DBC, dbc);
	}
	if (env != SQL_NULL_HENV) SQLFreeHandle(SQL_HANDLE_ENV, env);
	put(&b, ']');
	return b.p;
}
