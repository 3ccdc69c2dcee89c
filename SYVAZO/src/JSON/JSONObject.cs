/*
 * Holds one JSON object as an ordered map of keys to values, filled by parsing text through
 * JSONParser and written back out through JSONParser.JsonEncode. Get* readers throw JSONException
 * when a key is missing or a value has the wrong type, while each Opt* reader wraps its Get*
 * counterpart and turns any exception into null. The path overloads walk nested objects and arrays
 * one segment at a time. Encode and Decode convert any .NET value to and from a single-key object
 * whose key names the value's type. They share the static _knownTypes table with GetTypeKey, so a
 * value is always looked up there before the reflection-based cases.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.IO;

namespace SYVAZO.JSON
{
    /// <summary>
    /// Deriving from OrderedDictionary keeps keys in insertion order, so output follows the order
    /// of Put calls or of the parsed text; Put adds a rule that keys be non-empty strings.
    /// </summary>
    public class JSONObject : OrderedDictionary
    {

        /// <summary>
        /// Pairs a type with a string converter in each direction; its JSON form is a one-key
        /// object keyed by the type's short Name, such as {"Int32":"5"} or {"Byte[]":"AQI="}.
        /// </summary>
        public class KnownType
        {
            public delegate String ToStringFnc(Object o);
            public delegate Object FromStringFnc(String v);

            private Type _type;
            private FromStringFnc _fromString;
            private ToStringFnc _toString;
            public Type type { get { return _type; } }

            public object FromJSON(JSONObject o)
            {
                // GetString throws if the Name key is absent or holds a non-string, and passes a
                // null value through to the converter unchanged.
                return _fromString(o.GetString(_type.Name));
            }
            public JSONObject ToJSON(Object o)
            {
                // _toString's result goes through the Put(String, String) overload, so the value
                // is always stored as a string.
                return new JSONObject().Put(_type.Name, _toString(o));
            }

            public override string ToString()
            {
                return _type.Name;
            }

            public KnownType(Type type, FromStringFnc fromString, ToStringFnc toString)
            {
                this._type = type;
                this._fromString = fromString;
                this._toString = toString;
            }
            /// <summary>
            /// Leaves every field null, so a subclass must set them before FromJSON or ToJSON is
            /// called.
            /// </summary>
            protected KnownType() { }
        }

        /// <summary>
        /// Encode and GetTypeKey match entries by exact runtime type, and Decode matches them by
        /// short Name. Booleans are written in lower case, and Boolean.Parse reads them back
        /// without regard to case. Float, decimal and date entries use the invariant culture, so
        /// "1.5" never becomes "1,5". Dates use the "s" sortable pattern, which drops fractional
        /// seconds and the Kind. The Char reader takes v[0], which throws on an empty string.
        /// </summary>
        static List<KnownType> _knownTypes = new List<KnownType>
        {
            new KnownType(typeof(DBNull), (v) => DBNull.Value, (o) => DBNull.Value.ToString()),
            new KnownType(typeof(Byte[]), (v) => Convert.FromBase64String(v), (o) => Convert.ToBase64String((byte[])o)),
            new KnownType(typeof(Boolean), (v) => Boolean.Parse(v), (o) => o.ToString().ToLower()),
            new KnownType(typeof(Char), (v) => v[0], (o) => o.ToString()),
            new KnownType(typeof(Single), (v) => Single.Parse(v, System.Globalization.CultureInfo.InvariantCulture), (o) => ((Single)o).ToString(System.Globalization.CultureInfo.InvariantCulture)),
            new KnownType(typeof(Double), (v) => Double.Parse(v, System.Globalization.CultureInfo.InvariantCulture), (o) => ((Double)o).ToString(System.Globalization.CultureInfo.InvariantCulture)),
            new KnownType(typeof(Decimal), (v) => Decimal.Parse(v, System.Globalization.CultureInfo.InvariantCulture), (o) => ((Decimal)o).ToString(System.Globalization.CultureInfo.InvariantCulture)),
            new KnownType(typeof(DateTime), (v) => DateTime.Parse(v, System.Globalization.CultureInfo.InvariantCulture), (o) => ((DateTime)o).ToString("s", System.Globalization.CultureInfo.InvariantCulture)),
            new KnownType(typeof(Guid), (v) => Guid.Parse(v), (o) => o.ToString()),
            new KnownType(typeof(Int32), (v) => Int32.Parse(v), (o) => o.ToString()),
            new KnownType(typeof(Int64), (v) => Int64.Parse(v), (o) => o.ToString()),
            new KnownType(typeof(Int16), (v) => Int16.Parse(v), (o) => o.ToString()),
            new KnownType(typeof(String), (v) => v, (o) => o as String),
            new KnownType(typeof(UInt32), (v) => UInt32.Parse(v), (o) => o.ToString()),
            new KnownType(typeof(UInt64), (v) => UInt64.Parse(v), (o) => o.ToString()),
            new KnownType(typeof(UInt16), (v) => UInt16.Parse(v), (o) => o.ToString()),
        };

        /// <summary>
        /// Count under the name JSON-style callers expect.
        /// </summary>
        public int Length { get { return Count; } }

        /// <summary>
        /// Returns null, rather than throwing, when the text parses to something other than an
        /// object, because of the "as" cast.
        /// </summary>
        public static JSONObject Instantiate(String json)
        {
            return JSONParser.JsonDecode(JSONParser.CleanJs(json)) as JSONObject;
        }
        public static JSONObject Instantiate(JSONObject json)
        {
            // Serializing and parsing again yields a new object graph that shares no nested
            // JSONObject or JSONArray with the source.
            return Instantiate(json.ToString());
        }
        public static JSONObject Instantiate(FileInfo json)
        {
            return Instantiate(File.ReadAllText(json.FullName));
        }

        public JSONObject() : base() { }
        /// <summary>
        /// Parses into a temporary object and copies its top-level entries into this one, keeping
        /// their order; non-object input throws JSONException.
        /// </summary>
        public JSONObject(String json) : base()
        {
            Object o = JSONParser.JsonDecode(JSONParser.CleanJs(json));
            if (o != null && o is JSONObject)
                foreach (DictionaryEntry kv in (o as JSONObject))
                    this.Add(kv.Key, kv.Value);
            else
                throw new JSONException("Input is not a valid JSONObject");
        }
        public JSONObject(FileInfo jsonFile) : base()
        {
            // Reads the file as UTF-8, unlike Instantiate(FileInfo), which leaves encoding
            // detection to File.ReadAllText.
            String json = File.ReadAllText(jsonFile.FullName, System.Text.Encoding.UTF8);
            Object o = JSONParser.JsonDecode(JSONParser.CleanJs(json));
            if (o != null && o is JSONObject)
                foreach (DictionaryEntry kv in (o as JSONObject))
                    this.Add(kv.Key, kv.Value);
            else
                throw new JSONException("Input is not a valid JSONObject");
        }

        /// <summary>
        /// A key that is present but holds null returns null; only an absent key throws. A call
        /// with one string binds here rather than to the params overload.
        /// </summary>
        public Object Get(String key)
        {
            if (!this.Contains(key))
                throw new JSONException("The specified key \"" + (key ?? "null") + "\" is not present in the JSONObject");
            return base[key];
        }
        /// <summary>
        /// Each segment is a key when the current value is a JSONObject and an index, via
        /// Convert.ToInt32, when it is a JSONArray. For example, ("a","0","b") on {"a":[{"b":1}]}
        /// returns 1. An empty path returns this object. A non-numeric segment at an array throws
        /// Convert's FormatException, not JSONException.
        /// </summary>
        public Object Get(params String[] path)
        {
            Object o = this;
            foreach (String key in path)
                o = o is JSONObject ? (o as JSONObject).Get(key) : o is JSONArray ? (o as JSONArray).Get(Convert.ToInt32(key))
                    : throw new JSONException("The path goes on at \"" + key + "\" past a value that is not a JSONObject or a JSONArray.");
            return o;
        }
        /// <summary>
        /// Null is rejected first because Convert.ToBoolean(null) would quietly return false.
        /// Convert accepts bools, numbers (nonzero is true) and the strings "true"/"false" in any
        /// case; anything else is wrapped in JSONException.
        /// </summary>
        public Boolean GetBoolean(String key)
        {
            Object o = this.Get(key);
            if (o == null)
                throw new JSONException("The value is not a boolean. The value is null.");
            try
            {
                return Convert.ToBoolean(o);
            }
            catch (Exception ex)
            {
                throw new JSONException("The value is not a boolean.", ex);
            }
        }
        public Boolean GetBoolean(params String[] path)
        {
            Object o = this.Get(path);
            if (o == null)
                throw new JSONException("The value is not a boolean. The value is null.");
            try
            {
                return Convert.ToBoolean(o);
            }
            catch (Exception ex)
            {
                throw new JSONException("The value is not a boolean.", ex);
            }
        }
        public Double GetDouble(String key)
        {
            Object o = this.Get(key);
            if (o == null)
                throw new JSONException("The value is not a double. The value is null.");
            try
            {
                return Convert.ToDouble(o);
            }
            catch (Exception ex)
            {
                throw new JSONException("The value is not a double.", ex);
            }
        }
        public Double GetDouble(params String[] path)
        {
            Object o = this.Get(path);
            if (o == null)
                throw new JSONException("The value is not a double. The value is null.");
            try
            {
                return Convert.ToDouble(o);
            }
            catch (Exception ex)
            {
                throw new JSONException("The value is not a double.", ex);
            }
        }
        /// <summary>
        /// Convert.ToInt32 rounds doubles half to even, so 2.5 gives 2 and 3.5 gives 4. Values
        /// outside Int32 raise OverflowException, which is wrapped in JSONException.
        /// </summary>
        public Int32 GetInt(String key)
        {
            Object o = this.Get(key);
            if (o == null)
                throw new JSONException("The value is not an integer. The value is null.");
            try
            {
                return Convert.ToInt32(o);
            }
            catch (Exception ex)
            {
                throw new JSONException("The value is not an integer.", ex);
            }
        }
        public Int32 GetInt(params String[] path)
        {
            Object o = this.Get(path);
            if (o == null)
                throw new JSONException("The value is not an integer. The value is null.");
            try
            {
                return Convert.ToInt32(o);
            }
            catch (Exception ex)
            {
                throw new JSONException("The value is not an integer.", ex);
            }
        }
        /// <summary>
        /// A null value fails the "is" test, so it throws here rather than returning null.
        /// </summary>
        public JSONArray GetJSONArray(String key)
        {
            Object o = this.Get(key);
            if (o is JSONArray)
                return o as JSONArray;
            throw new JSONException("The value is not a JSONArray");
        }
        public JSONArray GetJSONArray(params String[] path)
        {
            Object o = this.Get(path);
            if (o is JSONArray)
                return o as JSONArray;
            throw new JSONException("The value is not a JSONArray");
        }
        public JSONObject GetJSONObject(String key)
        {
            Object o = this.Get(key);
            if (o is JSONObject)
                return o as JSONObject;
            throw new JSONException("The value is not a JSONObject");
        }
        public JSONObject GetJSONObject(params String[] path)
        {
            Object o = this.Get(path);
            if (o is JSONObject)
                return o as JSONObject;
            throw new JSONException("The value is not a JSONObject");
        }
        /// <summary>
        /// Same conversion rules as GetInt, but with Int64 range.
        /// </summary>
        public Int64 GetLong(String key)
        {
            Object o = this.Get(key);
            if (o == null)
                throw new JSONException("The value is not a long. The value is null.");
            try
            {
                return Convert.ToInt64(o);
            }
            catch (Exception ex)
            {
                throw new JSONException("The value is not a long.", ex);
            }
        }
        public Int64 GetLong(params String[] path)
        {
            Object o = this.Get(path);
            if (o == null)
                throw new JSONException("The value is not a long. The value is null.");
            try
            {
                return Convert.ToInt64(o);
            }
            catch (Exception ex)
            {
                throw new JSONException("The value is not a long.", ex);
            }
        }
        /// <summary>
        /// True for a key that is present with a null value, unlike IsNull.
        /// </summary>
        public Boolean Has(String key)
        {
            return this.Contains(key);
        }
        /// <summary>
        /// No conversion is done: a number stored under the key throws and names its runtime type,
        /// while a null value returns null.
        /// </summary>
        public String GetString(String key)
        {
            Object o = this.Get(key);
            if (o == null)
                return null;
            if (!(o is String))
                throw new JSONException("The value is not a string. The value is of type \"" + o.GetType().ToString() + "\".");
            return o as String;
        }
        public String GetString(params String[] path)
        {
            Object o = this.Get(path);
            if (o == null)
                return null;
            if (!(o is String))
                throw new JSONException("The value is not a string. The value is of type \"" + o.GetType().ToString() + "\".");
            return o as String;
        }
        /// <summary>
        /// A null string reaches DateTime.ParseExact and throws ArgumentNullException, not
        /// JSONException; the default pattern matches the one Put(String, DateTime) writes.
        /// </summary>
        public DateTime GetDateTime(String key, String format = "yyyy-MM-dd HH:mm:ss")
        {
            return DateTime.ParseExact(this.GetString(key), format, System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Reads a Base64 string as written by Put(String, Byte[]). Null returns null, and
        /// malformed Base64 is wrapped in JSONException.
        /// </summary>
        public Byte[] GetBlob(String key)
        {
            Object o = this.Get(key);
            if (o == null)
                return null;
            if (!(o is String))
                throw new JSONException("The value is not a string. The value is of type \"" + o.GetType().ToString() + "\".");
            try
            {
                return Convert.FromBase64String(o as String);
            }
            catch (Exception ex)
            {
                throw new JSONException("The value is not a blob.", ex);
            }
        }
        public Byte[] GetBlob(params String[] path)
        {
            Object o = this.Get(path);
            if (o == null)
                return null;
            if (!(o is String))
                throw new JSONException("The value is not a string. The value is of type \"" + o.GetType().ToString() + "\".");
            try
            {
                return Convert.FromBase64String(o as String);
            }
            catch (Exception ex)
            {
                throw new JSONException("The value is not a blob.", ex);
            }
        }
        /// <summary>
        /// Returns null both for a missing key and for a key that holds null.
        /// </summary>
        public Object Opt(String key)
        {
            if (!this.Contains(key))
                return null;
            return base[key];
        }
        /// <summary>
        /// Any failure along the path, including a bad array index, yields null.
        /// </summary>
        public Object Opt(params String[] path)
        {
            try
            {
                return this.Get(path);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Like the other Opt* readers, this swallows every exception, so callers cannot tell a
        /// missing key from a null or badly typed value.
        /// </summary>
        public Boolean? OptBoolean(String key)
        {
            try
            {
                return this.GetBoolean(key);
            }
            catch (Exception)
            {
                return null;
            }
        }
        public Boolean? OptBoolean(params String[] path)
        {
            try
            {
                return this.GetBoolean(path);
            }
            catch (Exception)
            {
                return null;
            }
        }
        public Double? OptDouble(String key)
        {
            try
            {
                return this.GetDouble(key);
            }
            catch (Exception)
            {
                return null;
            }
        }
        public Double? OptDouble(params String[] path)
        {
            try
            {
                return this.GetDouble(path);
            }
            catch (Exception)
            {
                return null;
            }
        }
        public Int32? OptInt(String key)
        {
            try
            {
                return this.GetInt(key);
            }
            catch (Exception)
            {
                return null;
            }
        }
        public Int32? OptInt(params String[] path)
        {
            try
            {
                return this.GetInt(path);
            }
            catch (Exception)
            {
                return null;
            }
        }
        public JSONArray OptJSONArray(String key)
        {
            try
            {
                return this.GetJSONArray(key);
            }
            catch (Exception)
            {
                return null;
            }
        }
        public JSONArray OptJSONArray(params String[] path)
        {
            try
            {
                return this.GetJSONArray(path);
            }
            catch (Exception)
            {
                return null;
            }
        }
        public JSONObject OptJSONObject(String key)
        {
            try
            {
                return this.GetJSONObject(key);
            }
            catch (Exception)
            {
                return null;
            }
        }
        public JSONObject OptJSONObject(params String[] path)
        {
            try
            {
                return this.GetJSONObject(path);
            }
            catch (Exception)
            {
                return null;
            }
        }
        public Int64? OptLong(String key)
        {
            try
            {
                return this.GetLong(key);
            }
            catch (Exception)
            {
                return null;
            }
        }
        public Int64? OptLong(params String[] path)
        {
            try
            {
                return this.GetLong(path);
            }
            catch (Exception)
            {
                return null;
            }
        }
        public String OptString(String key)
        {
            try
            {
                return this.GetString(key);
            }
            catch (Exception)
            {
                return null;
            }
        }
        public String OptString(params String[] path)
        {
            try
            {
                return this.GetString(path);
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// When the string is null, FromBase64String throws ArgumentNullException, which is caught,
        /// so null, missing and invalid values all return null.
        /// </summary>
        public Byte[] OptBlob(String key)
        {
            try
            {
                return Convert.FromBase64String(this.GetString(key));
            }
            catch (Exception)
            {
                return null;
            }
        }
        public Byte[] OptBlob(params String[] path)
        {
            try
            {
                return Convert.FromBase64String(this.GetString(path));
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns null on any failure, including a value that does not match the format exactly.
        /// </summary>
        public DateTime? OptDateTime(String key, String format = "yyyy-MM-dd HH:mm:ss")
        {
            try
            {
                return this.GetDateTime(key, format);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Setting the base indexer replaces an existing key's value in its original position and
        /// appends a new key at the end. Null or empty keys are rejected before anything is stored.
        /// </summary>
        protected JSONObject Put(String key, Object value)
        {
            if (String.IsNullOrEmpty(key))
                throw new JSONException("Specified key is null or empty");
            base[key] = value;
            return this;
        }
        public JSONObject Put(String key, Boolean value)
        {
            // The cast to object picks the protected core overload; without it this call would
            // bind to itself and recurse forever.
            return Put(key, (object)value);
        }
        public JSONObject Put(String key, Double value)
        {
            return Put(key, (object)value);
        }
        public JSONObject Put(String key, Int32 value)
        {
            return this.Put(key, (object)value);
        }
        public JSONObject Put(String key, Int64 value)
        {
            return Put(key, (object)value);
        }
        public JSONObject Put(String key, JSONArray value)
        {
            return Put(key, (object)value);
        }
        public JSONObject Put(String key, JSONObject value)
        {
            return Put(key, (object)value);
        }
        public JSONObject Put(String key, String value)
        {
            return Put(key, (object)value);
        }
        /// <summary>
        /// Bytes are stored as a Base64 string, so a later read gives back a string unless GetBlob
        /// or OptBlob is used; a null array makes Convert throw.
        /// </summary>
        public JSONObject Put(String key, Byte[] value)
        {
            return Put(key, Convert.ToBase64String(value));
        }
        /// <summary>
        /// Stores the date as text in the given pattern with the invariant culture; read it back
        /// with GetDateTime and the same pattern.
        /// </summary>
        public JSONObject Put(String key, DateTime value, String format = "yyyy-MM-dd HH:mm:ss")
        {
            return Put(key, value.ToString(format, System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Throws on a missing key, like Get, and otherwise returns the value it removed.
        /// </summary>
        public Object Remove(String key)
        {
            if (!this.Contains(key))
                throw new JSONException("The specified key \"" + (key ?? "null") + "\" is not present in the JSONObject");
            Object o = base[key];
            base.Remove(key);
            return o;
        }
        /// <summary>
        /// True for a missing key as well as for a stored null, since Opt does not tell them apart.
        /// </summary>
        public Boolean IsNull(String key)
        {
            return this.Opt(key) == null;
        }

        /// <summary>
        /// Compact form; Instantiate(JSONObject) relies on this text being parsable back.
        /// </summary>
        public override string ToString()
        {
            return JSONParser.JsonEncode(this, false, true);
        }
        public string ToString(bool indent, bool unicode)
        {
            return JSONParser.JsonEncode(this, indent, unicode);
        }
        /// <summary>
        /// Wraps a value in a one-key object whose key names its type. Cases are tried in order:
        /// null, known type, IList, non-System class, non-System struct, then TypeConverter. For
        /// example, the int 5 becomes {"Int32":"5"}. A null becomes {typeName: null}, falling back
        /// to the key "null". Byte[] and String are caught by the known-type step before the IList
        /// or class tests.
        /// </summary>
        public static JSONObject Encode(Object o, string typeName = null)
        {
            if (o == null)
                return new JSONObject().Put(typeName ?? "null", null as String);

            // Only an exact runtime-type match counts; subclasses of a listed type fall through.
            KnownType kt = _knownTypes.Find(k => k.type == o.GetType());
            if (kt != null)
                return kt.ToJSON(o);
            if (o is IList)
            {
                JSONArray items = new JSONArray();
                foreach (Object item in (IList)o)
                    items.Put(Encode(item));
                // Every element is encoded on its own, so the array holds one-key objects, each
                // carrying its own type.
                return new JSONObject().Put(GetTypeKey(o.GetType()), items);
            }
            // Running the IList check first means a user collection class is written as an array,
            // not as a property bag.
            if (o.GetType().IsClass && !o.GetType().IsPrimitive && !o.GetType().FullName.StartsWith("System."))
            {
                String key = GetTypeKey(o.GetType());
                JSONObject jsonObj = new JSONObject().Put(key, new JSONObject());
                // Only public, non-indexed properties are written. Each one's declared type key is
                // passed so that a null value still records which type it was declared as.
                foreach (PropertyInfo property in o.GetType().GetProperties())
                    if (property.GetIndexParameters().Length == 0)
                        jsonObj.GetJSONObject(key).Put(property.Name, Encode(property.GetValue(o, null), GetTypeKey(property.PropertyType)));
                return jsonObj;
            }
            if (o.GetType().IsValueType && !o.GetType().IsEnum && !o.GetType().IsPrimitive && !o.GetType().FullName.StartsWith("System."))
            {
                String key = GetTypeKey(o.GetType());
                JSONObject jsonObj = new JSONObject().Put(key, new JSONObject());
                // Structs are written through their public fields, not their properties.
                foreach (FieldInfo f in o.GetType().GetFields())
                    jsonObj.GetJSONObject(key).Put(f.Name, Encode(f.GetValue(o), GetTypeKey(f.FieldType)));
                return jsonObj;
            }
            // Enums and remaining System types end up here, for example an enum value as
            // {"Asm:Ns.Color":"Red"}; a type with no string converter throws.
            TypeConverter tc = TypeDescriptor.GetConverter(o.GetType());
            if (tc != null && tc.CanConvertTo(typeof(String)))
                return new JSONObject().Put(GetTypeKey(o.GetType()), tc.ConvertToString(o));
            else
                throw new JSONException("JSONObject.Encode: Unsupported type");
        }
        /// <summary>
        /// Reverses Encode. It accepts only single-key objects; any other count falls through to
        /// the final throw.
        /// </summary>
        public static object Decode(JSONObject o)
        {
            if (o.Count == 1)
                foreach (String key in o.Keys)
                {
                    // This runs before the known-type lookup, so {"String": null} decodes to null
                    // rather than to a string.
                    if (String.Compare(key, "null") == 0 || o.IsNull(key))
                        return null;

                    // The match is by short Name, so the first table entry with that Name wins.
                    KnownType kt = _knownTypes.Find(k => String.Compare(k.type.Name, key) == 0);
                    if (kt != null)
                        return kt.FromJSON(o);

                    if (o.OptJSONArray(key) != null)
                    {
                        Type t = GetObjectType(key);
                        JSONArray items = o.GetJSONArray(key);
                        // Arrays are created at full length and filled by index. Other lists need
                        // a public parameterless constructor and are filled through Add. Each item
                        // must be a one-key object, as Encode writes them.
                        IList list = t.IsArray ? Array.CreateInstance(t.GetElementType(), items.Count) : (IList)System.Activator.CreateInstance(t);
                        for (int i = 0; i < items.Count; i++)
                            if (t.IsArray)
                                list[i] = Decode(items.GetJSONObject(i));
                            else
                                list.Add(Decode(items.GetJSONObject(i)));
                        return list;
                    }

                    if (o.OptJSONObject(key) != null)
                    {
                        Type t = GetObjectType(key);
                        Object obj = System.Activator.CreateInstance(t);
                        JSONObject data = o.GetJSONObject(key);
                        if (t.IsClass)
                        {
                            // Each writable, non-indexed property must appear in the data as an
                            // object; a missing one makes GetJSONObject throw and aborts the whole
                            // decode.
                            foreach (PropertyInfo property in t.GetProperties())
                                if (property.CanWrite && property.GetIndexParameters().Length == 0)
                                    property.SetValue(obj, Decode(data.GetJSONObject(property.Name)), null);
                            return obj;
                        }
                        else if (t.IsValueType)
                        {
                            // The struct is boxed in obj, so FieldInfo.SetValue changes the boxed
                            // copy that is returned.
                            foreach (FieldInfo f in t.GetFields())
                                f.SetValue(obj, Decode(data.GetJSONObject(f.Name)));
                            return obj;
                        }
                    }

                    // A key without ':' that is not a known type name makes GetObjectType throw
                    // before any converter is tried.
                    TypeConverter tc = TypeDescriptor.GetConverter(GetObjectType(key));
                    if (tc != null && tc.CanConvertFrom(typeof(String)))
                        return tc.ConvertFromString(o.GetString(key));
                }
            // Reached when the object does not have exactly one key, or when no converter can read
            // the type from a string.
            throw new JSONException("JSONObject.Decode: Unsupported object" + (o != null ? ": " + o.ToString(true, false) : ""));
        }

        public void Save(string path)
        {
            // Writes indented text and overwrites any existing file.
            File.WriteAllText(path, this.ToString(true, false));
        }

        #region ToJSONType-FromJSONType Auxiliar Functions

        /// <summary>
        /// A known type maps to its short Name. Any other type maps to the assembly's simple name
        /// plus ':' plus the type's FullName; for example, MyApp.Point in assembly "MyApp,
        /// Version=…" gives "MyApp:MyApp.Point".
        /// </summary>
        static string GetTypeKey(Type t)
        {
            KnownType kt = _knownTypes.Find(e => e.type == t);
            if (kt != null)
                return kt.type.Name;
            return t.Assembly.FullName.Split(',')[0].Trim() + ':' + t.FullName;
        }
        static Type GetObjectType(string typeKey)
        {
            // The first ':' splits the assembly name from the type name; a key without one cannot
            // have come from GetTypeKey's reflection branch.
            int sIndex = typeKey.IndexOf(':');
            if (sIndex < 0)
                throw new JSONException("JSONObject.Decode: Unsupported object: " + typeKey);
            string typeName = typeKey.Substring(sIndex + 1);
            string assembly = typeKey.Substring(0, sIndex);
            // Only assemblies already loaded into the current AppDomain are searched. The trailing
            // comma stops "MyApp" from matching "MyApp.Core". The first matching assembly must
            // contain the type, or GetType throws.
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                if (a.FullName.StartsWith(assembly + ","))
                    return a.GetType(typeName, true);
            // Used when no loaded assembly matches; Type.GetType throws if the name still cannot
            // be resolved.
            return Type.GetType(typeName, true);
        }
        #endregion

    }
}
