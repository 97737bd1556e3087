using System.Collections.Generic;
using System.Text;

namespace libSmartCard
{
    /// <summary>
    /// PIN verification, by the software or on the reader's PIN pad. The card object remembers
    /// which PINs it verified on this connection.
    /// </summary>
    public partial class SmartCard
    {
        private readonly HashSet<byte> verifiedPins = new HashSet<byte>();

        /// <summary>
        /// True when the PIN was verified on this connection.
        /// </summary>
        internal bool IsVerified(byte pinRef)
        {
            lock (verifiedPins) return verifiedPins.Contains(pinRef);
        }

        private CardResponse Remember(byte pinRef, CardResponse r)
        {
            lock (verifiedPins)
            {
                if (r.Success) verifiedPins.Add(pinRef);
                else verifiedPins.Remove(pinRef);
            }
            return r;
        }

        /// <summary>
        /// VERIFY with the PIN (ASCII digits).
        /// </summary>
        internal CardResponse VerifyPin(byte pinRef, string pin)
        {
            return Remember(pinRef, Transmit(Apdu(0x00, 0x20, 0x00, pinRef, Encoding.ASCII.GetBytes(pin), -1)));
        }

        /// <summary>
        /// VERIFY with the PIN entered on the reader's pad (PC/SC part 10 FEATURE_VERIFY_PIN_DIRECT);
        /// null when the reader has no pad.
        /// </summary>
        internal CardResponse VerifyPinPad(byte pinRef, int minLength, int maxLength)
        {
            uint code;
            if (!Features.TryGetValue(FEATURE_VERIFY_PIN_DIRECT, out code)) return null;
            byte[] apdu = { 0x00, 0x20, 0x00, pinRef, (byte)maxLength };
            List<byte> s = new List<byte>
            {
                30, 10,             // timeouts (s)
                0x82,               // ASCII, bytes, PIN starts after the APDU header
                (byte)maxLength,    // PIN block size
                0x00,               // no length field in the block
                (byte)maxLength, (byte)minLength, // wPINMaxExtraDigit: min, max
                0x02,               // validation by the OK key
                0x01, 0x09, 0x04, 0x00, // one message, language 0x0409, message index 0
                0x00, 0x00, 0x00,   // T=1 prologue
                (byte)apdu.Length, 0x00, 0x00, 0x00
            };
            s.AddRange(apdu);
            return Remember(pinRef, PadCommand(code, s));
        }

        /// <summary>
        /// Hands a PIN structure to the reader's pad feature; the card's status word comes back
        /// (6F00 when the reader answers without one).
        /// </summary>
        private CardResponse PadCommand(uint code, List<byte> structure)
        {
            byte[] r;
            lock (transactionLock) r = wrapper.Control(handle, code, structure.ToArray());
            return new CardResponse(null, r.Length < 2 ? (ushort)0x6F00 : (ushort)((r[r.Length - 2] << 8) | r[r.Length - 1]));
        }
    }
}
