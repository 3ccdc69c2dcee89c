/*
 * Runs a Java schema server as a child process on a port the operating system chooses, exposes
 * that port, and kills the process on Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Marshal.Tests.Tcp
{
    /// <summary>
    /// The schema server stand-in (stubs/schema-server) on a free localhost port, for one test class.
    /// </summary>
    public sealed class SchemaServer : IDisposable
    {
        readonly Process _java;

        public int Port { get; }

        public SchemaServer()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binary directory until it reaches the one that holds stubs.
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            // Port 0 lets the server pick a free port. The first line it writes has the port as
            // its third space-separated word.
            _java = Process.Start(new ProcessStartInfo("java",
                "-cp /usr/share/java/postgresql.jar:/usr/share/java/gson.jar " + Path.Combine(dir, "stubs/schema-server/SchemaServer.java") + " 0")
                { UseShellExecute = false, RedirectStandardOutput = true });
            // "listening on PORT"
            Port = int.Parse(_java.StandardOutput.ReadLine().Split(' ')[2]);
        }

        public void Dispose()
        {
            // Waiting after Kill ensures the process has ended before the next class starts its
            // own.
            _java.Kill();
            _java.WaitForExit();
        }
    }
}
