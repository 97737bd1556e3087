/*
 * Checks the hex helpers in both directions: bytes to an upper-case hex string with no separators,
 * a spaced mixed-case string back to the same bytes, and characters to their codes, where 'A' is
 * 0x41 and 'B' is 0x42.
 */
using libPCSC;
using libSmartCard.Utility;
using Xunit;

namespace Tests
{
    public class HexTests
    {
        [Fact]
        public void HexHelpersConvertBothWays()
        {
            byte[] bytes = { 0x00, 0x3F, 0xA4, 0xFF };
            Assert.Equal("003FA4FF", HelperClass.HexValuesToHexString(bytes));
            Assert.Equal(bytes, SBConvert.HexStringToByte("00 3f A4ff"));
            Assert.Equal("4142", HelperClass.HexCharsToHexString(new[] { 'A', 'B' }));
        }
    }
}
