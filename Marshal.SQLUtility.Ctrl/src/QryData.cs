/*
 * Holds one value with a separately declared Type, maps that type to an ODBC parameter type, and
 * renders the value as text, either for display or as a SQL literal. Every method branches on
 * DataType, not on the runtime type of Value, so the two must be kept consistent by whoever sets
 * them. When DataType is DateTime, both text methods cast Value to DateTime.
 */
using System;
using System.Data.Odbc;

namespace Marshal.SQLUtility.Ctrl
{
    public class QryData
    {
        private object _value;
        private Type _dataType;

        public QryData()
        {
        }
        /// <summary>
        /// Both members are assigned as given, with no check that data actually is of type.
        /// </summary>
        public QryData( object data, Type type) {
            this.Value = data;
            this.DataType = type;
        }

        public object Value
        {
            get { return _value; }
            set { 
                _value = value;
            }
        }

        public Type DataType
        {
            get { return _dataType; }
            set { _dataType = value; }
        }

        public OdbcType GetOdbcType()
        {
            // NVarChar is the fallback, so any type not listed below (for example DBNull or byte)
            // maps to NVarChar.
            OdbcType retType = OdbcType.NVarChar;
            if( DataType == typeof(string) )
            {
                retType = OdbcType.NVarChar;
            }
            else if( DataType == typeof(Int16))
            {
                retType = OdbcType.SmallInt;
            }
            else if( DataType == typeof(Int32))
            {
                retType = OdbcType.Int;
            }
            else if( DataType == typeof(decimal))
            {
                retType = OdbcType.Decimal;
            }
            else if( DataType == typeof(Int64))
            {
                retType = OdbcType.BigInt;
            }
            else if( DataType == typeof(Byte[]))
            {
                // Byte arrays map to the ODBC Image type.
                retType = OdbcType.Image;
            }
            else if( DataType == typeof(DateTime))
            {
                retType = OdbcType.DateTime;
            }
            else if( DataType == typeof(bool))
            {
                retType = OdbcType.Bit;
            }
            else if (DataType == typeof(float))
            {
                retType = OdbcType.Real;
            }
            else if (DataType == typeof(double))
            {
                retType = OdbcType.Double;
            }
            return retType;
        }

        /// <summary>
        /// Value as string.
        /// </summary>
        public string ValueAsString()
        {
            string retValue = "";
            // A null Value only yields "NULL" when DataType is DBNull; any other DataType with a
            // null Value reaches a cast or ToString call and throws.
            if( DataType == typeof(DBNull))
            {
                retValue = "NULL";
            }
            else if( DataType == typeof(Byte[]))
            {
                retValue = "BLOB";
            }
            else if( DataType == typeof(DateTime))
            {
                // The sortable "s" pattern gives yyyy-MM-ddTHH:mm:ss regardless of the current
                // culture.
                retValue = ((DateTime)Value).ToString("s", System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                // Plain ToString uses the current culture, so under a comma-decimal culture a
                // double 1.5 is rendered as "1,5".
                retValue = Value.ToString();
            }
            return retValue;
        }

        /// <summary>
        /// Value as string with join qualifications.
        /// </summary>
        public string ValueAsJoinString()
        {
            string retValue = "";
            if (DataType == typeof(DBNull))
            {
                retValue = "NULL";
            }
            else if (DataType == typeof(Byte[]))
            {
                // Byte arrays produce an empty string, so no literal is emitted for them.
                retValue = "";
            }
            else if (DataType == typeof(DateTime))
            {
                // Same sortable format as ValueAsString, wrapped in single quotes to form a SQL
                // literal.
                retValue = "\'" + ((DateTime)Value).ToString("s", System.Globalization.CultureInfo.InvariantCulture) + "\'";
            }
            else if (DataType == typeof(string))
            {
                // Embedded quotes are doubled, so O'Brien becomes 'O''Brien'.
                retValue = "\'" + Value.ToString().Replace("\'", "\'\'") + "\'";
            }
            else if( DataType == typeof(Int16) ||
                DataType == typeof(Int32) ||
                DataType == typeof(Int64) ||
                DataType == typeof(byte) ||
                DataType == typeof(float) ||
                DataType == typeof(double) )
            {
                // Numbers are written culture-invariant, with a point as the decimal separator.
                retValue = Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                // Decimal, bool and other types land here and are quoted like strings, written
                // culture-invariant.
                retValue = "\'" + Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture).Replace("\'", "\'\'") + "\'";
            }
            return retValue;
        }
    }
}
