using System;
using System.Diagnostics;
using System.Text;

namespace libPCSC
{
    /// <summary>
    /// Small helpers shared by the smart-card libraries: hex text and platform checks.
    /// </summary>
    public static class HelperClass
    {
        /// <summary>
        /// Bytes as upper-case hex text without separators; null gives an empty string.
        /// </summary>
        public static string HexValuesToHexString(byte[] values)
        {
            if (values == null) return "";
            StringBuilder sb = new StringBuilder(values.Length * 2);
            foreach (byte b in values) sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        /// <summary>
        /// Characters that carry byte values (one byte each, as read from a byte stream) as hex text.
        /// </summary>
        public static string HexCharsToHexString(char[] values)
        {
            if (values == null) return "";
            StringBuilder sb = new StringBuilder(values.Length * 2);
            foreach (char c in values) sb.Append(((byte)c).ToString("X2"));
            return sb.ToString();
        }

        public static bool IsRunningOnMono()
        {
            return Type.GetType("Mono.Runtime") != null;
        }

        /// <summary>
        /// Debug trace line; goes to the trace listeners (stderr when SMARTCARD_DEBUG is set).
        /// </summary>
        public static void DebugMac(string msg)
        {
            Trace.WriteLine(msg);
            if (Environment.GetEnvironmentVariable("SMARTCARD_DEBUG") != null) Console.Error.WriteLine(msg);
        }
    }
}
