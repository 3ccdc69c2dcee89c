/*
 * Stand-in for the JSON-over-TCP schema server that JsonTcpSchemaLoader reads schemas from;
 * that server cannot be had, so this small program replaces it for tests and local use.
 * It answers each request from the real JDBC DatabaseMetaData of the database it names.
 *
 * Run: java -cp /usr/share/java/postgresql.jar:/usr/share/java/gson.jar SchemaServer.java PORT
 * (Debian: libpostgresql-jdbc-java, libgoogle-gson-java). It listens on localhost only; PORT 0
 * takes a free port. Once listening it prints "listening on PORT".
 *
 * Protocol: one connection per request; the client writes one line of JSON (UTF-8) and reads
 * one line back: {"err": message} on any failure, else the answer to the request's "schema",
 * "schema_fk", "schema_idx" or "schema_pk" part (field names are DatabaseMetaData columns in
 * lower case; foreign key rows use the names of a Key's JSON).
 */
import com.google.gson.*;
import java.io.*;
import java.net.*;
import java.nio.charset.StandardCharsets;
import java.sql.*;
import java.util.Properties;

public class SchemaServer {
	static final String[] COLUMNS = { "TABLE_CAT", "TABLE_SCHEM", "COLUMN_NAME", "DATA_TYPE", "TYPE_NAME",
		"COLUMN_SIZE", "NUM_PREC_RADIX", "NULLABLE", "COLUMN_DEF", "DECIMAL_DIGITS", "ORDINAL_POSITION" };
	static final String[] FK = { "pkTableCat", "PKTABLE_CAT", "pkTableSchem", "PKTABLE_SCHEM", "pkTableName", "PKTABLE_NAME",
		"pkColName", "PKCOLUMN_NAME", "fkTableCat", "FKTABLE_CAT", "fkTableSchem", "FKTABLE_SCHEM", "fkTableName", "FKTABLE_NAME",
		"fkColName", "FKCOLUMN_NAME", "fkName", "FK_NAME", "pkName", "PK_NAME", "idx", "KEY_SEQ" };

	public static void main(String[] args) throws IOException {
		ServerSocket server = new ServerSocket(Integer.parseInt(args[0]), 50, InetAddress.getLoopbackAddress());
		System.out.println("listening on " + server.getLocalPort());
		System.out.flush();
		while (true) {
			Socket s = server.accept();
			new Thread(() -> serve(s)).start();
		}
	}

	static void serve(Socket s) {
		try (s) {
			BufferedReader in = new BufferedReader(new InputStreamReader(s.getInputStream(), StandardCharsets.UTF_8));
			JsonObject answer;
			try {
				answer = answer(JsonParser.parseString(in.readLine()).getAsJsonObject());
			} catch (Exception e) {
				answer = new JsonObject();
				answer.addProperty("err", e.getMessage() != null ? e.getMessage() : e.toString());
			}
			Writer out = new OutputStreamWriter(s.getOutputStream(), StandardCharsets.UTF_8);
			out.write(answer.toString() + "\n");
			out.flush();
		} catch (IOException e) {
			System.err.println(e);
		}
	}

	static JsonObject answer(JsonObject req) throws Exception {
		if (str(req, "forname") != null) {
			Class.forName(str(req, "forname"));
		}
		Properties p = new Properties();
		if (str(req, "user") != null) p.setProperty("user", str(req, "user"));
		if (str(req, "password") != null) p.setProperty("password", str(req, "password"));
		JsonObject a = new JsonObject();
		try (Connection c = DriverManager.getConnection(str(req, "connectionstring"), p)) {
			DatabaseMetaData md = c.getMetaData();
			if (req.has("schema")) {
				JsonObject q = req.getAsJsonObject("schema");
				if (flag(q, "emit_misc")) {
					JsonObject m = new JsonObject();
					m.addProperty("database_product_name", md.getDatabaseProductName());
					m.addProperty("identifier_quote_string", md.getIdentifierQuoteString());
					a.add("misc", m);
				}
				if (!flag(q, "omit_tables")) {
					JsonArray tables = new JsonArray();
					String type = str(q, "table_type");
					try (ResultSet rs = md.getTables(str(q, "table_cat"), pattern(md, str(q, "table_schem")),
						pattern(md, str(q, "table_name")), type == null ? null : type.split(","))) {
						while (rs.next()) {
							JsonObject t = row(rs, "", "TABLE_CAT", "TABLE_SCHEM", "TABLE_NAME");
							if (!flag(q, "omit_columns")) {
								JsonArray cols = new JsonArray();
								try (ResultSet cr = md.getColumns(rs.getString("TABLE_CAT"), pattern(md, rs.getString("TABLE_SCHEM")),
									pattern(md, rs.getString("TABLE_NAME")), pattern(md, str(q, "column_name")))) {
									while (cr.next()) cols.add(row(cr, "", COLUMNS));
								}
								t.add("columns", cols);
							}
							tables.add(t);
						}
					}
					a.add("tables", tables);
				}
			} else if (req.has("schema_fk")) {
				JsonObject q = req.getAsJsonObject("schema_fk");
				String pc = str(q, "schema_fk_pk_table_cat"), ps = str(q, "schema_fk_pk_table_schem"), pt = str(q, "schema_fk_pk_table_name");
				String fc = str(q, "schema_fk_fk_table_cat"), fs = str(q, "schema_fk_fk_table_schem"), ft = str(q, "schema_fk_fk_table_name");
				JsonArray keys = new JsonArray();
				try (ResultSet rs = pt != null && ft != null ? md.getCrossReference(pc, ps, pt, fc, fs, ft)
					: ft != null ? md.getImportedKeys(fc, fs, ft) : md.getExportedKeys(pc, ps, pt)) {
					while (rs.next()) {
						JsonObject k = new JsonObject();
						for (int i = 0; i < FK.length; i += 2) k.add(FK[i], value(rs.getObject(FK[i + 1])));
						keys.add(k);
					}
				}
				a.add("schema_fk", keys);
			} else if (req.has("schema_idx")) {
				JsonObject q = req.getAsJsonObject("schema_idx");
				JsonArray idx = new JsonArray();
				try (ResultSet rs = md.getIndexInfo(str(q, "schema_idx_table_cat"), str(q, "schema_idx_table_schem"),
					str(q, "schema_idx_table_name"), flag(q, "schema_idx_unique"), flag(q, "schema_idx_approximate"))) {
					while (rs.next()) idx.add(row(rs, "schema_idx_", "INDEX_NAME", "COLUMN_NAME", "TYPE", "NON_UNIQUE"));
				}
				a.add("schema_idx", idx);
			} else if (req.has("schema_pk")) {
				JsonObject q = req.getAsJsonObject("schema_pk");
				JsonArray pk = new JsonArray();
				try (ResultSet rs = md.getPrimaryKeys(str(q, "schema_pk_table_cat"), str(q, "schema_pk_table_schem"), str(q, "schema_pk_table_name"))) {
					while (rs.next()) pk.add(row(rs, "schema_pk_", "TABLE_CAT", "TABLE_SCHEM", "TABLE_NAME", "COLUMN_NAME", "KEY_SEQ", "PK_NAME"));
				}
				a.add("schema_pk", pk);
			} else {
				throw new IllegalArgumentException("no schema, schema_fk, schema_idx or schema_pk in the request");
			}
		}
		return a;
	}

	/** The named columns of the current row, each under prefix + its name in lower case. */
	static JsonObject row(ResultSet rs, String prefix, String... names) throws SQLException {
		JsonObject o = new JsonObject();
		for (String n : names) o.add(prefix + n.toLowerCase(), value(rs.getObject(n)));
		return o;
	}

	static JsonElement value(Object v) {
		if (v == null) return JsonNull.INSTANCE;
		if (v instanceof Number) return new JsonPrimitive((Number) v);
		if (v instanceof Boolean) return new JsonPrimitive((Boolean) v);
		return new JsonPrimitive(v.toString());
	}

	/** A name as a metadata search pattern that matches that name alone. */
	static String pattern(DatabaseMetaData md, String name) throws SQLException {
		String e = md.getSearchStringEscape();
		return name == null ? null : name.replace(e, e + e).replace("_", e + "_").replace("%", e + "%");
	}

	static String str(JsonObject o, String key) {
		JsonElement e = o.get(key);
		return e == null || e.isJsonNull() ? null : e.getAsString();
	}

	static boolean flag(JsonObject o, String key) {
		JsonElement e = o.get(key);
		return e != null && !e.isJsonNull() && e.getAsBoolean();
	}
}
