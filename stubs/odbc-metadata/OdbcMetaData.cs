// Stand-in for the embedded resource System.Data.Odbc.OdbcMetaData.xml that Mono's System.Data
// lacks: without it every OdbcConnection.GetSchema call throws ArgumentNullException ("xmlStream").
// Mono raises AppDomain.ResourceResolve for that name; Install hooks it and hands back this
// assembly, which embeds the metadata collections the ODBC metadata factory reads
// (OdbcMetaData.xml). A host calls Install once at start.
using System;
using System.Reflection;

namespace OdbcMetaData
{
	public static class OdbcMetaDataResource
	{
		private const string ResourceName = "System.Data.Odbc.OdbcMetaData.xml";

		private static bool _installed;

		/// <summary>
		/// Hook AppDomain.ResourceResolve so that System.Data finds the ODBC metadata here
		/// </summary>
		public static void Install()
		{
			if (!_installed)
			{
				_installed = true;
				AppDomain.CurrentDomain.ResourceResolve += Resolve;
			}
		}

		private static Assembly Resolve(object sender, ResolveEventArgs args)
		{
			return args.Name == ResourceName ? typeof(OdbcMetaDataResource).Assembly : null;
		}
	}
}
