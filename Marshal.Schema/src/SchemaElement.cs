namespace Marshal.Schema
{
	/// <summary>
	/// Element parent
	/// </summary>
	public class SchemaElement
	{
		/// <summary>
		/// Get documentation
		/// </summary>
		/// <returns></returns>
		public virtual string Documentation()
		{
			// Base elements have no documentation, so return empty rather than null.
			return "";
		}
	}
}
