using System;
using System.Text;

namespace libSmartCard.Utility
{
    /// <summary>
    /// Conversions between bytes, hex text and text.
    /// </summary>
    public static class SBConvert
    {
        public static string NewLine = Environment.NewLine;

        public static string HexValuesToHexString(byte[] values)
        {
            return libPCSC.HelperClass.HexValuesToHexString(values);
        }

        /// <summary>
        /// Hex text (spaces allowed) to bytes.
        /// </summary>
        public static byte[] HexStringToByte(string hex)
        {
            hex = hex.Replace(" ", "");
            if (hex.Length % 2 != 0) throw new FormatException("odd number of hex digits");
            byte[] result = new byte[hex.Length / 2];
            for (int i = 0; i < result.Length; i++) result[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            return result;
        }

        /// <summary>
        /// Bytes as text (UTF-8).
        /// </summary>
        public static string HexValuesToString(byte[] values)
        {
            return values == null ? "" : Encoding.UTF8.GetString(values);
        }
    }
}
