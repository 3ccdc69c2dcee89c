/*
 * Cleans file names, paths and XML element names, and picks names not yet used in a directory.
 * SafeName strips characters the platform forbids in file names, tidies whitespace and dots, and
 * guards reserved device names. SafePath removes invalid characters while keeping separators and
 * colons, then runs SafeName on each segment after the root. UniqueFileName and
 * UniqueDirectoryName pass the suggestion through SafeName and probe the file system with numbered
 * suffixes, ending in a GUID. The XML helpers test characters against the ranges allowed at the
 * start of an XML name and inside it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace SYVAZO.Utilities
{
	public class NameHelper
	{
		public static string RemoveInvalidPathChars(string fileName, string fallback = null)
		{
			if (!string.IsNullOrEmpty(fileName)) {
				foreach (char ch in Path.GetInvalidFileNameChars()) {
					// Separators and the colon are kept so SafePath still sees directories and a
					// drive root; which other characters are removed depends on the platform's
					// list.
					if(ch == '/' || ch == '\\' || ch == ':') continue;
					int k;
					while ((k = fileName.IndexOf(ch)) >= 0)
						fileName = fileName.Remove(k, 1);
				}
				return fileName;
			}
			// For null or empty input the fallback is returned, or the input unchanged when there
			// is no fallback.
			return fallback ?? fileName;
		}

		public static string SafeName(string fileName, string fallback = null)
		{
			if (!string.IsNullOrEmpty(fileName)) {
				foreach (char ch in Path.GetInvalidFileNameChars()) {
					int k;
					while ((k = fileName.IndexOf(ch)) >= 0)
						fileName = fileName.Remove(k, 1);
				}
				// Spaces and dots are trimmed from both ends and inner whitespace runs become one
				// space, so "  a  b. " becomes "a b". A name made only of dots and spaces ends up
				// empty.
				fileName = new Regex(@"\s+").Replace(fileName.Trim().Trim('.'), " ");
				// Only an exact match is caught, compared in lower case: "CON" becomes "CON_",
				// while "con.txt" stays as it is.
				if (_invalidNames.Contains(fileName.ToLower()))
					fileName += "_";
				if (String.Compare(fileName, ".", true) == 0)
					fileName = "_";
				else if (String.Compare(fileName, "..", true) == 0)
					fileName = "__";
				return fileName;
			}
			return fallback ?? fileName;
		}

		public static string SafePath(string path)
		{
			path = RemoveInvalidPathChars(path);
			if (!string.IsNullOrEmpty(path)) {
				List<string> p = new List<string>();
				// The root is kept apart so SafeName does not strip its colon, and its trailing
				// separator is dropped because Join puts one back. On Windows, "C:\dir\f?.txt"
				// gives the root "C:" and the segments "dir" and "f.txt", and comes out as
				// "C:\dir\f.txt".
				if (Path.IsPathRooted(path)) {
					p.Add(Path.GetPathRoot(path).TrimEnd(Path.DirectorySeparatorChar));
					path = path.Substring(Path.GetPathRoot(path).Length);
				}
				foreach(string part in path.Split(Path.DirectorySeparatorChar))
					p.Add(SafeName(part));
				path = string.Join(Path.DirectorySeparatorChar.ToString(), p.ToArray());
			}
			return path;
		}

		static List<string> _invalidNames = new List<string> {
			"con",
			"prn",
			"aux",
			"nul",
			"com1",
			"com2",
			"com3",
			"com4",
			"com5",
			"com6",
			"com7",
			"com8",
			"com9",
			"lpt1",
			"lpt2",
			"lpt3",
			"lpt4",
			"lpt5",
			"lpt6",
			"lpt7",
			"lpt8",
			"lpt9"
		};

		#region " Validation for XML elements "

		/// <summary>
		/// Covers ASCII letters, the underscore and the listed higher ranges; digits, the hyphen,
		/// the dot and the colon are not allowed at the start.
		/// </summary>
		private static bool ValidNameStartChar(int c)
		{
			if (c.CompareTo('A') >= 0 && c.CompareTo('Z') <= 0)
				return true;
			if (c.CompareTo('a') >= 0 && c.CompareTo('z') <= 0)
				return true;
			if (c.CompareTo('_') == 0)
				return true;
			if ((c >= 0xC0 && c <= 0xD6) || (c >= 0xD8 && c <= 0xF6) || (c >= 0xF8 && c <= 0x2FF) || (c >= 0x370 && c <= 0x37D) || (c >= 0x37F && c <= 0x1FFF) || (c >= 0x200C && c <= 0x200D) || (c >= 0x2070 && c <= 0x218F) || (c >= 0x2C00 && c <= 0x2FEF) || (c >= 0x3001 && c <= 0xD7FF) || (c >= 0xF900 && c <= 0xFDCF) || (c >= 0xFDF0 && c <= 0xFFFD) || (c >= 0x10000 && c <= 0xEFFFF))
				return true;
			return false;
		}

		private static bool ValidNameChar(int c)
		{
			if (ValidNameStartChar(c))
				return true;
			if (c.CompareTo('-') == 0)
				return true;
			if (c.CompareTo('.') == 0)
				return true;
			if (c.CompareTo('0') >= 0 && c.CompareTo('9') <= 0)
				return true;
			if (c == 0xB7 || (c >= 0x300 && c <= 0x36F) || (c >= 0x203F && c <= 0x2040))
				return true;
			return false;
		}

		public static bool IsValidXmlElementName(string elementName)
		{
			if (string.IsNullOrEmpty(elementName))
				return false;
			// The first character must meet the stricter start rule; the loop checks it again with
			// the wider rule, which it then always passes.
			if (!ValidNameStartChar(elementName[0]))
				return false;
			foreach (char c in elementName) {
				if (!ValidNameChar(c))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Each invalid character is replaced one for one, so "1a b" becomes "_a_b"; null or empty
		/// input gives just the replacement.
		/// </summary>
		public static String MakeValidXmlElementName(string elementName, string replacement = "_")
		{
			String result = "";
			if (String.IsNullOrEmpty(elementName))
				return replacement;
			if (!ValidNameStartChar(elementName[0]))
				result += replacement;
			else
				result += elementName[0];
			for (int x = 1; x < elementName.Length; x++) {
				if (!ValidNameChar(elementName[x]))
					result += replacement;
				else
					result += elementName[x];
			}
			return result;
		}

		public static string CleanInvalidXmlChars(string text)
		{
			// The regex keeps well-formed surrogate pairs through $1 and deletes every other
			// character outside tab, line feed, carriage return and the ranges 0x20-0xD7FF and
			// 0xE000-0xFFFD, lone surrogates included. Dots and colons are then trimmed from the
			// ends, then whitespace, and every remaining colon is removed, so ".a:b." becomes
			// "ab".
			return Regex.Replace(text, @"([\uD800-\uDBFF][\uDC00-\uDFFF])|[^\x09\x0A\x0D\x20-\uD7FF\uE000-\uFFFD]", "$1").Trim('.', ':').Trim().Replace(":", "");
		}

		#endregion

		#region " Generate unique names for directories or files "

		public static string UniqueFileName(DirectoryInfo dir, string suggestedName, string fallback = null)
		{
			suggestedName = SafeName(suggestedName, fallback);
			if (!String.IsNullOrWhiteSpace(suggestedName)) {
				string name = Path.GetFileNameWithoutExtension(suggestedName);
				string nameFirst = name;
				string ext = Path.GetExtension(suggestedName) ?? "";
				// Tries the name itself and then _001 through _998 before the extension, so when
				// "report.txt" exists the next candidate is "report_001.txt". Only the name is
				// returned, not the full path.
				for (int i = 1; i < 1000; i++) {
					if (!File.Exists(Path.Combine(dir.FullName, String.Format("{0}{1}", name, ext))))
						return String.Format("{0}{1}", name, ext);
					name = String.Format("{0}_{1:000}", nameFirst, i);
				}
			}
			// Reached when every candidate exists or SafeName leaves nothing; the GUID carries no
			// extension.
			return Guid.NewGuid().ToString();
		}

		public static string UniqueDirectoryName(DirectoryInfo dir, string suggestedName, string fallback = null)
		{
			suggestedName = SafeName(suggestedName, fallback);
			if (!String.IsNullOrWhiteSpace(suggestedName)) {
				string name = suggestedName;
				for (int i = 1; i < 1000; i++) {
					if (!Directory.Exists(Path.Combine(dir.FullName, name)))
						return name;
					// The suffix goes after the whole name, since directory names are not split
					// into name and extension.
					name = String.Format("{0}_{1:000}", suggestedName, i);
				}
			}
			return Guid.NewGuid().ToString();
		}

		#endregion
	}
}
