/*
 * Describes one table column's metadata, built from a schema DataRow, from explicit values, or
 * from a JSON object in the shape ToJson writes. The row constructor merges alternative source
 * column names and derives size and decimal-digit values, while keeping the raw reported values in
 * nullable fields. Those derived values feed the logical type mapping in RISEDataType, which in
 * turn shapes the HTML documentation fragments and the XML output. ToJson and the JSON constructor
 * share the Key constants, and Clone copies every field through the explicit-value constructor.
 * Static helpers translate between ColumnType, CLR types and OdbcType, and two comparison methods
 * sort columns by name or by ordinal position.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Xml;
using System.Data.Odbc;
using System.Collections;
using System.Runtime.InteropServices.ComTypes;
using SYVAZO.JSON;

namespace Marshal.Schema
{
    /// <summary>
    /// Schema description of a table column.
    /// </summary>
    public class Column : SchemaElement
    {
        #region Fields

        /// <summary>
        /// JSON property names shared by ToJson and the JSON constructor; renaming one changes both
        /// the written format and what is read back, so JSON saved under the old name would load
        /// that field as missing.
        /// </summary>
        public const string KeyName = "name";
        public const string KeyCat = "tableCat";
        public const string KeySchem = "tableSchem";
        public const string KeyDataType = "dataType";
        public const string KeyTypeName = "typeName";
        public const string KeyColumnSize = "columnSize";
        public const string KeyBufferLength = "bufferLength";
        public const string KeyNullable = "nullable";
        public const string KeyDefaultValue = "defaultValue";
        public const string KeyDecimalDigits = "decimalDigits";
        public const string KeyTableName = "tableName";
        public const string KeyRawColumnSize = "rawColumnSize";
        public const string KeyPrecision = "precision";
        public const string KeyRawDecimalDigits = "rawDecimalDigits";
        public const string KeyScale = "scale";
        public const string KeyOrdinalPosition = "ordinalPosition";

        /// <summary>
        /// Owning table, the only field with a public setter. When it is null, or has no DBSchema,
        /// QuotedName falls back to the bare name and the qualified-name properties drop their
        /// prefix.
        /// </summary>
        private TableSchema _tableSchema;
        /// <summary>
        /// Catalog and schema as reported by the source; either may be null when neither the
        /// primary nor the fallback column name yields a value.
        /// </summary>
        protected string _cat;
        protected string _schem;
        private string _name;
        private string _dataType;
        private string _typeName;
        /// <summary>
        /// Derived size used by RISEDataType and the documentation output; 0 when neither
        /// COLUMN_SIZE nor PRECISION gave a value above zero.
        /// </summary>
        private int _columnSize;
        /// <summary>
        /// Larger of BUFFER_LENGTH and LENGTH in the row constructor; serialized but not used in
        /// any type decision here.
        /// </summary>
        private int _bufferLength;
        /// <summary>
        /// In the row constructor only a NULLABLE value of exactly 1 makes this true, while the
        /// JSON constructor defaults it to true when the key is absent.
        /// </summary>
        private bool _nullable = true;
        private string _defaultValue;

        /// <summary>
        /// The DECIMAL_DIGITS value as reported by the source.
        /// </summary>
        private int? _rawDecimalDigits;

        /// <summary>
        /// This will be set equal to either SCALE or DECIMAL_DIGITS, whichever is larger.
        /// </summary>
        private int _decimalDigits;
        /// <summary>
        /// Null when the source gives no position; SortOrdinal then treats it as 0.
        /// </summary>
        private int? _ordinalPosition;

        /// <summary>
        /// The COLUMN_SIZE value as reported by the source.
        /// </summary>
        private int? _rawColumnSize;

        /// <summary>
        /// Raw PRECISION and SCALE are kept apart from the derived fields so ToJson can leave them
        /// out when the source did not report them.
        /// </summary>
        private int? _precision;
        private int? _scale;
        private string _tableName;
        #endregion

        #region Constructors

        /// <summary>
        /// Creates a description of a table column from column metadata.
        /// </summary>
        /// <param name="ts">The containing TableSchema.</param>
        /// <param name="dr">The data row definition of the column from the table DataTable.</param>
        public Column(TableSchema ts, DataRow dr)
        {
            _tableSchema = ts;
            // The ?? means a null result from the first column name falls back to the second, so
            // sources that report the catalog or owner under the alternative name still fill the
            // same field.
            _cat = DBSchema.SafeStringValue(dr, "TABLE_CAT") ?? DBSchema.SafeStringValue(dr, "TABLE_QUALIFIER");
            _schem = DBSchema.SafeStringValue(dr, "TABLE_SCHEM") ?? DBSchema.SafeStringValue(dr, "TABLE_OWNER");
            _name = DBSchema.SafeStringValue(dr, "COLUMN_NAME");
            _dataType = DBSchema.SafeStringValue(dr, "DATA_TYPE");
            _typeName = DBSchema.SafeStringValue(dr, "TYPE_NAME");

            _rawColumnSize = DBSchema.SafeIntQValue(dr, "COLUMN_SIZE");
            _precision = DBSchema.SafeIntQValue(dr, "PRECISION");
            // Missing values count as 0. For example, COLUMN_SIZE 10 with no PRECISION gives 10;
            // no COLUMN_SIZE with PRECISION 18 gives 18; neither gives 0, which later makes a
            // string-typed column report "Text".
            _columnSize = Math.Max(_rawColumnSize ?? 0, _precision ?? 0);

            // SafeIntValue returns a plain int, so the larger of the two reported lengths wins
            // with no null handling here.
            _bufferLength = Math.Max(DBSchema.SafeIntValue(dr, "BUFFER_LENGTH"), DBSchema.SafeIntValue(dr, "LENGTH"));
            // Any value other than 1 leaves the column marked as not nullable.
            _nullable = DBSchema.SafeIntValue(dr, "NULLABLE") == 1; // valid values are 0 (no nulls allowed) or 1 (nulls allowed)
            _defaultValue = DBSchema.SafeStringValue(dr, "COLUMN_DEF");

            _rawDecimalDigits = DBSchema.SafeIntQValue(dr, "DECIMAL_DIGITS");
            _scale = DBSchema.SafeIntQValue(dr, "SCALE");
            // For example, DECIMAL_DIGITS 0 with SCALE 2 gives 2, which later makes data type "2"
            // or "3" map to "Decimal" instead of "Int".
            _decimalDigits = Math.Max(_rawDecimalDigits ?? 0, _scale ?? 0);

            _ordinalPosition = DBSchema.SafeIntQValue(dr, "ORDINAL_POSITION");
            _tableName = DBSchema.SafeStringValue(dr, "TABLE_NAME");
        }

        /// <summary>
        /// Creates a description of a table column from scratch.
        /// </summary>
        public Column(TableSchema ts, string tableCat, string tableSchem, string name, string dataType, string typeName, int? rawColumnSize, int? precision, int columnSize, int bufferLength, bool nullable, string defaultValue, int? rawDecimalDigits, int? scale, int decimalDigits, int? ordinalPosition, string tableName)
        {
            // Values are stored exactly as given, with no recomputation of columnSize or
            // decimalDigits from the raw values, so callers must pass derived and raw values that
            // agree.
            _tableSchema = ts;
            _cat = tableCat;
            _schem = tableSchem;
            _name = name;
            _dataType = dataType;
            _typeName = typeName;
            _rawColumnSize = rawColumnSize;
            _precision = precision;
            _columnSize = columnSize;
            _bufferLength = bufferLength;
            _nullable = nullable;
            _defaultValue = defaultValue;
            _rawDecimalDigits = rawDecimalDigits;
            _scale = scale;
            _decimalDigits = decimalDigits;
            _ordinalPosition = ordinalPosition;
            _tableName = tableName;
        }

        /// <summary>
        /// Creates a description of a table column from the names Column.ToJson writes.
        /// </summary>
        public Column(TableSchema ts, JSONObject json)
            : this(ts, json.OptString(KeyCat), json.OptString(KeySchem), json.OptString(KeyName), json.OptString(KeyDataType), json.OptString(KeyTypeName),
                json.OptInt(KeyRawColumnSize), json.OptInt(KeyPrecision), json.OptInt(KeyColumnSize) ?? 0, json.OptInt(KeyBufferLength) ?? 0,
                json.OptBoolean(KeyNullable) ?? true, json.OptString(KeyDefaultValue), json.OptInt(KeyRawDecimalDigits), json.OptInt(KeyScale),
                json.OptInt(KeyDecimalDigits) ?? 0, json.OptInt(KeyOrdinalPosition), json.OptString(KeyTableName))
        {
        }
        #endregion Constructors

        /// <summary>
        /// A reference to the containing TableSchema.
        /// </summary>
        public TableSchema TableSchema { get=>_tableSchema; set=>_tableSchema=value; }

        /// <summary>
        /// Schem and name delimited by a period, and with the appropriate tableSchema aliasing.
        /// </summary>
        public string SchemaColumnName => (TableSchema != null && !string.IsNullOrEmpty(TableSchema.NameOrAlias(false)) ? TableSchema.NameOrAlias(false) + "." : "") + Name;

        /// <summary>
        /// Adds the proper DBSchema quoting to the column name.
        /// </summary>
        public string QuotedName
        {
            // Quoting is delegated to the owning table's DBSchema; without an owner or a DBSchema
            // the name comes back unquoted.
            get
            {
                if (_tableSchema == null || _tableSchema.DBSchema == null)
                    return Name;
                return _tableSchema.DBSchema.Quote(Name);
            }
        }

        /// <summary>
        /// Like SchemaColumnName but with the column name quoted (except for the tableSchema alias).
        /// </summary>
        public string QuotedSchemaColumnName => (TableSchema != null && !string.IsNullOrEmpty(TableSchema.NameOrAlias(true)) ? TableSchema.NameOrAlias(true) + "." : "") + QuotedName;
        /// <summary>
        /// Raw catalog and schema values; they are not used to build SchemaColumnName, which takes
        /// its prefix from the owning table's NameOrAlias instead.
        /// </summary>
        public string Cat => _cat;
        public string Schem => _schem;
        /// <summary>
        /// The name of the column.
        /// </summary>
        public string Name => _name;
        /// <summary>
        /// This is the data type type name as defined by Marshal.Schema.ColumnType.
        /// </summary>
        public string DataType => _dataType;

        /// <summary>
        /// This is the logical data type based on the Source (physical) data type. Appears in spec.
        /// </summary>
        public string RISEDataType => string.Compare(ConvertToRISEDataType(DataType), "string", true) == 0 ? ColumnSize == 0 ? "Text" : "String" : ConvertToRISEDataType(DataType);

        /// <summary>
        /// The type name as reported by the source. <see cref="RISEDataType"/>
        /// </summary>
        public string TypeName => _typeName;
        /// <summary>
        /// Derived values; the untouched source values are exposed separately through
        /// RawColumnSize, RawDecimalDigits, Precision and Scale.
        /// </summary>
        public int ColumnSize => _columnSize;
        public int BufferLength => _bufferLength;
        public bool Nullable => _nullable;

        /// <summary>
        /// The default value of the column, if any.
        /// </summary>
        public string DefaultValue => _defaultValue;
        /// <summary>
        /// Derived as the larger of raw decimal digits and scale; ConvertToRISEDataType reads it to
        /// split "2" and "3" between Int and Decimal.
        /// </summary>
        public int DecimalDigits => _decimalDigits;
        public int? RawColumnSize => _rawColumnSize;
        public int? RawDecimalDigits => _rawDecimalDigits;
        public int? Precision => _precision;
        public int? Scale => _scale;
        public int? OrdinalPosition => _ordinalPosition;
        public string TableName => _tableName;

        /// <summary>
        /// Converts the physical data type to a logical datatype. Used for the specification.
        /// </summary>
        private string ConvertToRISEDataType(string dataType)
        {
            // The "String" default holds for a null or empty dataType and for every code not
            // listed, and RISEDataType then turns it into "Text" when ColumnSize is 0.
            string ret = "String";

            if (!String.IsNullOrEmpty(dataType))
            {
                // The match is on the exact string form of the code, so a value such as " 4" or
                // "04" falls through to the default.
                switch (dataType)
                {
                    case "-150": ret = "Blob"; break; // SQL Server datatype
                    case "-99": ret = "Text"; break; // IBM DB2 datatype
                    case "-98": ret = "Blob"; break; // IBM DB2 datatype - LOB.
                    case "-97": ret = "Text"; break; // IBM DB2 datatype - LOB.
                    case "-16": ret = "Text"; break; // SQL Server datatype
                    case "-11": ret = "String"; break; // SQL Server datatype
                    case "-10": ret = "Text"; break; // IBM DB2 datatype
                    case "-9": ret = "String"; break; // SQL Server datatype
                    case "-8": ret = "String"; break; // SQL Server datatype
                    case "-7": ret = "Bool"; break; // SQL Server datatype
                    case "-6": ret = "Int"; break; // SQL Server datatype
                    case "-5": ret = "Int"; break; // SQL Server datatype
                    case "-4": ret = "Blob"; break; // SQL Server datatype
                    case "-3": ret = "Blob"; break; // SQL Server datatype
                    case "-2": ret = "Blob"; break; // SQL Server datatype
                    case "-1": ret = "Text"; break; // SQL Server datatype
                    case "1": ret = "String"; break;
                    // The result depends on the derived DecimalDigits, so a SCALE reported without
                    // DECIMAL_DIGITS still counts. For example, "3" with DecimalDigits 0 gives
                    // "Int", and with DecimalDigits 2 it gives "Decimal".
                    case "2": ret = DecimalDigits == 0 ? "Int" : "Decimal"; break;
                    case "3": ret = DecimalDigits == 0 ? "Int" : "Decimal"; break;
                    case "4": ret = "Int"; break;
                    case "5": ret = "Int"; break;
                    case "6": ret = "Float"; break;
                    case "7": ret = "Float"; break;
                    case "8": ret = "Float"; break;
                    case "11": ret = "DateTime"; break;
                    case "12": ret = "String"; break;
                    case "91": ret = "DateTime"; break;
                    case "92": ret = "DateTime"; break;
                    case "93": ret = "DateTime"; break;
                    // Unlisted codes leave ret as "String".
                    default:
                        // See https://docs.microsoft.com/en-us/sql/odbc/reference/appendixes/svrctl-cpp?view=sql-server-2017. TIMESTAMP_STRUCT, INTERVAL_STRUCT, SS_TIME_EX, SS_TIMESTAMPOFFSET, all C Type but not SQL Type. There is no SQL Type associated with these.
                        break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Nicely formatted column description.
        /// </summary>
        public override string ToString()
        {
            // Short text made of the name and the raw DataType code, not the logical type.
            return Name + ", data type:" + DataType;
        }

        /// <summary>
        /// Formats a column as an HTML paragraph with the column name and column properties.
        /// </summary>
        public override String Documentation()
        {
            // The size span depends on RISEDataType: Decimal gives "(size,digits)" directly after
            // the type name, String gives " (size)" with a leading space, and every other type
            // gives nothing. For example, Name "Price", TypeName "decimal", ColumnSize 10,
            // DecimalDigits 2 and not nullable render as the text "Price (decimal(10,2), not
            // null)".
            return string.Format(
                "<p id=\"{0}\" class=\"db-column\">{1}</p>",
                DBSchema.DocumentationElementId(this),
                string.Format(
                    "<span class=\"db-column-name\">{0}</span> (<span class=\"db-column-type\">{1}</span><span class=\"db-column-size\">{2}</span><span class=\"db-column-nullable\">{3}</span>)",
                    Name,
                    TypeName,
                    string.Compare(RISEDataType, "Decimal", true) == 0
                        ? "(" + ColumnSize.ToString() + "," + DecimalDigits.ToString() + ")"
                        : string.Compare(RISEDataType, "String", true) == 0 ? " (" + ColumnSize.ToString() + ")" : "",
                    Nullable ? ", null" : ", not null"
                )
            );
        }
        /// <summary>
        /// Same as Documentation() but the element is a span instead of a p.
        /// </summary>
        public string Documentation2()
        {
            // Builds the same inner markup and element id as Documentation, but wraps it in an
            // inline span so it can sit inside other text.
            return string.Format(
                "<span id=\"{0}\" class=\"db-column\">{1}</span>",
                DBSchema.DocumentationElementId(this),
                string.Format(
                    "<span class=\"db-column-name\">{0}</span> (<span class=\"db-column-type\">{1}</span><span class=\"db-column-size\">{2}</span><span class=\"db-column-nullable\">{3}</span>)",
                    Name,
                    TypeName,
                    string.Compare(RISEDataType, "Decimal", true) == 0
                        ? "(" + ColumnSize.ToString() + "," + DecimalDigits.ToString() + ")"
                        : string.Compare(RISEDataType, "String", true) == 0 ? " (" + ColumnSize.ToString() + ")" : "",
                    Nullable ? ", null" : ", not null"
                )
            );
        }

        /// <summary>
        /// Saves the Column in XML format to an XML file.
        /// </summary>
        /// <param name="fileName">The fully qualified filename of the new XML file.</param>
        public void Save(string fileName) // May be used for DEBUG only.
        {
            using XmlTextWriter writer = new XmlTextWriter(fileName, System.Text.Encoding.UTF8);
            // Writes a standalone, indented UTF-8 document; the using declaration disposes the
            // writer when the method returns.
            writer.Formatting = System.Xml.Formatting.Indented;
            writer.WriteStartDocument();
            writer.WriteStartElement("MS", "Column", "http://schemas.example/Marshal/Schema");
            writer.WriteElementString("MS", "BufferLength", "http://schemas.example/Marshal/Schema", BufferLength.ToString());
            writer.WriteElementString("MS", "ColumnSize", "http://schemas.example/Marshal/Schema", ColumnSize.ToString());
            writer.WriteElementString("MS", "DataType", "http://schemas.example/Marshal/Schema", DataType);
            writer.WriteElementString("MS", "DecimalDigits", "http://schemas.example/Marshal/Schema", DecimalDigits.ToString());
            writer.WriteElementString("MS", "DefaultValue", "http://schemas.example/Marshal/Schema", DefaultValue);
            // The logical type is computed at save time from DataType, DecimalDigits and
            // ColumnSize, not stored as a field.
            writer.WriteElementString("MS", "IntrinsicDataType", "http://schemas.example/Marshal/Schema", RISEDataType);
            writer.WriteElementString("MS", "Name", "http://schemas.example/Marshal/Schema", Name);
            writer.WriteElementString("MS", "Nullable", "http://schemas.example/Marshal/Schema", Nullable.ToString());
            // Absent nullable values are written as empty strings, so a missing position and a
            // blank one look the same in the output.
            writer.WriteElementString("MS", "OrdinalPosition", "http://schemas.example/Marshal/Schema", OrdinalPosition != null ? OrdinalPosition.Value.ToString() : "");
            writer.WriteElementString("MS", "Precision", "http://schemas.example/Marshal/Schema", Precision != null ? Precision.Value.ToString() : "");
            writer.WriteElementString("MS", "RawColumnSize", "http://schemas.example/Marshal/Schema", RawColumnSize != null ? RawColumnSize.Value.ToString() : "");
            writer.WriteElementString("MS", "TypeName", "http://schemas.example/Marshal/Schema", TypeName);
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }


        /// <summary>
        /// Writes only the Column element into the caller's writer, without starting or ending a
        /// document or flushing, so the caller can nest several columns inside its own element and
        /// must close the document itself.
        /// </summary>
        public void Save(XmlTextWriter writer)
        {
            writer.WriteStartElement("MS", "Column", "http://schemas.example/Marshal/Schema");
            writer.WriteElementString("MS", "BufferLength", "http://schemas.example/Marshal/Schema", BufferLength.ToString());
            writer.WriteElementString("MS", "ColumnSize", "http://schemas.example/Marshal/Schema", ColumnSize.ToString());
            writer.WriteElementString("MS", "DataType", "http://schemas.example/Marshal/Schema", DataType);
            writer.WriteElementString("MS", "DecimalDigits", "http://schemas.example/Marshal/Schema", DecimalDigits.ToString());
            writer.WriteElementString("MS", "DefaultValue", "http://schemas.example/Marshal/Schema", DefaultValue);
            writer.WriteElementString("MS", "IntrinsicDataType", "http://schemas.example/Marshal/Schema", RISEDataType);
            writer.WriteElementString("MS", "Name", "http://schemas.example/Marshal/Schema", Name);
            writer.WriteElementString("MS", "Nullable", "http://schemas.example/Marshal/Schema", Nullable.ToString());
            writer.WriteElementString("MS", "OrdinalPosition", "http://schemas.example/Marshal/Schema", OrdinalPosition != null ? OrdinalPosition.Value.ToString() : "");
            writer.WriteElementString("MS", "Precision", "http://schemas.example/Marshal/Schema", Precision != null ? Precision.Value.ToString() : "");
            writer.WriteElementString("MS", "RawColumnSize", "http://schemas.example/Marshal/Schema", RawColumnSize != null ? RawColumnSize.Value.ToString() : "");
            writer.WriteElementString("MS", "TypeName", "http://schemas.example/Marshal/Schema", TypeName);
            writer.WriteEndElement();
        }

        /// <summary>
        /// IComparer of columns.
        /// </summary>
        public static int Sort(Column c1, Column c2)
        {
            // Uses string.Compare with the current culture and case sensitivity; a null name sorts
            // before any non-null name.
            return string.Compare(c1.Name, c2.Name);
        }

        /// <summary>
        /// A sort algorithm based on ordinal position.
        /// </summary>
        public static int SortOrdinal(Column c1, Column c2)
        {
            // A missing position counts as 0, so columns without one sort before a column at
            // position 1.
            return (c1.OrdinalPosition ?? 0).CompareTo(c2.OrdinalPosition ?? 0);
        }

        /// <summary>
        /// Create a copy of this column.
        /// </summary>
        public Column Clone(TableSchema newTableSchema = null) => new Column(newTableSchema ?? TableSchema, Cat, Schem, Name, DataType, TypeName, RawColumnSize, Precision, ColumnSize, BufferLength, Nullable, DefaultValue, RawDecimalDigits, Scale, DecimalDigits, OrdinalPosition, TableName);

        /// <summary>
        /// Create a Json representation of this Column.
        /// </summary>
        public JSONObject ToJson()
        {
            // The core keys are always put, even when their string values are null, while the
            // nullable raw values below are added only when present.
            JSONObject ret = new JSONObject()
                .Put(KeyName, Name)
                .Put(KeyCat, Cat)
                .Put(KeySchem, Schem)
                .Put(KeyDataType, DataType)
                .Put(KeyTypeName, TypeName)
                .Put(KeyColumnSize, ColumnSize)
                .Put(KeyBufferLength, BufferLength)
                .Put(KeyNullable, Nullable)
                .Put(KeyDefaultValue, DefaultValue)
                .Put(KeyDecimalDigits, DecimalDigits)
                .Put(KeyTableName, TableName);

            // Leaving absent values out lets the JSON constructor read them back as null instead
            // of as 0.
            if (RawColumnSize.HasValue) ret.Put(KeyRawColumnSize, RawColumnSize.Value);
            if (Precision.HasValue) ret.Put(KeyPrecision, Precision.Value);
            if (RawDecimalDigits.HasValue) ret.Put(KeyRawDecimalDigits, RawDecimalDigits.Value);
            if (Scale.HasValue) ret.Put(KeyScale, Scale.Value);
            if (OrdinalPosition.HasValue) ret.Put(KeyOrdinalPosition, OrdinalPosition.Value);

            return ret;
        }

        /// <summary>
        /// A translation from a C# type to a MS type.
        /// </summary>
        public static ColumnType CSharpTypeToColumnType(System.Type t)
        {
            // Matching is by exact type, so int?, short, Guid, string and any unlisted type all
            // fall through to NVARCHAR.
            if ( t == typeof(byte[]) )
                return ColumnType.LONGVARBINARY;
            if ( t == typeof(bool) )
                return ColumnType.BIT;
            if ( t == typeof(float) )
                return ColumnType.FLOAT;
            if ( t == typeof(double) )
                return ColumnType.DOUBLE;
            if ( t == typeof(decimal) )
                return ColumnType.DECIMAL;
            if ( t == typeof(DateTime) )
                return ColumnType.TIMESTAMP;
            if ( t == typeof(int) )
                return ColumnType.INTEGER;
            if (t == typeof(long))
                return ColumnType.BIGINT;
            return ColumnType.NVARCHAR;
        }

        /// <summary>
        /// A translation from a MS type to a C# type.
        /// </summary>
        public static System.Type ColumnTypeToCSharpType(ColumnType o)
        {
            // Not the inverse of CSharpTypeToColumnType. For example, INTEGER maps to int and back
            // to INTEGER, but NUMERIC maps to double and then back to DOUBLE, and TINYINT maps to
            // short, which comes back as NVARCHAR.
            switch (o)
            {
                case ColumnType.ARRAY: return typeof(byte[]);
                case ColumnType.BIGINT: return typeof(long);
                // XMSSQLVARIANT has no body of its own and falls through to the BINARY case, so it
                // returns byte[].
                case ColumnType.XMSSQLVARIANT:
                case ColumnType.BINARY: return typeof(byte[]);
                case ColumnType.BIT: return typeof(bool);
                case ColumnType.BLOB: return typeof(byte[]);
                case ColumnType.BOOLEAN: return typeof(bool);
                case ColumnType.CHAR: return typeof(char);
                case ColumnType.CLOB: return typeof(string);
                case ColumnType.DATALINK: return typeof(byte[]);
                case ColumnType.DATE: return typeof(DateTime);
                case ColumnType.DECIMAL: return typeof(decimal);
                case ColumnType.DISTINCT: return typeof(byte[]);
                case ColumnType.DOUBLE: return typeof(double);
                case ColumnType.FLOAT: return typeof(float);
                case ColumnType.INTEGER: return typeof(int);
                case ColumnType.JAVA_OBJECT: return typeof(byte[]);
                case ColumnType.LONGNVARCHAR: return typeof(string);
                case ColumnType.LONGVARBINARY: return typeof(byte[]);
                case ColumnType.LONGVARCHAR: return typeof(string);
                case ColumnType.NCHAR: return typeof(char);
                case ColumnType.NCLOB: return typeof(string);
                case ColumnType.NULL: return typeof(System.DBNull);
                case ColumnType.NUMERIC: return typeof(double);
                case ColumnType.NVARCHAR: return typeof(string);
                case ColumnType.OTHER: return typeof(byte[]);
                case ColumnType.REAL: return typeof(float);
                case ColumnType.REF: return typeof(byte[]);
                case ColumnType.ROWID: return typeof(long);
                case ColumnType.SMALLINT: return typeof(short);
                case ColumnType.SQLXML: return typeof(string);
                case ColumnType.STRUCT: return typeof(byte[]);
                case ColumnType.TIME: return typeof(DateTime);
                case ColumnType.TIMESTAMP: return typeof(DateTime);
                case ColumnType.TINYINT: return typeof(short);
                case ColumnType.VARBINARY: return typeof(byte[]);
                case ColumnType.VARCHAR: return typeof(string);
                case ColumnType.XDB2BLOB: return typeof(byte[]);
                case ColumnType.XDB2CLOB: return typeof(string);
                case ColumnType.XDB2DBCLOB: return typeof(string);
                case ColumnType.XMSSQLNTEXT: return typeof(string);
                case ColumnType.XMSSQLUNIQUEIDENTIFIER: return typeof(System.Guid);
                case ColumnType.XPOSTGRESTIME: return typeof(DateTime);
                default: return typeof(string);
            }
        }

        /// <summary>
        /// A translation between MS column types and Odbc native types.
        /// </summary>
        public static OdbcType ColumnTypeToOdbcType(ColumnType o)
        {
            // Binary and structured types collapse to Image, and any value not listed falls to
            // NVarChar. FLOAT maps to Real here, which matches the float chosen by
            // ColumnTypeToCSharpType.
            switch (o)
            {
                case ColumnType.ARRAY: return OdbcType.Image; // Not directly supported, but defined in the Odbc specification as SQL_BLOB.
                case ColumnType.BIGINT: return OdbcType.BigInt;
                case ColumnType.XMSSQLVARIANT: return OdbcType.Image;
                case ColumnType.BINARY: return OdbcType.Image;
                case ColumnType.BIT: return OdbcType.Bit;
                case ColumnType.BLOB: return OdbcType.Image;
                case ColumnType.BOOLEAN: return OdbcType.Bit;
                case ColumnType.CHAR: return OdbcType.Char;
                case ColumnType.CLOB: return OdbcType.VarChar;
                case ColumnType.DATALINK: return OdbcType.Image;
                case ColumnType.DATE: return OdbcType.Date;
                case ColumnType.DECIMAL: return OdbcType.Decimal;
                case ColumnType.DISTINCT: return OdbcType.Image;
                case ColumnType.DOUBLE: return OdbcType.Double;
                case ColumnType.FLOAT: return OdbcType.Real;
                case ColumnType.INTEGER: return OdbcType.Int;
                case ColumnType.JAVA_OBJECT: return OdbcType.Image;
                case ColumnType.LONGNVARCHAR: return OdbcType.NText;
                case ColumnType.LONGVARBINARY: return OdbcType.Image;
                case ColumnType.LONGVARCHAR: return OdbcType.Text;
                case ColumnType.NCHAR: return OdbcType.NChar;
                case ColumnType.NCLOB: return OdbcType.NText;
                case ColumnType.NULL: return OdbcType.NVarChar; // There is no "NULL" type in ODBC. Default to string.
                case ColumnType.NUMERIC: return OdbcType.Double;
                case ColumnType.NVARCHAR: return OdbcType.NVarChar;
                case ColumnType.OTHER: return OdbcType.Image;
                case ColumnType.REAL: return OdbcType.Real;
                case ColumnType.REF: return OdbcType.Image;
                case ColumnType.ROWID: return OdbcType.BigInt;
                case ColumnType.SMALLINT: return OdbcType.SmallInt;
                case ColumnType.SQLXML: return OdbcType.NVarChar;
                case ColumnType.STRUCT: return OdbcType.Image;
                case ColumnType.TIME: return OdbcType.Time;
                case ColumnType.TIMESTAMP: return OdbcType.DateTime;
                case ColumnType.TINYINT: return OdbcType.TinyInt;
                case ColumnType.VARBINARY: return OdbcType.Image;
                case ColumnType.VARCHAR: return OdbcType.VarChar;
                case ColumnType.XDB2BLOB: return OdbcType.Image; // DB2 Specific enumeration, not supported in ODBC.
                case ColumnType.XDB2CLOB: return OdbcType.Text; // DB2 Specific enumeration, not supported in ODBC.
                case ColumnType.XDB2DBCLOB: return OdbcType.Text; //  DB2 Specific enumeration, not supported in ODBC.
                case ColumnType.XMSSQLNTEXT: return OdbcType.NText;
                case ColumnType.XMSSQLUNIQUEIDENTIFIER: return OdbcType.UniqueIdentifier;
                case ColumnType.XPOSTGRESTIME: return OdbcType.Time;
                default: return OdbcType.NVarChar;
            }
        }

    }
}
