using System;
using System.Linq;
using SYVAZOTextEditor.Styling;
using Xunit;
using Editor = SYVAZOTextEditor.TextEditor;

namespace Marshal.Tests.TextEditor
{
    public class TextEditorTests
    {
        private static Language TSql() => new Language("SYVAZOTextEditor.Languages.TSQL.xml");

        private static Editor NewEditor(Language language, string text)
        {
            var ed = new Editor();
            IntPtr handle = ed.Handle;
            ed.Language = language;
            ed.Text = text;
            return ed;
        }

        /// <summary>
        /// The one colour (ARGB) of the characters of a piece of the text, line breaks left out,
        /// or 0 when they differ. Read a character at a time: Mono's SelectionColor of a longer
        /// range can also see empty leftover runs.
        /// </summary>
        private static int ArgbOf(Editor ed, string piece, int occurrence = 0)
        {
            int i = -1;
            for (int n = 0; n <= occurrence; n++)
                i = ed.Text.IndexOf(piece, i + 1, StringComparison.Ordinal);
            var argbs = Enumerable.Range(i, piece.Length).Where(k => ed.Text[k] != '\n')
                .Select(k => { ed.Select(k, 1); return ed.SelectionColor.ToArgb(); }).Distinct().ToList();
            return argbs.Count == 1 ? argbs[0] : 0;
        }

        [Fact]
        public void LanguageLoadsFromResource()
        {
            Language l = TSql();
            Assert.Contains("select", l.Keywords);
            Assert.Equal("--", l.LineComment);
            Assert.Equal("*/", l.BlockCommentEnd);
            Assert.Equal("'", l.StringDelimiter);
            Assert.Throws<ArgumentException>(() => new Language("SYVAZOTextEditor.Languages.None.xml"));
        }

        [Fact]
        public void ColoursAsTyped()
        {
            Language l = TSql();
            string text = "select name -- from here\n/* where\nx */ from t where a = 'it''s from'";
            using (Editor ed = NewEditor(l, text))
            {
                Assert.Equal(text, ed.Text);
                Assert.Equal(l.KeywordColor.ToArgb(), ArgbOf(ed, "select"));
                Assert.Equal(l.KeywordColor.ToArgb(), ArgbOf(ed, "from", 1));
                Assert.Equal(ed.ForeColor.ToArgb(), ArgbOf(ed, " name "));
                Assert.Equal(l.CommentColor.ToArgb(), ArgbOf(ed, "-- from here"));
                Assert.Equal(l.CommentColor.ToArgb(), ArgbOf(ed, "/* where\nx */"));
                Assert.Equal(l.StringColor.ToArgb(), ArgbOf(ed, "'it''s from'"));

                // Typing after a keyword: the new word is plain, the caret stays after it.
                ed.Select(6, 0);
                ed.SelectedText = "x";
                Assert.Equal(7, ed.SelectionStart);
                Assert.Equal(0, ed.SelectionLength);
                Assert.Equal(ed.ForeColor.ToArgb(), ArgbOf(ed, "selectx"));

                // Deleting a comment's start uncolours the lines after it up to the comment's end.
                ed.Select(ed.Text.IndexOf("/*"), 2);
                ed.SelectedText = "";
                Assert.Equal(ed.ForeColor.ToArgb(), ArgbOf(ed, "x */"));
                Assert.Equal(l.KeywordColor.ToArgb(), ArgbOf(ed, "where"));

                // A quote typed before a quote, where the old and new texts first differ after it.
                ed.Text = "x 'y'";
                ed.Select(2, 0);
                ed.SelectedText = "'";
                Assert.Equal(l.StringColor.ToArgb(), ArgbOf(ed, "''"));
            }
        }

        [Fact]
        public void NullLanguageLeavesTextPlain()
        {
            using (Editor ed = NewEditor(TSql(), "select 'a' -- b"))
            {
                ed.Select(2, 3);
                ed.Language = null;
                Assert.Equal(2, ed.SelectionStart);
                Assert.Equal(3, ed.SelectionLength);
                Assert.Equal(ed.ForeColor.ToArgb(), ArgbOf(ed, "select 'a' -- b"));
            }
        }
    }
}
