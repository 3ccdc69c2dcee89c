/*
 * Checks SchemaMngr's hooks and registry: a BeforeSchemaAdded hook that can refuse an add, a load
 * delegate whose result decides whether the manager loads tables itself, the removal and added
 * events fired when one schema replaces another, and a removal that waits for an add still
 * loading. It also checks that SchemaLoader's Encode and Decode round-trip a string.
 */
using System.Collections.Generic;
using System.Threading;
using Marshal.Schema;
using SYVAZO.JSON;
using Xunit;

namespace Marshal.Tests.Schema
{
    public class SchemaMngrTests
    {
        [Fact]
        public void HooksVetoReplaceRemoveAndDelegatedLoad()
        {
            string json = SchemaData.Json;
            bool delegated = false;
            // The load delegate returns its assignment's value, true, and the second hook returns
            // false, so this first add is refused before the delegate runs.
            SchemaMngr m = new SchemaMngr((s, all) => delegated = true, cs => false);
            Assert.Null(m.AddSchema(json));
            Assert.False(delegated);
            Assert.Empty(m.Schemas);

            m.BeforeSchemaAdded = null;
            // With the hook gone, the delegate runs and returns true, and the manager then loads
            // no tables itself.
            Assert.Empty(m.AddSchema(json).Tables);
            Assert.True(delegated);

            // A delegate returning false lets the manager load the six cached tables itself.
            m = new SchemaMngr((s, all) => false);
            DBSchema first = m.AddSchema(json);
            Assert.Equal(6, first.Tables.Count);
            // Adding the same connection string again gives back the schema already registered.
            Assert.Same(first, m.AddSchema(json));

            List<string> log = new List<string>();
            m.AfterSchemaRemoved = cs => log.Add("-" + cs);
            m.AfterSchemaAdded = cs => log.Add("+" + cs);
            DBSchema other = new DBSchema(new CachedSchemaLoader(new JSONObject(json)));
            // A new DBSchema under a taken connection string replaces the old one, with the
            // removal hook firing before the added hook.
            Assert.Same(other, m.AddSchema(other));
            Assert.Same(other, m.FindSchema(first.ConnectionString));
            Assert.Equal(new[] { "-" + first.ConnectionString, "+" + first.ConnectionString }, log);

            m.AddSchema(new DBSchema(new CachedSchemaLoader(new JSONObject("{\"connectionString\":\"DSN=x\"}"))));
            m.RemoveSchema(first.ConnectionString);
            Assert.Equal(new[] { "DSN=x" }, m.Schemas.Keys);
            // RemoveSchema(null) clears every schema.
            m.RemoveSchema(null);
            Assert.Empty(m.Schemas);
        }

        [Fact]
        public void RemoveWaitsForAnAddInProgress()
        {
            using (ManualResetEventSlim loading = new ManualResetEventSlim(), release = new ManualResetEventSlim())
            {
                SchemaMngr m = new SchemaMngr((s, all) => { loading.Set(); release.Wait(); return true; });
                Thread add = new Thread(() => m.AddSchema(SchemaData.Json)), clear = new Thread(() => m.RemoveSchema(null));
                add.Start();
                loading.Wait();
                clear.Start();
                // The clear thread is still blocked 300 ms after starting, while the add's
                // delegate waits for release.
                Assert.False(clear.Join(300));
                release.Set();
                add.Join();
                clear.Join();
                // The removal runs once the add is done, so the schema just added is cleared too.
                Assert.Empty(m.Schemas);
            }
        }

        [Fact]
        public void EncodeDecodeRoundTrip()
        {
            string encoded = SchemaLoader.Encode("pä ss;word");
            // Encoding the same text twice gives two different strings that both decode back; null
            // decodes to an empty string.
            Assert.NotEqual(encoded, SchemaLoader.Encode("pä ss;word"));
            Assert.Equal("pä ss;word", SchemaLoader.Decode(encoded));
            Assert.Equal("", SchemaLoader.Decode(SchemaLoader.Encode(null)));
        }
    }
}
