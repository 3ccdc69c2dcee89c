/*
 * Covers helpers of the SYVAZO utility library: JSON rendered as XML with XPath hits mapped back
 * to the JSON objects they came from, five hash algorithms reached by reflection, and the
 * NameHelper rules for file, path and XML names and for unique names inside a directory.
 * MappedJSONXml subclasses JSONXml only to expose the size of its protected element map, so the
 * test can check that map after each XML document is built.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using SYVAZO.Hash;
using SYVAZO.JSON;
using SYVAZO.Utilities;
using Xunit;

namespace Marshal.Tests.SYVAZO
{
    public class UtilityTests
    {
        class MappedJSONXml : JSONXml
        {
            public MappedJSONXml(JSONObject json) : base(json) { }
            /// <summary>
            /// Reads the protected _objectMap, which ties XML elements back to the JSON they were
            /// built from.
            /// </summary>
            public int Mapped => _objectMap.Count;
        }

        [Fact]
        public void JSONXmlSelectsObjectsBack()
        {
            var json = new JSONObject("{\"team\": {\"name\": \"a b\", \"member\": [{\"id\": 1}, {\"id\": 2}], \"1st key\": \"v\"}}");
            var xml = new MappedJSONXml(json);
            XmlDocument doc = xml.ToXml("my doc");
            // The root name is made a valid element name, the space becoming an underscore; the
            // leading digit of "1st key" likewise becomes _st_key.
            Assert.Equal("my_doc", doc.DocumentElement.Name);
            Assert.Equal("v", doc.SelectSingleNode("/my_doc/team/_st_key").InnerText);
            // SelectSingleNode builds its own document under the default root jsondoc and gives
            // back the very JSONObject instance.
            Assert.Same(json.GetJSONObject("team"), xml.SelectSingleNode("/jsondoc/team"));
            // Every document replaces the element map of the one before.
            Assert.Equal(3, xml.Mapped);
            // name holds a string, not an object, so there is no mapped JSON to return;
            // SelectNodes gives a single null entry for it further down.
            Assert.Null(xml.SelectSingleNode("team/name"));
            JSONArray members = xml.SelectNodes("team/member");
            // Relative paths work with SelectNodes, and the two member elements come back as a
            // JSONArray in document order.
            Assert.Equal(2, members.GetJSONObject(1).GetInt("id"));
            Assert.Equal(new object[] { null }, xml.SelectNodes("team/name").ToArray());
            // ToString writes the XML with a UTF-8 declaration and no indentation.
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?><jsondoc><team><name>a b</name><member><id>1</id></member>", xml.ToString());
            Assert.Equal(3, xml.Mapped);
            // A top-level array becomes repeated json elements under jsondoc.
            Assert.Equal("<jsondoc><json><x>1</x></json><json><x>2</x></json></jsondoc>",
                new JSONXml(new JSONArray("[{\"x\":1},{\"x\":2}]")).ToXml().OuterXml);
        }

        [Theory]
        [InlineData("MD5", "900150983CD24FB0D6963F7D28E17F72")]
        [InlineData("SHA1", "A9993E364706816ABA3E25717850C26C9CD0D89D")]
        [InlineData("SHA256", "BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD")]
        [InlineData("SHA384", "CB00753F45A35E8BB5A03D699AC65007272C32AB0EDED1631A8B605A43FF5BED8086072BA1E7CC2358BAECA134C825A7")]
        [InlineData("SHA512", "DDAF35A193617ABACC417349AE20413112E6FA4E89A97EA20A9EEEE64B55D39A2192992A274FC1A836BA3C23A3FEEBBD454D4423643CE80E2A9AC94FA54CA49F")]
        public void HashesOfBytesStreamsAndFiles(string algorithm, string digest)
        {
            // Each algorithm is a class in SYVAZO.Hash found by name in MD5's assembly, and the
            // lambda picks its static CalculateHash overload by the argument's runtime type.
            Type type = typeof(MD5).Assembly.GetType("SYVAZO.Hash." + algorithm);
            Func<object, string> hash = arg => (string)type.GetMethod("CalculateHash", new[] { arg.GetType() }).Invoke(null, new[] { arg });
            byte[] abc = Encoding.ASCII.GetBytes("abc");
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(file, abc);
                // The same three bytes hashed from an array, a path string and a FileInfo give the
                // same uppercase hex digest.
                Assert.Equal(digest, hash(abc));
                Assert.Equal(digest, hash(file));
                Assert.Equal(digest, hash(new FileInfo(file)));
                using (var stream = new MemoryStream(Encoding.ASCII.GetBytes("xabc")))
                {
                    // The stream is positioned past its first byte, so the digest matches only if
                    // hashing starts at the current position rather than at zero.
                    stream.Position = 1;
                    // Looks up the Stream overload directly instead of going through the lambda.
                    Assert.Equal(digest, (string)type.GetMethod("CalculateHash", new[] { typeof(Stream) }).Invoke(null, new object[] { stream }));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SafeNames()
        {
            // Runs of whitespace collapse to one space, and trailing dots and spaces are trimmed.
            Assert.Equal("a b", NameHelper.SafeName("  a \t b.. "));
            // Reserved device names get an underscore appended, whatever their case.
            Assert.Equal("CON_", NameHelper.SafeName("CON"));
            Assert.Equal("lpt1_", NameHelper.SafeName("lpt1"));
            Assert.Equal("ab", NameHelper.SafeName("a\0b"));
            // An empty result gives the fallback when one is passed; without one, "..." trims to
            // an empty string.
            Assert.Equal("fallback", NameHelper.SafeName("", "fallback"));
            Assert.Equal("", NameHelper.SafeName("..."));
            // SafePath cleans each segment on its own: "a." loses the dot, " nul" loses the space
            // and gains an underscore.
            Assert.Equal("/a/nul_/b", NameHelper.SafePath("/a./ nul/b"));
            Assert.Equal("a/b", NameHelper.RemoveInvalidPathChars("a\0/b"));
            Assert.Equal("_a_b", NameHelper.MakeValidXmlElementName("1a b"));
            Assert.False(NameHelper.IsValidXmlElementName("a:b"));
            // Characters not valid in element names, here the colon, the control character and the
            // dot, are dropped rather than replaced.
            Assert.Equal("ab", NameHelper.CleanInvalidXmlChars("a:b\u0001."));
        }

        [Fact]
        public void UniqueNames()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            try
            {
                File.WriteAllText(Path.Combine(dir.FullName, "report.txt"), "");
                File.WriteAllText(Path.Combine(dir.FullName, "report_001.txt"), "");
                Directory.CreateDirectory(Path.Combine(dir.FullName, "a.b"));
                // report.txt and report_001.txt exist, so the next free suffix _002 goes before
                // the extension.
                Assert.Equal("report_002.txt", NameHelper.UniqueFileName(dir, "report.txt"));
                // For directories the suffix goes after the whole name, dot included.
                Assert.Equal("a.b_001", NameHelper.UniqueDirectoryName(dir, "a.b"));
                Assert.Equal("new.txt", NameHelper.UniqueFileName(dir, "new.txt"));
                // A name that cleans to nothing falls back to a GUID.
                Assert.True(Guid.TryParse(NameHelper.UniqueFileName(dir, "..."), out _));
            }
            finally
            {
                dir.Delete(true);
            }
        }
    }
}
