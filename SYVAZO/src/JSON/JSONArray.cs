/*
 * Holds a JSON array as an ArrayList of values, where nested arrays and objects are JSONArray and
 * JSONObject instances. It is built empty or from JSON text that JSONParser cleans and decodes,
 * and JSONParser.JsonEncode turns it back into text. Get methods read one element, or walk a path
 * of keys and indices through nested containers, and convert it, throwing JSONException when the
 * position is missing or the value has the wrong type. Each Opt method calls the matching Get and
 * turns any exception into null, and the Put methods append or set values and return the array for
 * chaining.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace SYVAZO.JSON
{
	public class JSONArray : ArrayList
	{
		public int Length {
			get {
				return this.Count;
			}
		}

		public JSONArray()
			: base()
		{ }

		/// <summary>
		/// Only input that decodes to an array is accepted, and its items are copied into this
		/// instance; an object or scalar at the top level throws JSONException.
		/// </summary>
		public JSONArray(string json)
			: base()
		{
			var js = JSONParser.JsonDecode(JSONParser.CleanJs(json));
			if (js != null && js is JSONArray) {
				foreach ( var item in (js as JSONArray) )
					this.Add(item);
			}
			else
				throw new JSONException("Input is not a valid JSONArray");
		}

		#region " Getting Values "

		public object Get(int index)
		{
			// Both bounds are checked here so callers get a JSONException that states the length,
			// instead of the ArrayList's own out-of-range error.
			if (this.Count <= index || index < 0)
				throw new JSONException("The specified index \"" + index.ToString() + "\" is not present in the JSONArray. The JSONArray length is " + this.Count.ToString() + ".");
			return this[index];
		}

		/// <summary>
		/// Each segment is used as a key when the current value is a JSONObject and as a number
		/// when it is a JSONArray, so on [{"name":"a"}] the path ("0", "name") returns "a". An
		/// empty path returns the array itself. A non-numeric segment at an array raises Convert's
		/// FormatException rather than a JSONException.
		/// </summary>
		public object Get(params string[] path)
		{
			object value = this;
			foreach (string p in path) {
				// A JSON null or a scalar reached before the path ends matches neither test and
				// throws below.
				if( value is JSONObject )
					value = (value as JSONObject).Get(p);
				else if( value is JSONArray )
					value = (value as JSONArray).Get(Convert.ToInt32(p));
				else
					throw new JSONException("The path goes on at \"" + p + "\" past a value that is not a JSONObject or a JSONArray.");
			}
			return value;
		}

		public Boolean GetBoolean(int index)
		{
			var value = Get(index);
			// JSON null is rejected before converting, because Convert.ToBoolean(null) would
			// quietly give false.
			if (value == null)
				throw new JSONException("The value is not a boolean. The value is null.");
			try {
				// Convert accepts a real boolean, a "true" or "false" string in any letter case,
				// or a number, where any non-zero value gives true.
				return Convert.ToBoolean(value);
			}
			catch (Exception ex) {
				throw new JSONException("The value is not a boolean.", ex);
			}
		}

		public Boolean GetBoolean(params string[] path)
		{
			var value = Get(path);
			if (value == null)
				throw new JSONException("The value is not a boolean. The value is null.");
			try {
				return Convert.ToBoolean(value);
			}
			catch (Exception ex) {
				throw new JSONException("The value is not a boolean.", ex);
			}
		}

		public Double GetDouble(int index)
		{
			var value = Get(index);
			if (value == null)
				throw new JSONException("The value is not a double. The value is null.");
			try {
				// A string value is parsed with the current culture, so "1.5" may fail where the
				// decimal separator is a comma.
				return Convert.ToDouble(value);
			}
			catch (Exception ex) {
				throw new JSONException("The value is not a double.", ex);
			}
		}

		public Double GetDouble(params string[] path)
		{
			var value = Get(path);
			if (value == null)
				throw new JSONException("The value is not a double. The value is null.");
			try {
				return Convert.ToDouble(value);
			}
			catch (Exception ex) {
				throw new JSONException("The value is not a double.", ex);
			}
		}

		public int GetInt(int index)
		{
			var value = Get(index);
			if (value == null)
				throw new JSONException("The value is not an integer. The value is null.");
			try {
				// Convert rounds a double to the nearest integer, with halves going to the even
				// one: 2.5 gives 2 and 3.5 gives 4. Values beyond the int range overflow and come
				// back wrapped in a JSONException.
				return Convert.ToInt32(value);
			}
			catch (Exception ex) {
				throw new JSONException("The value is not an integer.", ex);
			}
		}

		public int GetInt(params string[] path)
		{
			var value = Get(path);
			if (value == null)
				throw new JSONException("The value is not an integer. The value is null.");
			try {
				return Convert.ToInt32(value);
			}
			catch (Exception ex) {
				throw new JSONException("The value is not an integer.", ex);
			}
		}

		public JSONArray GetJSONArray(int index)
		{
			var value = Get(index);
			// A JSON null or any other type falls through to the exception.
			if (value is JSONArray)
				return value as JSONArray;
			throw new JSONException("The value is not a JSONArray");
		}

		public JSONArray GetJSONArray(params string[] path)
		{
			var value = Get(path);
			if (value is JSONArray)
				return value as JSONArray;
			throw new JSONException("The value is not a JSONArray");
		}

		public JSONObject GetJSONObject(int index)
		{
			var value = Get(index);
			if (value is JSONObject)
				return value as JSONObject;
			throw new JSONException("The value is not a JSONObject");
		}

		public JSONObject GetJSONObject(params string[] path)
		{
			var value = Get(path);
			if (value is JSONObject)
				return value as JSONObject;
			throw new JSONException("The value is not a JSONObject");
		}

		public long GetLong(int index)
		{
			var value = Get(index);
			if (value == null)
				throw new JSONException("The value is not a long. The value is null.");
			try {
				// Same rounding as GetInt, over the 64-bit range.
				return Convert.ToInt64(value);
			}
			catch (Exception ex) {
				throw new JSONException("The value is not a long.", ex);
			}
		}

		public long GetLong(params string[] path)
		{
			var value = Get(path);
			if (value == null)
				throw new JSONException("The value is not a long. The value is null.");
			try {
				return Convert.ToInt64(value);
			}
			catch (Exception ex) {
				throw new JSONException("The value is not a long.", ex);
			}
		}

		public bool Has(int index)
		{
			// True for any index below Count, even when the stored value is null; IsNull covers
			// that case.
			return this.Count > index;
		}

		public String GetString(int index)
		{
			var value = Get(index);
			// Unlike the numeric getters, JSON null comes back as null, and numbers or booleans
			// are rejected rather than turned into text.
			if (value == null)
				return null;
			if (!(value is string))
				throw new JSONException("The value is not a string. The value is of type \"" + value.GetType().ToString() + "\".");
			return value as string;
		}

		public String GetString(params string[] path)
		{
			var value = Get(path);
			if (value == null)
				return null;
			if (!(value is string))
				throw new JSONException("The value is not a string. The value is of type \"" + value.GetType().ToString() + "\".");
			return value as string;
		}

		public DateTime GetDateTime(int index, string format = "yyyy-MM-dd HH:mm:ss")
		{
			// The default pattern is a 24-hour date and time read with the invariant culture. A
			// JSON null makes ParseExact throw ArgumentNullException, and text that does not match
			// the pattern throws FormatException.
			return DateTime.ParseExact(this.GetString(index), format, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None);
		}

		public byte[] GetBlob(int index)
		{
			var value = Get(index);
			if (value == null)
				return null;
			if (!(value is string))
				throw new JSONException("The value is not a string. The value is of type \"" + value.GetType().ToString() + "\".");
			try {
				// The string is read as Base64, the same form that Put(int, byte[]) writes.
				return Convert.FromBase64String(value as string);
			}
			catch (Exception ex) {
				throw new JSONException("The value is not a blob.", ex);
			}
		}

		public byte[] GetBlob(params string[] path)
		{
			var value = Get(path);
			if (value == null)
				return null;
			if (!(value is string))
				throw new JSONException("The value is not a string. The value is of type \"" + value.GetType().ToString() + "\".");
			try {
				return Convert.FromBase64String(value as string);
			}
			catch (Exception ex) {
				throw new JSONException("The value is not a blob.", ex);
			}
		}

		#endregion

		#region " Optional Getters "

		public object Opt(int index)
		{
			// Out-of-range positions give null, so the result cannot tell a missing element from a
			// stored JSON null.
			if (this.Count <= index || index < 0)
				return null;
			return this[index];
		}

		public object Opt(params string[] path)
		{
			// Every failure, including a bad path segment, ends as null.
			try {
				return this.Get(path);
			}
			catch (Exception) {
				return null;
			}
		}

		/// <summary>
		/// Null here means the element is missing, is JSON null, or cannot be converted; the three
		/// cases are not told apart.
		/// </summary>
		public Nullable<Boolean> OptBoolean(int index)
		{
			try {
				return this.GetBoolean(index);
			}
			catch (Exception) {
				return null;
			}
		}

		public Nullable<Boolean> OptBoolean(params string[] path)
		{
			try {
				return this.GetBoolean(path);
			}
			catch (Exception) {
				return null;
			}
		}

		public Nullable<Double> OptDouble(int index)
		{
			try {
				return this.GetDouble(index);
			}
			catch (Exception) {
				return null;
			}
		}

		public Nullable<Double> OptDouble(params string[] path)
		{
			try {
				return this.GetDouble(path);
			}
			catch (Exception) {
				return null;
			}
		}

		public Nullable<int> OptInt(int index)
		{
			try {
				return this.GetInt(index);
			}
			catch (Exception) {
				return null;
			}
		}

		public Nullable<int> OptInt(params string[] path)
		{
			try {
				return this.GetInt(path);
			}
			catch (Exception) {
				return null;
			}
		}

		public JSONArray OptJSONArray(int index)
		{
			try {
				return this.GetJSONArray(index);
			}
			catch (Exception) {
				return null;
			}
		}

		public JSONArray OptJSONArray(params string[] path)
		{
			try {
				return this.GetJSONArray(path);
			}
			catch (Exception) {
				return null;
			}
		}

		public JSONObject OptJSONObject(int index)
		{
			try {
				return this.GetJSONObject(index);
			}
			catch (Exception) {
				return null;
			}
		}

		public JSONObject OptJSONObject(params string[] path)
		{
			try {
				return this.GetJSONObject(path);
			}
			catch (Exception) {
				return null;
			}
		}

		public Nullable<long> OptLong(int index)
		{
			try {
				return this.GetLong(index);
			}
			catch (Exception) {
				return null;
			}
		}

		public Nullable<long> OptLong(params string[] path)
		{
			try {
				return this.GetLong(path);
			}
			catch (Exception) {
				return null;
			}
		}

		public string OptString(int index)
		{
			try {
				return this.GetString(index);
			}
			catch (Exception) {
				return null;
			}
		}

		public string OptString(params string[] path)
		{
			try {
				return this.GetString(path);
			}
			catch (Exception) {
				return null;
			}
		}

		public Nullable<DateTime> OptDateTime(int index, string format = "yyyy-MM-dd HH:mm:ss")
		{
			try {
				return this.GetDateTime(index, format);
			}
			catch (Exception) {
				return null;
			}
		}

		public byte[] OptBlob(int index)
		{
			try {
				return this.GetBlob(index);
			}
			catch (Exception) {
				return null;
			}
		}

		public byte[] OptBlob(params string[] path)
		{
			try {
				return this.GetBlob(path);
			}
			catch (Exception) {
				return null;
			}
		}

		#endregion

		#region " Put values "

		/// <summary>
		/// A negative position throws, and a position inside the array replaces the value there. A
		/// position past the end pads with nulls first: with Count 2, Put(5, x) adds null at 2, 3
		/// and 4, then x at 5. Being protected, it is reachable from outside only through the typed
		/// overloads.
		/// </summary>
		protected JSONArray Put(int index, object value)
		{
			if (index < 0)
				throw new JSONException("JSONArray[" + index.ToString() + "] not found.");
			if (index < Count)
				this[index] = value;
			else {
				// The cast picks the string overload, which appends a null element.
				while (index != this.Count)
					Put((string)null);
				Put(value);
			}
			return this;
		}

		public JSONArray Put(int index, Boolean value)
		{
			return Put(index, (object)value);
		}

		public JSONArray Put(int index, Double value)
		{
			return Put(index, (object)value);
		}

		public JSONArray Put(int index, int value)
		{
			return Put(index, (object)value);
		}

		public JSONArray Put(int index, long value)
		{
			return Put(index, (object)value);
		}

		public JSONArray Put(int index, JSONArray value)
		{
			return Put(index, (object)value);
		}

		public JSONArray Put(int index, JSONObject value)
		{
			return Put(index, (object)value);
		}

		public JSONArray Put(int index, String value)
		{
			return Put(index, (object)value);
		}

		public JSONArray Put(int index, byte[] value)
		{
			// Bytes are stored as a Base64 string so that GetBlob can decode them again.
			return Put(index, (object)Convert.ToBase64String(value));
		}

		protected JSONArray Put(object value)
		{
			Add(value);
			return this;
		}

		public JSONArray Put(Boolean value)
		{
			return Put((object)value);
		}

		public JSONArray Put(Double value)
		{
			return Put((object)value);
		}

		public JSONArray Put(int value)
		{
			return Put((object)value);
		}

		public JSONArray Put(long value)
		{
			return Put((object)value);
		}

		/// <summary>
		/// An ArrayList or OrderedDictionary is stored as it is, not converted, so GetJSONArray and
		/// GetJSONObject will not return it: it is not a JSONArray or JSONObject.
		/// </summary>
		public JSONArray Put(ArrayList value)
		{
			return Put((object)value);
		}

		public JSONArray Put(JSONArray value)
		{
			return Put((object)value);
		}

		public JSONArray Put(OrderedDictionary value)
		{
			return Put((object)value);
		}

		public JSONArray Put(JSONObject value)
		{
			return Put((object)value);
		}

		public JSONArray Put(String value)
		{
			return Put((object)value);
		}

		/// <summary>
		/// With an int argument this overload is chosen over ArrayList.Remove(object), so it
		/// removes by position and returns the removed value. Out-of-range positions throw.
		/// </summary>
		public object Remove(int index)
		{
			if (index >= this.Count || index < 0)
				throw new JSONException("Index \"" + index.ToString() + "\" is out of range");
			object value = this[index];
			this.RemoveAt(index);
			return value;
		}

		#endregion

		public bool IsNull(int index)
		{
			// True both for a stored JSON null and for a position outside the array.
			return this.Opt(index) == null;
		}

		/// <summary>
		/// Compact output, the same as ToString(false, true).
		/// </summary>
		public override String ToString()
		{
			return JSONParser.JsonEncode(this, false, true);
		}

		public string ToString(bool indent, bool unicode)
		{
			return JSONParser.JsonEncode(this, indent, unicode);
		}
	}
}
