/*
 * A tab page that hosts one QueryControl filling its whole area. The public constructor passes the
 * connection string and message callback on to that control and records a dynamic flag, which is
 * readable afterwards but cannot be changed.
 */
using System.Windows.Forms;
using System.Data.Odbc;

namespace Marshal.SQLUtility.Ctrl
{
    public class QueryTab : TabPage
    {
        private bool _dynamic;
        private QueryControl _queryControl;

        /// <summary>
        /// base constructor.
        /// </summary>
        protected QueryTab(string text) : base(text)
        {
            // The control is created and docked before being added, so it fills the tab. The
            // protected constructor stops here, leaving the connection string and callback unset.
            _queryControl = new QueryControl(); 
            _queryControl.Dock = DockStyle.Fill;
            this.Controls.Add(this.QueryControl);
        }

        public QueryTab( string text, string connectionString, MessageHandler messageCallback, bool dynamic) : 
            this(text)
        {
            _dynamic = dynamic;

            this.QueryControl.ConnectionString = connectionString;
            this.QueryControl.MessageCallback = messageCallback;
        }

        /// <summary>
        /// The QueryControl
        /// </summary>
        public QueryControl QueryControl
        {
            get { return _queryControl; }
        }

        /// <summary>
        /// Set only through the public constructor; the protected one leaves it false.
        /// </summary>
        public bool Dynamic
        {
            get { return _dynamic; }
        }
    }
}
