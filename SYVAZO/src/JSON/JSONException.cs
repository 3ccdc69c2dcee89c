/*
 * Exception used for JSON parse, lookup and conversion errors, optionally wrapping the cause.
 */
using System;

namespace  SYVAZO.JSON
{
	public class JSONException : Exception
	{
		public JSONException(String message)
			: base(message)
		{ }

		public JSONException(String message, Exception innerException)
			: base(message, innerException)
		{ }
	}
}
