using System;
using System.IO;
using System.Security.Cryptography;


namespace SYVAZO.Hash
{
    /// <summary>Static methods for calculating the SHA384 hash of either a byte[] or a stream.</summary>
    public class SHA384
    {
        /// <summary>Returns SHA384 file signature for a supplied FileInfo object.</summary>
        /// <param name="fInfo">FileInfo object of file in question.</param>
        /// <returns>SHA384 hash as hex string, all in CAPS and with dashes removed (For example: ABADAC4CFB9C4B2BC25EE08EC1C0ED2A)</returns>
        public static string CalculateHash(FileInfo fInfo) {
            return CalculateHash(fInfo.FullName);
        }


        /// <summary>Returns SHA384 file signature for a supplied path.</summary>
        /// <param name="path">Path to file in question.</param>
        /// <returns>SHA384 hash as hex string, all in CAPS and with dashes removed (For example: ABADAC4CFB9C4B2BC25EE08EC1C0ED2A)</returns>
        public static string CalculateHash(string path) {
            // FileShare.Read lets others read the file during hashing but not write to it. A
            // missing file throws before any hashing starts.
            using (var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read)) {
                return CalculateHash(fileStream);
            }
        }


        /// <summary>Returns SHA384 file signature for a supplied byte array.</summary>
        /// <param name="data">Byte array to hash.</param>
        /// <returns>SHA384 hash as hex string, all in CAPS and with dashes removed (For example: ABADAC4CFB9C4B2BC25EE08EC1C0ED2A)</returns>
        public static string CalculateHash(byte[] data) {
            // A fresh provider per call means concurrent callers never share one hash object's
            // state.
            using (var sha = new SHA384CryptoServiceProvider()) {
                // BitConverter writes "AB-CD-..."; dropping the dashes leaves two hex digits per
                // byte, so the 48-byte SHA384 digest becomes 96 characters.
                return BitConverter.ToString(sha.ComputeHash(data)).ToUpper().Replace("-", "");
            }
        }


        /// <summary>Returns SHA384 file signature for a supplied stream.</summary>
        /// <param name="data">Byte stream to hash.</param>
        /// <returns>SHA384 hash as hex string, all in CAPS and with dashes removed (For example: ABADAC4CFB9C4B2BC25EE08EC1C0ED2A)</returns>
        public static string CalculateHash(Stream data) {
            using (var sha = new SHA384CryptoServiceProvider()) {
                // Hashing reads from the stream's current position to its end and leaves it there.
                // The stream is not closed; the caller owns it.
                return BitConverter.ToString(sha.ComputeHash(data)).ToUpper().Replace("-", "");
            }
        }
    }
}
