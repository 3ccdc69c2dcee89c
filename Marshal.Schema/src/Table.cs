/*
 * Extends the base table schema with a table's indexes and its inbound and outbound foreign keys.
 * Columns, indexes and foreign keys are loaded lazily and separately through the owning schema's
 * loader, with one flag per part. The table-level loaded state becomes true only once all three
 * parts are in. After loading, name and column lookups over the indexes answer uniqueness and key
 * questions. The same data is rendered as an HTML documentation fragment with an embedded relation
 * image, written as XML, cloned, or turned into JSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Runtime;
using System.Xml;
using SYVAZO.JSON;
using Marshal.Schema.VisualizeRelations;

namespace Marshal.Schema
{
    /// <summary>
    /// A database table whose columns come from the base class; indexes and foreign keys are held
    /// here and filled by the schema loader through AddIndex, AddFkIn and AddFkOut.
    /// </summary>
    public class Table : TableSchema
    {
        #region Public constants to be used as keys to access data in the JSONObject class

        /// <summary>
        /// Key to access the array of Index objects
        /// </summary>
        public const string KeyIndexes = "indexes";
        /// <summary>
        /// Key to access the array of ForeignKeys In objects
        /// </summary>
        public const string KeyFkIn = "fkIn";
        /// <summary>
        /// Key to access the array of ForeignKeys Out objects
        /// </summary>
        public const string KeyFkOut = "fkOut";

        #endregion

        /// <summary>
        /// Per-part load flags; the inherited _loaded flag is set only when all three of these are
        /// true, so loading one part never marks the whole table loaded.
        /// </summary>
        private Boolean _columnsLoaded = false;
        private Boolean _indexesLoaded = false;
        private Boolean _foreignKeysLoaded = false;

        public Boolean ColumnsLoaded => _columnsLoaded;
        public Boolean IndexesLoaded => _indexesLoaded;
        public Boolean ForeignKeysLoaded => _foreignKeysLoaded;

        /// <summary>
        /// Each index is stored here under its name and under its lowercased name, so this map can
        /// hold up to twice as many entries as Indexes.
        /// </summary>
        public Dictionary<string, Index> IndexFinder => _indexFinder;

        private List<Index> _indexes = new List<Index>();
        private List<ForeignKey> _fkIn = new List<ForeignKey>();
        private List<ForeignKey> _fkOut = new List<ForeignKey>();
        private Dictionary<string, Index> _indexFinder = new Dictionary<string, Index>();

        public Table(DBSchema dbSchema, string name, string tableCat, string tableSchem, Boolean load)
          : base(dbSchema, name, tableCat, tableSchem, load)
        {
        }

        #region Loaders

        /// <summary>
        /// Full load: the columns, then indexes and foreign keys follow, because both refer to
        /// columns. Parts already loaded on their own are not loaded again. Nothing happens if the
        /// table is already loaded.
        /// </summary>
        public override void Load()
        {
            // If columns were loaded on their own earlier, LoadColumns returns at once, so only
            // the missing parts reach the loader.
            if (!_loaded)
            {
                LoadColumns();
                LoadIndexes();
                LoadForeignKeys();
            }
        }

        /// <summary>
        /// Loads the columns only
        /// </summary>
        public void LoadColumns()
        {
            if (!_columnsLoaded)
            {
                // The flag is set only after the loader returns, so if the loader throws, the flag
                // stays false and the next call tries again.
                DBSchema.SchemaLoader.LoadColumns(this);
                _columnsLoaded = true;
                // Runs after every part load, so whichever of the three loaders finishes last is
                // the one that sets _loaded.
                if (_columnsLoaded && _indexesLoaded && _foreignKeysLoaded)
                    _loaded = true;
            }
        }

        /// <summary>
        /// Loads the indexes only
        /// </summary>
        public void LoadIndexes()
        {
            if (!_indexesLoaded)
            {
                // Index rows name columns, so the columns must be present before the loader
                // resolves them.
                if (!_columnsLoaded)
                    LoadColumns();
                DBSchema.SchemaLoader.LoadIndexes(this);
                _indexesLoaded = true;
                if (_columnsLoaded && _indexesLoaded && _foreignKeysLoaded)
                    _loaded = true;
            }
        }

        /// <summary>
        /// Loads the foreign keys In and Out only
        /// </summary>
        public void LoadForeignKeys()
        {
            if (!_foreignKeysLoaded)
            {
                // Same reasoning as for indexes: foreign key rows refer to this table's columns.
                if (!_columnsLoaded)
                    LoadColumns();
                DBSchema.SchemaLoader.LoadForeignKeys(this);
                _foreignKeysLoaded = true;
                if (_columnsLoaded && _indexesLoaded && _foreignKeysLoaded)
                    _loaded = true;
            }
        }

        /// <summary>
        /// Clears everything a load fills, lookups and per-part flags included (the loaders add
        /// foreign keys and merge index rows by name), so the reload leaves the table as a first load would.
        /// </summary>
        public override void Refresh()
        {
            Columns.Clear();
            ColumnFinder.Clear();
            Indexes.Clear();
            IndexFinder.Clear();
            FkIn.Clear();
            FkOut.Clear();
            // The flags must be reset before Load, because Load and each part loader return
            // without work while their flag is true.
            _columnsLoaded = _indexesLoaded = _foreignKeysLoaded = _loaded = false;
            Load();
        }
        #endregion

        #region Properties

        public List<Index> Indexes => _indexes;
        public List<ForeignKey> FkIn => _fkIn;
        public List<ForeignKey> FkOut => _fkOut;
        #endregion

        public void AddIndex(Index idx)
        {
            // The back-reference is set before the index is stored, so lookups never return an
            // index that is not yet bound to this table.
            idx.Table = this;
            Indexes.Add(idx);
            try
            {
                // The indexer overwrites, so a second index with the same name replaces the first
                // in the lookup but both stay in Indexes. A null name throws here; the exception
                // is swallowed, and the index stays listed but cannot be found by name.
                _indexFinder[idx.Name] = idx;
                _indexFinder[idx.Name.ToLower()] = idx;
            }
            catch (Exception)
            {

            }
        }

        public void AddFkIn(ForeignKey fk)
        {
            FkIn.Add(fk);
        }

        public void AddFkOut(ForeignKey fk)
        {
            FkOut.Add(fk);
        }

        public Index FindIndex(string name, Boolean ignoreCase)
        {
            // With ignoreCase, the lowercased key is tried first, then the exact key. Because
            // lowercased keys are always stored, an exact search for "pk_orders" also finds an
            // index named "PK_ORDERS". The reverse is not true: searching "PK_ORDERS" without
            // ignoreCase finds an index named "pk_orders" only through its exact entry.
            return ignoreCase && name != null && IndexFinder.ContainsKey(name.ToLower()) ? IndexFinder[name.ToLower()] : (IndexFinder.ContainsKey(name) ? IndexFinder[name] : null);
        }

        /// <summary>
        /// Comparison for List.Sort that orders indexes by column count ascending, so a one-column
        /// index sorts before a three-column one; ties keep no defined order.
        /// </summary>
        public static int IndexSortByLength(Index i1, Index i2) { return i1.Columns.Count.CompareTo(i2.Columns.Count); }

        /// <summary>
        /// Finds a list of indexes that contain a particular column
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public List<Index> FindIndexByColumn(string columnName)
        {
            // Matching uses string.Compare, so it is case-sensitive. The break makes each index
            // appear at most once even if it lists the column twice.
            List<Index> list = new List<Index>();
            foreach (Index idx in Indexes)
                foreach (Column col in idx.Columns)
                    if (string.Compare(col.Name, columnName) == 0)
                    {
                        list.Add(idx);
                        break;
                    }
            return list;
        }

        public List<Index> UniqueIndexes()
        {
            // An index counts as unique when NonUnique is exactly 0; any other value goes to
            // NonUniqueIndexes, so the two lists split Indexes with no overlap.
            List<Index> list = new List<Index>();
            foreach (Index idx in Indexes)
                if (idx.NonUnique == 0)
                    list.Add(idx);
            return list;
        }

        public List<Index> NonUniqueIndexes()
        {
            List<Index> list = new List<Index>();
            foreach (Index idx in Indexes)
                if (idx.NonUnique != 0)
                    list.Add(idx);
            return list;
        }

        public Boolean IsColumnUnique(string columnName)
        {
            // Only single-column unique indexes count, so a column covered only by a composite
            // unique index, such as (a, b), returns false.
            foreach (Index idx in Indexes)
                if (idx.NonUnique == 0 && idx.Columns.Count == 1 && string.Compare(idx.Columns[0].Name, columnName) == 0)
                    return true;
            return false;
        }

        public Boolean IsColumnPk(string columnName)
        {
            // Same test as IsColumnUnique plus IndexType equal to 1, so a column in a composite
            // key returns false.
            foreach (Index idx in Indexes)
                if (idx.IndexType == 1 && idx.NonUnique == 0 && idx.Columns.Count == 1 && string.Compare(idx.Columns[0].Name, columnName) == 0)
                    return true;
            return false;
        }

        #region Object Methods

        public override string ToString()
        {
            return NameWithSchema(true);
        }
        #endregion

        #region Visualization

        public override string Documentation()
        {
            // Builds the fragment line by line and joins it with CRLF; each section is emitted
            // only when its list is non-empty.
            List<string> liste = new List<string>();
            liste.Add(string.Format("<div class=\"db-table-container\">"));
            liste.Add(string.Format("<div class=\"db-table-documentation\">"));
            liste.Add(string.Format("<p id=\"{0}\" class=\"db-table\">{1}</p>", DBSchema.DocumentationElementId(this), NameWithSchema(false)));
            if (Columns.Count > 0)
            {
                liste.Add(string.Format("<div class=\"db-table-columns-outer-container section-container\">"));
                liste.Add(string.Format("<p class=\"db-table-columns-title\">Columns</p>"));
                liste.Add(string.Format("<div class=\"db-table-columns-inner-container\">"));
                foreach (Column col in Columns)
                {
                    liste.Add(col.Documentation());
                }
                liste.Add(string.Format("</div> <!-- db-table-columns-inner-container -->"));
                liste.Add(string.Format("</div> <!-- db-table-columns-outer-container -->"));
            }
            if (Indexes.Count > 0)
            {
                liste.Add(string.Format("<div class=\"db-table-indexes-outer-container section-container\">"));
                liste.Add(string.Format("<p class=\"db-table-indexes-title\">Indexes</p>"));
                liste.Add(string.Format("<div class=\"db-table-indexes-inner-container\">"));
                foreach (Index idx in Indexes)
                {
                    liste.Add(idx.Documentation());
                }
                liste.Add(string.Format("</div> <!-- db-table-indexes-inner-container -->"));
                liste.Add(string.Format("</div> <!-- db-table-indexes-outer-container -->"));
            }
            if (FkOut.Count > 0)
            {
                liste.Add(string.Format("<div class=\"db-table-fkout-outer-container section-container\">"));
                liste.Add(string.Format("<p class=\"db-table-fkout-title\">Foreign keys</p>"));
                liste.Add(string.Format("<div class=\"db-table-fkout-inner-container\">"));
                foreach (ForeignKey fkout in FkOut)
                {
                    // Foreign keys lacking either table are skipped, but the section heading and
                    // containers are already written, so a section can appear empty.
                    if (fkout != null && fkout.FkTable != null && fkout.PkTable != null)
                    {
                        liste.Add(fkout.Documentation());
                    }
                }
                liste.Add(string.Format("</div> <!-- db-table-fkout-inner-container -->"));
                liste.Add(string.Format("</div> <!-- db-table-fkout-outer-container -->"));
            }
            if (FkIn.Count > 0)
            {
                liste.Add(string.Format("<div class=\"db-table-fkin-outer-container section-container\">"));
                liste.Add(string.Format("<p class=\"db-table-fkin-title\">Inbound Foreign keys</p>"));
                liste.Add(string.Format("<div class=\"db-table-fkin-inner-container\">"));
                foreach (ForeignKey fkin in FkIn)
                {
                    if (fkin != null && fkin.FkTable != null && fkin.PkTable != null)
                    {
                        liste.Add(fkin.Documentation());
                    }
                }
                liste.Add(string.Format("</div> <!-- db-table-fkin-inner-container -->"));
                liste.Add(string.Format("</div> <!-- db-table-fkin-outer-container -->"));
            }
            liste.Add(string.Format("</div> <!-- db-table-documentation -->"));
            liste.Add(string.Format("<div class=\"db-table-image section-container\">"));
            // The image is drawn only when the table has any foreign key. The graph is laid out on
            // a 1024 by 1024 white surface, rendered to a bitmap, saved as PNG into memory and
            // inlined as a base64 data URI.
            if (FkOut.Count > 0 || FkIn.Count > 0)
            {
                try
                {
                    VisualizeRelations.Graph graph = new VisualizeRelations.Graph
                    {
                        Location = new System.Drawing.Point(0, 0),
                        Size = new System.Drawing.Size(1024, 1024),
                        BackColor = System.Drawing.Color.White
                    };
                    graph.Display(this, VisualizeRelations.Graph.DrawingMode.ERD, false);
                    using (System.Drawing.Bitmap bm = GraphImage.GraphContentAsBitmap(graph))
                    {
                        using (System.IO.MemoryStream stm = new System.IO.MemoryStream())
                        {
                            GraphImage.Save(bm, System.Drawing.Imaging.ImageFormat.Png, stm);
                            liste.Add(string.Format("<img class=\"db-table-fk-image\" src=\"data:image/png;base64,{0}\" alt=\"Foreign keys\" title=\"Foreign keys\" />", Convert.ToBase64String(stm.ToArray())));
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            liste.Add(string.Format("</div> <!-- db-table-image -->"));
            liste.Add(string.Format("</div> <!-- db-table-container -->"));
            liste.Add(string.Format("<div class=\"db-table-delimiter\"></div>"));
            return string.Join("\r\n", liste.ToArray());
        }
        #endregion

        #region XML Serialize

        /// <summary>
        /// Writes a standalone XML document. Unlike the writer overload, it includes the schema's
        /// connection string. Both overloads write only the table attributes and its columns, not
        /// indexes or foreign keys.
        /// </summary>
        public override void Save(string fileName)
        {
            using XmlTextWriter w = new XmlTextWriter(fileName, Encoding.UTF8);
            w.Formatting = System.Xml.Formatting.Indented;
            w.WriteStartDocument();
            w.WriteStartElement("MS", "Table", "http://www.vendor.example/Marshal/Schema");
            w.WriteElementString("MS", "Name", "http://www.vendor.example/Marshal/Schema", this.Name);
            w.WriteElementString("MS", "ConnectionString", "http://www.vendor.example/Marshal/Schema", this.DBSchema.ConnectionString);
            w.WriteElementString("MS", "Cat", "http://www.vendor.example/Marshal/Schema", this.Cat);
            w.WriteElementString("MS", "Schem", "http://www.vendor.example/Marshal/Schema", this.Schem);
            w.WriteElementString("MS", "Loaded", "http://www.vendor.example/Marshal/Schema", this.Loaded.ToString());
            w.WriteStartElement("MS", "Columns", "http://www.vendor.example/Marshal/Schema");
            foreach (Column column in Columns)
            {
                column.Save(w);
            }
            w.WriteEndElement();
            w.WriteEndElement();
            w.WriteEndDocument();
            // Flush and Close run before the using declaration disposes the writer at the end of
            // the method; disposing an already closed writer has no further effect.
            w.Flush();
            w.Close();
        }

        public override void Save(XmlTextWriter writer)
        {
            // Writes just the Table element into a document the caller has already opened and will
            // end, so this can be nested inside a larger schema document.
            writer.WriteStartElement("MS", "Table", "http://www.vendor.example/Marshal/Schema");
            writer.WriteElementString("MS", "Name", "http://www.vendor.example/Marshal/Schema", Name);
            writer.WriteElementString("MS", "Cat", "http://www.vendor.example/Marshal/Schema", Cat);
            writer.WriteElementString("MS", "Schem", "http://www.vendor.example/Marshal/Schema", Schem);
            writer.WriteElementString("MS", "Loaded", "http://www.vendor.example/Marshal/Schema", Loaded.ToString());
            writer.WriteStartElement("MS", "Columns", "http://www.vendor.example/Marshal/Schema");
            foreach (Column column in Columns)
            {
                column.Save(writer);
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
        #endregion

        public override TableSchema Clone(string alias = null)
        {
            // The copy is created with load false, and its part flags start false. CopyCommon in
            // the base class copies the shared state, such as the columns, and applies the alias.
            Table table = new Table(DBSchema, Name, Cat, Schem, false);
            CopyCommon(table, alias);
            // Foreign keys are cloned without a table argument, so they keep whatever table
            // references they hold.
            foreach (ForeignKey fkIn in FkIn)
                table.AddFkIn(fkIn.Clone());
            foreach (ForeignKey fkOut in FkOut)
                table.AddFkOut(fkOut.Clone());
            // Indexes are cloned against the new table, and AddIndex rebinds them and rebuilds the
            // clone's name lookup.
            foreach (Index index in Indexes)
                table.AddIndex(index.Clone(table));
            return table;
        }

        public override SYVAZO.JSON.JSONObject ToJson()
        {
            // Extends the base JSON with three arrays stored under the key constants above; each
            // Put returns the object, which lets the three be chained.
            JSONObject json = base.ToJson();
            JSONArray jsonIndexes = new JSONArray();
            foreach (Index idx in Indexes)
                jsonIndexes.Put(idx.ToJson());
            JSONArray jsonFkIN = new JSONArray();
            foreach (ForeignKey fk in FkIn)
                jsonFkIN.Put(fk.ToJson());
            JSONArray jsonFkOut = new JSONArray();
            foreach (ForeignKey fk in FkOut)
                jsonFkOut.Put(fk.ToJson());
            json.Put(KeyIndexes, jsonIndexes).Put(KeyFkIn, jsonFkIN).Put(KeyFkOut, jsonFkOut);
            return json;
        }
    }
}
