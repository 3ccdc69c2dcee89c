/*
 * Keeps a newest-first list of connection strings as one multi-string value in the current user's
 * registry. The setter reads the list through the getter, moves the string to the front, trims the
 * list and writes the whole array back.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace Marshal.SQLUtility.Ctrl
{
    /// <summary>
    /// The recent connection strings, kept in the current user's registry, newest first and
    /// without repeats.
    /// </summary>
    public class CRegistry
    {
        const string KeyPath = @"Software\Marshal\SQLUtility";
        const string RecentConnectionStrings = "RecentConnectionStrings";
        const int MaxRecentConnectionStrings = 10;

        public static string[] GetRecentConnectionStrings()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath))
            {
                // A missing key, a missing value, or a value of another kind that fails the as
                // cast all give an empty array, never null.
                return (key == null ? null : key.GetValue(RecentConnectionStrings) as string[]) ?? new string[0];
            }
        }

        /// <summary>
        /// Puts the connection string first; an empty one is not kept.
        /// </summary>
        public static void SetRecentConnectionStrings(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                return;
            }

            List<string> recent = new List<string>(GetRecentConnectionStrings());
            // Removing before inserting avoids repeats: [a, b, c] given b becomes [b, a, c].
            recent.Remove(connectionString);
            recent.Insert(0, connectionString);
            if (recent.Count > MaxRecentConnectionStrings)
            {
                // Eleven entries become ten: RemoveRange(10, 1) drops the oldest.
                recent.RemoveRange(MaxRecentConnectionStrings, recent.Count - MaxRecentConnectionStrings);
            }

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue(RecentConnectionStrings, recent.ToArray(), RegistryValueKind.MultiString);
            }
        }
    }
}
