/*
 * Views reuse the column loading, lookup and JSON handling of TableSchema, and add XML saving and
 * HTML documentation. Save(fileName) writes a complete standalone XML document, while Save(writer)
 * writes only the View element into a writer the caller has already opened, so several views can
 * be nested in one document. Each column writes its own element or HTML fragment inside the view's
 * columns section.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SYVAZO.JSON;

namespace Marshal.Schema
{
    /// <summary>
    /// Contains information about the schema of a database view.
    /// </summary>
    public class View : TableSchema
    {
        /// <summary>
        /// Construct the View object.
        /// </summary>
        /// <param name="dbSchema">The containing database schema.</param>
        /// <param name="name">The name of the view</param>
        /// <param name="tableCat">The catalog to which the view belongs, if applicable.</param>
        /// <param name="tableSchem">The schema to which the view belongs, if applicable.</param>
        /// <param name="load">True to load columns now.  False to wait until Load() is called.</param>
        public View(DBSchema dbSchema, string name, string tableCat, string tableSchem, bool load) : base(dbSchema, name, tableCat, tableSchem, load)
        {
        }

        /// <summary>
        /// Save the object to the specified file.
        /// </summary>
        public override void Save(string fileName)
        {
            using System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(fileName, Encoding.UTF8);
            writer.Formatting = System.Xml.Formatting.Indented;
            writer.WriteStartDocument();
            writer.WriteStartElement("MS", "View", "http://www.vendor.example/Marshal/Schema");
            writer.WriteElementString("MS", "Name", "http://www.vendor.example/Marshal/Schema", Name);
            // Only the file form writes ConnectionString, and it reads it through DBSchema, so
            // DBSchema must not be null here.
            writer.WriteElementString("MS", "ConnectionString", "http://www.vendor.example/Marshal/Schema", DBSchema.ConnectionString);
            // Cat and Schem come from getters that turn an empty string into null.
            writer.WriteElementString("MS", "Cat", "http://www.vendor.example/Marshal/Schema", Cat);
            writer.WriteElementString("MS", "Schem", "http://www.vendor.example/Marshal/Schema", Schem);
            // bool.ToString gives "True" or "False".
            writer.WriteElementString("MS", "Loaded", "http://www.vendor.example/Marshal/Schema", Loaded.ToString());
            writer.WriteStartElement("MS", "Columns", "http://www.vendor.example/Marshal/Schema");

            foreach (Column col in Columns)
            {
                // Each column writes into the same writer, so its element ends up nested inside
                // Columns.
                col.Save(writer);
            }

            // The first end call closes Columns and the second closes View.
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// Save the object to the writer.
        /// </summary>
        public override void Save(System.Xml.XmlTextWriter writer)
        {
            // No document start, end, flush or close happens here; the caller owns the writer and
            // the enclosing document.
            writer.WriteStartElement("MS", "View", "http://www.vendor.example/Marshal/Schema");
            writer.WriteElementString("MS", "Name", "http://www.vendor.example/Marshal/Schema", Name);
            writer.WriteElementString("MS", "Cat", "http://www.vendor.example/Marshal/Schema", Cat);
            writer.WriteElementString("MS", "Schem", "http://www.vendor.example/Marshal/Schema", Schem);
            writer.WriteElementString("MS", "Loaded", "http://www.vendor.example/Marshal/Schema", Loaded.ToString());
            writer.WriteStartElement("MS", "Columns", "http://www.vendor.example/Marshal/Schema");

            foreach (Column col in Columns)
            {
                col.Save(writer);
            }

            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// The result is identical to a table's JSON (name, catalog, schema, alias, columns) and
        /// carries no marker that this is a view.
        /// </summary>
        public override JSONObject ToJson()
        {
            return base.ToJson();
        }

        public override string Documentation()
        {
            List<string> lines = new List<string>();

            lines.Add($"<div class=\"db-view-container section-container\">");
            // The paragraph id comes from DBSchema, so DBSchema must be set before documenting.
            lines.Add($"<p id=\"{DBSchema.DocumentationElementId(this)}\" class=\"db-view\">{NameWithSchema(false)}</p>");

            // With zero columns only three lines are produced; with two columns there are 3 + 3 +
            // 2 + 2 = 10 lines.
            if (Columns.Count > 0)
            {
                lines.Add($"<div class=\"db-view-columns-outer-container section-container\">");
                lines.Add($"<p class=\"db-view-columns-title\">Columns</p>");
                lines.Add($"<div class=\"db-view-columns-inner-container\">");

                foreach (Column col in Columns)
                {
                    lines.Add(col.Documentation());
                }

                lines.Add($"</div> <!-- db-view-columns-inner-container -->");
                lines.Add($"</div> <!-- db-view-columns-outer-container -->");
            }

            lines.Add($"</div> <!-- db-view-container -->");

            // Lines are joined with CRLF, and there is no trailing newline.
            return string.Join("\r\n", lines.ToArray());
        }
    }
}
