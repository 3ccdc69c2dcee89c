using SYVAZO.JSON;
using Xunit;

namespace Marshal.Tests.SYVAZO
{
    public class JsonTests
    {
        [Fact]
        public void RoundTrip()
        {
            var o = new JSONObject("{\"a\": [1, 2.5, \"x\\\"y\", null, true], \"b\": {\"c\": \"é\"}}");
            Assert.Equal("{\"a\":[1,2.5,\"x\\\"y\",null,true],\"b\":{\"c\":\"é\"}}", o.ToString());
        }
    }
}
