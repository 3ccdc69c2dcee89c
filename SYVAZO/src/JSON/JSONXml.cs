using System.Collections.Generic;
using System.IO;
using System.Xml;

using SYVAZO.Utilities;


namespace SYVAZO.JSON
{
    /// <summary>JSONXml facilitates working with JSON data as if it were an XML document.</summary>
    public class JSONXml
    {
        /// <summary>Name for XML document element containing JSON data if not otherwise specified (<c>jsondoc</c>).</summary>
        /// <remarks>Since JSON data doesn't map directly to XML, we need an XML top-level element to make the XML well-formed.
        /// We've chosen to call it 'jsondoc' by default, but the name should reflect the content to a degree.
        /// In some cases, it won't really matter (e.g. <c>&lt;jsondoc&gt;&lt;json&gt;...&lt;/json&gt;&lt;/jsondoc&gt;</c>), but it's always better to have a nice top-level element,
        /// even if the structure results in an extra level of nesting (e.g. <c>&lt;employees&gt;&lt;employee&gt;...&lt;/employee&gt;&lt;/employees&gt;</c>).</remarks>
        public const string DefaultDocumentElementName = "jsondoc";
        /// <summary>Name for XML elements containing JSON arrays (<c>json</c>).</summary>
        /// <remarks>For example, { "participant" : [ { ... }, ..., { ... } ] }</remarks>
        public const string DefaultArrayElementName = "json";
        /// <summary>String used to replace illegal characters when manipulating tag names.</summary>
        public const string Replacement = "_";

        // Will hold the JSON data (either a JSONObject or a JSONArray); can build the appropriate XML doc by calling ToXml()
        protected object _json;
        // Elements created by ToXml are keys in this map, each with its JSONObject counterpart as the corresponding value
        protected Dictionary<XmlElement, JSONObject> _objectMap = new Dictionary<XmlElement, JSONObject>();
        // Element name to use for an Array
        protected string _arrayElementName = DefaultArrayElementName;


        /// <summary>Constructor for JSONXml initializer.</summary>
        /// <param name="json">JSONObject or JSONArray to load.</param>
        public JSONXml(object json)
        {
            _json = json;
        }

        /// <summary>Constructor for JSONXml initializer.</summary>
        /// <param name="json">JSONObject to load.</param>
        public JSONXml(JSONObject json)
            : this((object)json)
        { }

        /// <summary>Constructor for JSONXml initializer.</summary>
        /// <param name="json">JSONArray to load.</param>
        /// <param name="arrayElementName">Element name to use for the array's items.</param>
        public JSONXml(JSONArray json, string arrayElementName = DefaultArrayElementName)
            : this((object)json)
        {
            // Unlike keys and the document element name, this name is passed to CreateElement
            // without coercion, so it must already be a valid XML element name.
            _arrayElementName = arrayElementName;
        }



        // Is a character a valid first character for an XmlElement name?
        private static bool ValidNameStartChar(int c) {
            // ':' is not accepted, so a colon in a key is replaced and never becomes a namespace
            // prefix.
            if (c >= 'A' && c <= 'Z') { return true; }
            if (c >= 'a' && c <= 'z') { return true; }
            if (c == '_') { return true; }
            if (c >= 0xc0 && c <= 0xd6) { return true; }
            if (c >= 0xd8 && c <= 0xf6) { return true; }
            if (c >= 0xf8 && c <= 0x2ff) { return true; }
            if (c >= 0x370 && c <= 0x37d) { return true; }
            if (c >= 0x37f && c <= 0x1fff) { return true; }
            if (c >= 0x200c && c <= 0x200d) { return true; }
            if (c >= 0x2070 && c <= 0x218f) { return true; }
            if (c >= 0x2c00 && c <= 0x2fef) { return true; }
            if (c >= 0x3001 && c <= 0xd7ff) { return true; }
            if (c >= 0xf900 && c <= 0xfdcf) { return true; }
            if (c >= 0xfdf0 && c <= 0xfffd) { return true; }
            if (c >= 0x10000 && c <= 0xeffff) { return true; }
            return false;
        }


        // Is a character a valid character anywhere within an XmlElement name?
        private static bool ValidNameChar(int c) {
            // Every start character is also valid here; digits, '-', '.', 0xb7 and the combining
            // ranges are allowed only after the first character.
            if (ValidNameStartChar(c)) { return true; }
            if (c == '-') { return true; }
            if (c == '.') { return true; }
            if (c >= '0' && c <= '9') { return true; }
            if (c == 0xb7) { return true; }
            if (c >= 0x300 && c <= 0x36f) { return true; }
            if (c >= 0x203f && c <= 0x2040) { return true; }
            return false;
        }


        /// <summary>Returns <c>true</c> if string is a valid equivalent to a tagname for XML element.</summary>
        /// <param name="elementName">String to check for valid elementName.</param>
        /// <returns><c>true</c> if string is a valid equivalent to a tagname for XML element.</returns>
        public static bool IsValidXmlElementName(string elementName) {
            // Empty element names are not valid
            if (string.IsNullOrEmpty(elementName)) { return false; }
            // If the start character isn't valid, we're not valid either
            if (!ValidNameStartChar(elementName[0])) { return false; }
            // Check all remaining characters and return false if any are not valid
            foreach (int c in elementName) {
                if (!ValidNameChar(c)) { return false; }
            }
            // Made it to here, so all characters are valid
            return true;
        }


        /// <summary>Returns string coerced into a valid tagname for XML element.</summary>
        /// <param name="elementName">String to coerce into valid elementName.</param>
        /// <param name="replacement">If any characters in the name are invalid, replace them with this string.</param>
        /// <returns>String coerced into a valid tagname for XML element.</returns>
        /// <remarks>Callers in this class pass <see cref="Replacement"/> as the replacement string.</remarks>
        public static string MakeValidXmlElementName(string elementName, string replacement) {
            // The result is a valid name only if the replacement is. Replacement ("_") is.
            string ret = "";
            // elementName of null or "" is nonsense, just return replacement
            if (string.IsNullOrEmpty(elementName)) { return replacement; }
            // Check first character
            if (!ValidNameStartChar(elementName[0])) {
                // Only the first position uses the stricter rule, e.g. "1st key" gives "_st_key":
                // the digit is replaced here though it would pass later on.
                ret += replacement;
            }
            else {
                ret += elementName[0].ToString();
            }
            // Check all remaining characters
            for (var i = 1; i < elementName.Length; i++) {
                if (!ValidNameChar(elementName[i])) {
                ret += replacement;
                }
                else {
                    ret += elementName[i].ToString();
                }

            }
            return ret;
        }



        // Add a node to the document and its JSON source to _objectMap if a JSONObject
        protected void Add(XmlNode parentNode, string name, object value) {
            // For arrays, we call ourselves recursively for each element
            if (value is JSONArray) {
                // Arrays get no element of their own: each item is added under parentNode with the
                // same name. Nested arrays flatten, so [[1,2],[3]] yields three siblings, and an
                // empty array yields none.
                for (var i = 0; i < (value as JSONArray).Count; i++) {
                    // We pass the same name down the recursion chain
                    Add(parentNode, name, (value as JSONArray)[i]);
                }
                return;
            }
            // Create element with name
            var element = parentNode.OwnerDocument.CreateElement(name);
            // Attach newly created element
            parentNode.AppendChild(element);
            // For a JSONObject, make it ready for recursion via object map (since we now posess our own element there)
            if (value is JSONObject) {
                // The element was just created, so this key is never already present. The map is
                // cleared for each new document, so it holds the elements of the latest one only.
                _objectMap.Add(element, value as JSONObject);
                var en = (value as JSONObject).GetEnumerator();
                while (en.MoveNext()) {
                    // A key that is not a string becomes null and so the bare replacement. Keys
                    // that coerce alike, such as "a b" and "a_b", both produce sibling a_b
                    // elements.
                    Add(element, MakeValidXmlElementName(en.Key as string, Replacement), en.Value);
                }
            }
            // For nonobject leaf nodes, the value becomes the element's text
            else if (value != null) {
                // A null leaf leaves the element empty, just like an empty string, so the two
                // cannot be told apart in the XML.
                element.InnerText = value.ToString();
            }
        }



        protected XmlDocument ToXml(JSONObject json, string documentElementLocalName = DefaultDocumentElementName) {
            var doc = new XmlDocument();
            _objectMap.Clear();
            // Coerced, so a name like "my doc" becomes my_doc.
            var parentElement = doc.CreateElement(MakeValidXmlElementName(documentElementLocalName, Replacement));
            doc.AppendChild(parentElement);
            var en = json.GetEnumerator();
            while (en.MoveNext()) {
                Add(parentElement, MakeValidXmlElementName(en.Key as string, Replacement), en.Value);
            }
            return doc;
        }



        protected XmlDocument ToXml(JSONArray json, string documentElementLocalName = DefaultDocumentElementName) {
            var doc = new XmlDocument();
            _objectMap.Clear();
            var parentElement = doc.CreateElement(MakeValidXmlElementName(documentElementLocalName, Replacement));
            doc.AppendChild(parentElement);
            // Array items become sibling children named by _arrayElementName, e.g. [{..},{..}]
            // gives <jsondoc><json>..</json><json>..</json></jsondoc>; an empty array leaves the
            // document element empty.
            Add(parentElement, _arrayElementName, json);
            return doc;
        }



        /// <summary>Write JSONObject/JSONArray to an XmlDocument with a custom documentElementLocalName if necessary.</summary>
        /// <param name="documentElementLocalName">Specific custom local name of the top element.</param>
        /// <returns><c>XmlDocument</c> containing full contents of JSONObject/JSONArray.</returns>
        /// <remarks>By default, the XML top-level element is named <c>&lt;jsondoc&gt;</c>.<br/>
        /// <paramref name="documentElementLocalName"/> will be forcibly coerced into a valid element label if it does not already comply.</remarks>
        public XmlDocument ToXml(string documentElementLocalName = DefaultDocumentElementName) {
            // Anything that is not a JSONObject, including null, takes the array overload.
            if (_json is JSONObject) {
                return ToXml(_json as JSONObject, documentElementLocalName);
            }
            return ToXml(_json as JSONArray, documentElementLocalName);
        }



        /// <summary>Returns JSONObject, if available, that corresponds to selected node within XML derived from JSON.</summary>
        /// <param name="xPath">XPath to node.</param>
        /// <returns>JSONObject that corresponds to XPath node in XML, or <c>null</c> if there is none.</returns>
        /// <example><code>JSONObject jsonNode = JSONXml.SelectSingleNode("/jsondoc/json/participants");</code></example>
        /// <remarks>Only elements created from JSONObjects map back to JSON content.</remarks>
        public JSONObject SelectSingleNode(string xPath) {
            // A new document is built on every call, and the XPath is evaluated relative to its
            // document element, which is always jsondoc here. An absolute path must start with
            // /jsondoc whatever name ToXml or ToString was given.
            var node = ToXml(DefaultDocumentElementName).DocumentElement.SelectSingleNode(xPath);
            // Null when nothing matches, and also when the match is a text node, an attribute or
            // an element built from a leaf value.
            if (!(node is XmlElement) || !_objectMap.ContainsKey(node as XmlElement)) { return null; }
            return _objectMap[node as XmlElement];
        }


        /// <summary>Returns JSONArray of nodes (an empty one if nothing found) at the XPath specified.</summary>
        /// <param name="xPath">XPath to node in XML derived from JSON.</param>
        /// <returns>JSONArray of nodes (an empty one if nothing found) at the XPath specified.</returns>
        /// <remarks>Nodes that do not correspond to a JSONObject are returned as <c>null</c> entries, in document order.</remarks>
        public JSONArray SelectNodes(string xPath) {
            var ret = new JSONArray();
            var nodes = ToXml(DefaultDocumentElementName).DocumentElement.SelectNodes(xPath);
            foreach (XmlNode node in nodes) {
                // The null entry keeps result positions aligned with the matched nodes. The string
                // cast selects which Put overload receives the null.
                if (node is XmlElement && _objectMap.ContainsKey(node as XmlElement)) { ret.Put(_objectMap[node as XmlElement]); } else { ret.Put((string)null); }
            }
            return ret;
        }




        /// <summary>Returns a string containing XML derived from input data.</summary>
        /// <returns>String containing XML derived from input data.</returns>
        /// <remarks>Top element label defaults to <see cref="DefaultDocumentElementName"/> (<c>jsondoc</c>) as we can't know how to guess better at it.</remarks>
        public override string ToString() {
            using (var sw = new Utf8StringWriter()) {
                using (var xw = XmlWriter.Create(sw)) {
                    ToXml(DefaultDocumentElementName).WriteTo(xw);
                    // Flushed before reading the builder, so everything the XmlWriter buffered is
                    // in it.
                    xw.Flush();
                    return sw.GetStringBuilder().ToString();
                }
            }
        }


        /// <summary>Returns a string containing XML derived from input data.</summary>
        /// <param name="documentElementLocalName">Will be <strong>coerced into a valid XML element name</strong> and the top element in the XmlDocument.</param>
        /// <returns>String containing XML derived from input data.</returns>
        /// <remarks>Since JSON may lack a top element required for XML, this structure will guarantee that one exists.</remarks>
        public string ToString(string documentElementLocalName) {
            using (var sw = new Utf8StringWriter()) {
                using (var xw = XmlWriter.Create(sw)) {
                    ToXml(documentElementLocalName).WriteTo(xw);
                    // Flushed before reading the builder, so everything the XmlWriter buffered is
                    // in it.
                    xw.Flush();
                    return sw.GetStringBuilder().ToString();
                }
            }
        }
    }
}
