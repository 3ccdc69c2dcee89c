/*
 * Exercises the JSON library: parsing text into JSONObject and JSONArray and writing it back,
 * typed getters over values stored with Put, Encode and Decode of a plain class, number handling
 * under a comma culture, the JSONException raised for malformed text, comments around the data,
 * path getters that walk keys and array indexes, and indented or escaped output. Point3 is the
 * plain class for the Encode and Decode round trip; it carries strings, numbers, a DateTime,
 * bytes, an int array, a nested list of Point3 and a get-only computed Sum.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using SYVAZO.JSON;
using Xunit;

namespace Marshal.Tests.SYVAZO
{
    public class Point3
    {
        public string Name { get; set; }
        public int X { get; set; }
        public double Y { get; set; }
        public DateTime When { get; set; }
        public byte[] Data { get; set; }
        public string Missing { get; set; }
        public int[] Ids { get; set; }
        public List<Point3> Parts { get; set; }
        /// <summary>
        /// Get-only and computed from X and Y, so Decode has no setter to write it through.
        /// </summary>
        public double Sum => X + Y;
    }

    public class JsonTests
    {
        [Fact]
        public void ParseAndWriteRoundTripWithNestingAndEscapes()
        {
            string text = "{\"a\":[1,-2.5e3,\"q\\\"\\\\\\n\\u00e9\",null,true,{\"b\":[]}],\"c\":{\"d\":{}},\"big\":12345678901}";
            var o = new JSONObject(text);
            Assert.Equal(text.Replace("\\u00e9", "é").Replace("-2.5e3", "-2500"), o.ToString());
            Assert.Equal(-2500.0, o.GetJSONArray("a").GetDouble(1));
            // GetString with several keys walks a path: key a, then index 2 of that array.
            Assert.Equal("q\"\\\né", o.GetString("a", "2"));
            Assert.Equal(12345678901L, o.GetLong("big"));
            Assert.Equal(text.Replace("-2.5e3", "-2500"), new JSONArray("[" + text + "]").GetJSONObject(0).ToString(false, false));
        }

        [Fact]
        public void PutValuesComeBackThroughGetters()
        {
            var when = new DateTime(2024, 5, 6, 7, 8, 9);
            var o = new JSONObject().Put("i", 7).Put("l", 1L << 40).Put("d", 0.1).Put("b", true)
                .Put("bytes", new byte[] { 0, 255, 7 }).Put("when", when).Put("s", (string)null);
            // The indented text is parsed again, so each value has to survive being written out
            // and read back.
            var back = new JSONObject(o.ToString(true, false));
            Assert.Equal(7, back.GetInt("i"));
            Assert.Equal(1L << 40, back.GetLong("l"));
            Assert.Equal(0.1, back.GetDouble("d"));
            Assert.True(back.GetBoolean("b"));
            // Bytes and DateTime are written in a form that GetBlob and GetDateTime read back; the
            // exact text form is not checked here.
            Assert.Equal(new byte[] { 0, 255, 7 }, back.GetBlob("bytes"));
            Assert.Equal(when, back.GetDateTime("when"));
            Assert.True(back.IsNull("s"));
        }

        [Fact]
        public void EncodeAndDecodeOfAnObject()
        {
            var p = new Point3 { Name = "p\u00f1", X = 3, Y = 1.25, When = new DateTime(2020, 1, 2, 3, 4, 5), Data = new byte[] { 1, 2 },
                Ids = new[] { 4, 5 }, Parts = new List<Point3> { new Point3 { Name = "part" } } };
            // Encode, write, parse and Decode in sequence; Decode returns object and is cast, so
            // the encoded JSON has to carry enough to rebuild a Point3 with its nested parts.
            var back = (Point3)JSONObject.Decode(new JSONObject(JSONObject.Encode(p).ToString()));
            Assert.Equal(p.Name, back.Name);
            Assert.Equal(3, back.X);
            Assert.Equal(1.25, back.Y);
            Assert.Equal(p.When, back.When);
            Assert.Equal(p.Data, back.Data);
            // Missing was null in p and comes back null.
            Assert.Null(back.Missing);
            Assert.Equal(p.Ids, back.Ids);
            Assert.Equal("part", back.Parts[0].Name);
        }

        [Fact]
        public void NumbersAreCultureInvariant()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes 1.5 as 1,5, so any culture-bound formatting or parsing would break both
            // the read and the written text; the culture is put back in finally.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var o = new JSONObject("{\"d\": 1.5}").Put("e", 2.25);
                Assert.Equal(1.5, o.GetDouble("d"));
                Assert.Equal("{\"d\":1.5,\"e\":2.25}", o.ToString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Theory]
        [InlineData("")]
        [InlineData("{\"a\":}")]
        [InlineData("{\"a\":1} x")]
        [InlineData("[1,2")]
        [InlineData("{'a':1}")]
        public void InvalidTextEndsInJSONException(string text)
        {
            // Each malformed input, the empty string, a missing value, trailing text, an unclosed
            // array and single quotes included, throws JSONException with one fixed message per
            // target type.
            Assert.Equal("Input is not a valid JSONObject", Assert.Throws<JSONException>(() => new JSONObject(text)).Message);
            Assert.Equal("Input is not a valid JSONArray", Assert.Throws<JSONException>(() => new JSONArray(text)).Message);
            // Instantiate gives null for the same text instead of throwing.
            Assert.Null(JSONObject.Instantiate(text));
        }

        [Fact]
        public void CommentsAroundTheDataAreStripped()
        {
            // Starts with a byte-order mark and has line and block comments outside the data; the
            // // inside the string value stays part of the value.
            var o = new JSONObject("\uFEFF// head\n{ /* a */ \"a\": \"//not a comment\" } // tail");
            Assert.Equal("//not a comment", o.GetString("a"));
        }

        [Fact]
        public void PathGettersAndOptGetters()
        {
            var o = new JSONObject("{\"a\": {\"b\": [10, {\"c\": \"x\"}]}, \"n\": null, \"s\": \"t\"}");
            Assert.Equal(10, o.GetInt("a", "b", "0"));
            Assert.Equal("x", o.GetString("a", "b", "1", "c"));
            // Index 5 is past the end of the two-element array, and index 0 holds a number, not a
            // string: both throw.
            Assert.Throws<JSONException>(() => o.Get("a", "b", "5"));
            Assert.Throws<JSONException>(() => o.GetString("a", "b", "0"));
            // A JSON null throws from GetInt, while the Opt getters below give null for a missing
            // key, a wrong type or a broken path.
            Assert.Throws<JSONException>(() => o.GetInt("n"));
            Assert.Null(o.OptInt("missing"));
            Assert.Null(o.OptInt("s"));
            Assert.Null(o.OptJSONArray("s"));
            Assert.Null(o.OptString("a", "x", "y"));
            Assert.Null(o.OptDateTime("s"));
            // OptLong reads the 10 found at a, b, 0 as 10L.
            Assert.Equal(10L, o.OptLong("a", "b", "0"));
        }

        [Fact]
        public void IndentedAndEscapedOutput()
        {
            var o = new JSONObject().Put("k", "é\u2028\t").Put("a", new JSONArray().Put(1).Put(new JSONObject()));
            Assert.Equal("{\n  \"k\": \"\\u00e9\\u2028\\t\",\n  \"a\": [\n    1,\n    {}\n  ]\n}", o.ToString(true, false));
            Assert.Equal("{\"k\":\"é\u2028\\t\",\"a\":[1,{}]}", o.ToString(false, true));
        }
    }
}
