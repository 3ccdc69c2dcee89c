using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SYVAZOTextEditor.Styling;

namespace SYVAZOTextEditor
{
	/// <summary>
	/// A RichTextBox that colours its text by its Language whenever the text changes; with a null
	/// Language the text stays in ForeColor. Colouring keeps the caret and selection and restyles
	/// only where the colours changed: typing costs a few selections however long the text, and
	/// adds little to the undo list.
	/// </summary>
	public class TextEditor : RichTextBox
	{
		private static readonly char[] LineBreaks = { '\r', '\n' };
		private Language _language;
		private bool _colouring;
		private string _text = "";	// the text as last coloured
		private int[] _argb = new int[0];	// the colour given to each of its characters

		/// <summary>
		/// Lines do not wrap: Mono's RichTextBox hangs or fails when it colours wrapped lines.
		/// </summary>
		public TextEditor()
		{
			WordWrap = false;
		}

		public Language Language {
			get {
				return _language;
			}
			set {
				_language = value;
				Colour();
			}
		}

		/// <summary>
		/// Setting the text replaces the colours too, so none is taken as known.
		/// </summary>
		public override string Text {
			get {
				return base.Text;
			}
			set {
				_text = "";
				base.Text = value;
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			_text = "";
			Colour();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			Colour();
			base.OnTextChanged(e);
		}

		/// <summary>
		/// Characters outside the edit keep the colours last given to them; those of the edit and
		/// of the caret's line are not taken as known (an edit among repeated characters can lie
		/// before the place where the old and new texts first differ). Runs whose colour is wrong
		/// or not known are restyled.
		/// </summary>
		private void Colour()
		{
			if (_colouring || !IsHandleCreated)
				return;
			_colouring = true;
			int start = SelectionStart, length = SelectionLength;
			SetRedraw(false);
			try {
				string text = Text;
				int n = text.Length, before = 0, after = 0;
				while (before < n && before < _text.Length && text[before] == _text[before])
					before++;
				while (after < n - before && after < _text.Length - before && text[n - 1 - after] == _text[_text.Length - 1 - after])
					after++;
				int[] had = new int[n];	// 0: not known
				Array.Copy(_argb, had, before);
				Array.Copy(_argb, _text.Length - after, had, n - after, after);
				int lo = Math.Min(before, start), hi = Math.Max(n - after, start);
				while (lo > 0 && text[lo - 1] != '\n')
					lo--;
				while (hi < n && text[hi] != '\n')
					hi++;
				Array.Clear(had, lo, hi - lo);

				int[] argb = new int[n];
				for (int i = 0; i < n; ) {
					Color color;
					int end = Token(text, i, out color);
					int c = (color.IsEmpty ? ForeColor : color).ToArgb();
					for (; i < end; i++)
						argb[i] = c;
				}
				for (int i = 0; i < n; ) {
					int end = i + 1;
					bool wrong = had[i] != argb[i];
					while (end < n && argb[end] == argb[i] && (had[end] != argb[end]) == wrong)
						end++;
					if (wrong)
						Restyle(text, i, end, Color.FromArgb(argb[i]));
					i = end;
				}
				_text = text;
				_argb = argb;
				Select(start, length);
			}
			finally {
				SetRedraw(true);
				_colouring = false;
			}
		}

		/// <summary>
		/// Returns the end of the comment, string, word or single character at i (of the whole
		/// text when there is no Language); color is that of the comment, string or keyword, Empty
		/// otherwise. An unclosed comment or string runs to the end of the text.
		/// </summary>
		private int Token(string text, int i, out Color color)
		{
			Language l = _language;
			color = Color.Empty;
			if (l == null)
				return text.Length;
			if (At(text, i, l.LineComment)) {
				color = l.CommentColor;
				return Past(text, text.IndexOf('\n', i), 0);
			}
			if (At(text, i, l.BlockCommentStart)) {
				color = l.CommentColor;
				return Past(text, text.IndexOf(l.BlockCommentEnd, i + l.BlockCommentStart.Length, StringComparison.Ordinal), l.BlockCommentEnd.Length);
			}
			if (At(text, i, l.StringDelimiter)) {
				color = l.StringColor;
				return Past(text, text.IndexOf(l.StringDelimiter, i + l.StringDelimiter.Length, StringComparison.Ordinal), l.StringDelimiter.Length);
			}
			int end = i + 1;
			if (IsWordChar(text[i])) {
				while (end < text.Length && IsWordChar(text[end]))
					end++;
				if (l.Keywords.Contains(text.Substring(i, end - i)))
					color = l.KeywordColor;
			}
			return end;
		}

		private static bool At(string text, int i, string s)
		{
			return !string.IsNullOrEmpty(s) && string.CompareOrdinal(text, i, s, 0, s.Length) == 0;
		}

		private static int Past(string text, int found, int length)
		{
			return found < 0 ? text.Length : found + length;
		}

		private static bool IsWordChar(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#';
		}

		/// <summary>
		/// Line by line, leaving out the line breaks: Mono's SelectionColor reads a selection's
		/// tags on its first line only.
		/// </summary>
		private void Restyle(string text, int start, int end, Color color)
		{
			while (start < end) {
				int stop = text.IndexOfAny(LineBreaks, start, end - start);
				if (stop < 0)
					stop = end;
				if (stop > start) {
					Select(start, stop - start);
					if (SelectionColor.ToArgb() != color.ToArgb())
						SelectionColor = color;
				}
				start = stop + 1;
			}
		}

		[DllImport("user32.dll")]
		private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// WM_SETREDRAW stops the flicker of the many selections on Windows; Mono has no user32.
		/// </summary>
		private void SetRedraw(bool on)
		{
			if (Environment.OSVersion.Platform != PlatformID.Win32NT)
				return;
			SendMessage(Handle, 0x000B, (IntPtr)(on ? 1 : 0), IntPtr.Zero);
			if (on)
				Invalidate();
		}
	}
}
