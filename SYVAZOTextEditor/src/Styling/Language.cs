using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;

namespace SYVAZOTextEditor.Styling
{
	/// <summary>
	/// What the TextEditor colours: keywords (matched ignoring case), line and block comments and
	/// string literals, each with its colour. Read from a definition embedded in this assembly,
	/// e.g. "SYVAZOTextEditor.Languages.TSQL.xml":
	/// &lt;Language&gt;&lt;Keywords Color=".."&gt;A B ..&lt;/Keywords&gt;
	/// &lt;Comment Line="--" Start="/*" End="*/" Color=".."/&gt;&lt;String Delimiter="'" Color=".."/&gt;&lt;/Language&gt;.
	/// A missing element or attribute leaves that kind uncoloured.
	/// </summary>
	public class Language
	{
		public HashSet<string> Keywords { get; private set; }
		public Color KeywordColor { get; private set; }
		public string LineComment { get; private set; }
		public string BlockCommentStart { get; private set; }
		public string BlockCommentEnd { get; private set; }
		public Color CommentColor { get; private set; }
		public string StringDelimiter { get; private set; }
		public Color StringColor { get; private set; }

		/// <summary>
		/// Throws ArgumentException when no resource of that name is embedded.
		/// </summary>
		public Language(string resourceName)
		{
			var doc = new XmlDocument();
			using (Stream s = typeof(Language).Assembly.GetManifestResourceStream(resourceName)) {
				if (s == null)
					throw new ArgumentException("No language resource \"" + resourceName + "\".", "resourceName");
				doc.Load(s);
			}
			XmlElement root = doc.DocumentElement;

			Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			XmlElement e = root["Keywords"];
			if (e != null) {
				foreach (string k in e.InnerText.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
					Keywords.Add(k);
				KeywordColor = ColorOf(e);
			}
			if ((e = root["Comment"]) != null) {
				LineComment = e.GetAttribute("Line");
				BlockCommentStart = e.GetAttribute("Start");
				BlockCommentEnd = e.GetAttribute("End");
				CommentColor = ColorOf(e);
			}
			if ((e = root["String"]) != null) {
				StringDelimiter = e.GetAttribute("Delimiter");
				StringColor = ColorOf(e);
			}
		}

		private static Color ColorOf(XmlElement e)
		{
			return ColorTranslator.FromHtml(e.GetAttribute("Color"));
		}
	}
}
