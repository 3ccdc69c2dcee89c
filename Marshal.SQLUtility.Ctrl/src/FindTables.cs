using System.Collections.Generic;
using System.Data.Odbc;
using Marshal.Schema;

namespace Marshal.SQLUtility.Ctrl
{
    /// <summary>
    /// Finds tables by the values their columns hold.
    /// </summary>
    public class FindTables
    {
        public enum FindTableOperator { HasAll, HasAny }

        /// <summary>
        /// Whether the table's columns hold all (HasAll) or any (HasAny) of the values: a value is
        /// found when some column of some row equals it.
        /// </summary>
        public static bool IsMatch(OdbcConnection conn, Table table, List<string> values, FindTableOperator op)
        {
            foreach (string value in values)
            {
                bool found = Contains(conn, table, value);
                if (found && op == FindTableOperator.HasAny)
                {
                    return true;
                }
                if (!found && op == FindTableOperator.HasAll)
                {
                    return false;
                }
            }
            return op == FindTableOperator.HasAll && values.Count > 0;
        }

        /// <summary>
        /// One query per column, so a column the database cannot compare (or a table it cannot
        /// read) counts as not holding the value and the search goes on.
        /// </summary>
        static bool Contains(OdbcConnection conn, Table table, string value)
        {
            foreach (Column column in table.Columns)
            {
                QryData data = FindDataControl.ComparableValue(column, value);
                if (data != null)
                {
                    try
                    {
                        using (OdbcCommand cmd = new OdbcCommand("SELECT COUNT(*) FROM " + table.NameWithSchema(true) + " WHERE " + column.QuotedName + " = ?", conn))
                        {
                            cmd.Parameters.Add("value", data.GetOdbcType()).Value = data.Value;
                            if (System.Convert.ToInt64(cmd.ExecuteScalar()) > 0)
                            {
                                return true;
                            }
                        }
                    }
                    catch (OdbcException)
                    {
                    }
                }
            }
            return false;
        }
    }
}
