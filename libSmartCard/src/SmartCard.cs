using System;
using System.Collections.Generic;
using libPCSC;

namespace libSmartCard
{
    /// <summary>
    /// A connected card: APDU exchange through PC/SC, transactions, the card's version from its
    /// ATR, and the reader's features.
    /// </summary>
    public partial class SmartCard
    {
        private const byte FEATURE_VERIFY_PIN_DIRECT = 0x06;
        private const byte FEATURE_EXECUTE_PACE = 0x20;
        private const byte OsMarker = 0xC7;

        private readonly pcscWrapper wrapper;
        private IntPtr handle;
        private byte[] atr;
        private int transactionDepth;
        private readonly object transactionLock = new object();
        private Dictionary<byte, uint> features;

        public SmartCard(pcscWrapper wrapper, string reader)
        {
            this.wrapper = wrapper;
            Reader = reader;
            handle = wrapper.Connect(reader, SCARD_ShareMode.SCARD_SHARE_SHARED);
            atr = wrapper.GetATR(handle);
        }

        public string Reader { get; private set; }

        public bool Connected { get { return handle != IntPtr.Zero; } }

        /// <summary>
        /// True for a card of the TCOS family (see SmartCard_TCOS2 and SmartCard_TCOS3).
        /// </summary>
        public virtual bool TCOS { get { return false; } }

        public void DisConnect()
        {
            if (handle == IntPtr.Zero) return;
            try
            {
                wrapper.Disconnect(handle, SCARD_Disposition.SCARD_LEAVE_CARD);
            }
            finally
            {
                handle = IntPtr.Zero;
                transactionDepth = 0;
            }
        }

        /// <summary>
        /// Opens the connection again, after an error or a disconnect.
        /// </summary>
        public void Reconnect()
        {
            lock (transactionLock) transactionDepth = 0;
            if (handle == IntPtr.Zero) handle = wrapper.Connect(Reader, SCARD_ShareMode.SCARD_SHARE_SHARED);
            else wrapper.Reconnect(handle, SCARD_ShareMode.SCARD_SHARE_SHARED, SCARD_Disposition.SCARD_LEAVE_CARD);
            atr = wrapper.GetATR(handle);
        }

        /// <summary>
        /// Begins a transaction; nested calls are counted and only the outermost one locks the card.
        /// </summary>
        public void BeginTransaction()
        {
            lock (transactionLock)
            {
                if (transactionDepth == 0) wrapper.BeginTransaction(handle);
                transactionDepth++;
            }
        }

        /// <summary>
        /// Ends a transaction; the card is released when the outermost one ends. An end without a
        /// begin does nothing.
        /// </summary>
        public void EndTransaction()
        {
            lock (transactionLock)
            {
                if (transactionDepth == 0) return;
                transactionDepth--;
                if (transactionDepth == 0) wrapper.EndTransaction(handle, SCARD_Disposition.SCARD_LEAVE_CARD);
            }
        }

        /// <summary>
        /// Sends a command; answers 61xx (more data) and 6Cxx (wrong length) are followed up.
        /// </summary>
        internal CardResponse Transmit(byte[] apdu)
        {
            if (handle == IntPtr.Zero) throw new SmartCardException("Card not connected", Reader);
            lock (transactionLock)
            {
                byte[] r = wrapper.Transmit(handle, apdu);
                if (r.Length == 2 && r[0] == 0x6C)
                {
                    byte[] again = (byte[])apdu.Clone();
                    again[again.Length - 1] = r[1];
                    r = wrapper.Transmit(handle, again);
                }
                List<byte> data = new List<byte>();
                while (r.Length >= 2 && r[r.Length - 2] == 0x61)
                {
                    for (int i = 0; i < r.Length - 2; i++) data.Add(r[i]);
                    r = wrapper.Transmit(handle, new byte[] { 0x00, 0xC0, 0x00, 0x00, r[r.Length - 1] });
                }
                if (r.Length < 2) throw new SmartCardException("Invalid response", HelperClass.HexValuesToHexString(r));
                for (int i = 0; i < r.Length - 2; i++) data.Add(r[i]);
                return new CardResponse(data.ToArray(), (ushort)((r[r.Length - 2] << 8) | r[r.Length - 1]));
            }
        }

        /// <summary>
        /// A case 1-4 command APDU.
        /// </summary>
        protected static byte[] Apdu(byte cla, byte ins, byte p1, byte p2, byte[] data, int le)
        {
            List<byte> apdu = new List<byte> { cla, ins, p1, p2 };
            if (data != null && data.Length > 0)
            {
                apdu.Add((byte)data.Length);
                apdu.AddRange(data);
            }
            if (le >= 0) apdu.Add((byte)le);
            return apdu.ToArray();
        }

        #region version from the ATR

        /// <summary>
        /// The pre-issuing data in the ATR's historical bytes (compact-TLV tag 6): OS marker,
        /// major version, minor version, chip code; null when the ATR has none.
        /// </summary>
        internal static byte[] PreIssuingData(byte[] atr)
        {
            if (atr == null || atr.Length < 2) return null;
            int k = atr[1] & 0x0F;
            int y = atr[1] >> 4;
            int pos = 2;
            while (true)
            {
                int td = -1;
                for (int bit = 0; bit < 4; bit++)
                {
                    if ((y & (1 << bit)) == 0) continue;
                    if (pos >= atr.Length) return null;
                    if (bit == 3) td = atr[pos];
                    pos++;
                }
                if (td < 0) break;
                y = td >> 4;
            }
            if (pos + k > atr.Length || k == 0 || atr[pos] != 0x80) return null;
            for (int i = pos + 1; i < pos + k;)
            {
                int tag = atr[i] >> 4, len = atr[i] & 0x0F;
                if (tag == 6 && len >= 4 && i + 1 + len <= pos + k)
                {
                    byte[] data = new byte[len];
                    Array.Copy(atr, i + 1, data, 0, len);
                    return data;
                }
                i += 1 + len;
            }
            return null;
        }

        /// <summary>
        /// True when the ATR names our card OS in the given major version.
        /// </summary>
        internal static bool IsCardOS(byte[] atr, int major)
        {
            byte[] p = PreIssuingData(atr);
            return p != null && p[0] == OsMarker && p[1] == major;
        }

        public static int getMajorVersion(byte[] atr)
        {
            byte[] p = PreIssuingData(atr);
            return p == null || p[0] != OsMarker ? 0 : p[1];
        }

        public static int getMinorVersion(byte[] atr)
        {
            byte[] p = PreIssuingData(atr);
            return p == null || p[0] != OsMarker ? 0 : p[2];
        }

        public int getMajorVersion()
        {
            return getMajorVersion(atr);
        }

        public int getMinorVersion()
        {
            return getMinorVersion(atr);
        }

        /// <summary>
        /// The major version of the card in the given reader.
        /// </summary>
        public int getMajorVersion(string reader)
        {
            return getMajorVersion(reader == Reader ? atr : wrapper.GetReaderATR(reader));
        }

        public int getMinorVersion(string reader)
        {
            return getMinorVersion(reader == Reader ? atr : wrapper.GetReaderATR(reader));
        }

        public string getATRAsString()
        {
            return HelperClass.HexValuesToHexString(atr);
        }

        #endregion

        #region reader features (PC/SC part 10)

        /// <summary>
        /// The reader's features and their control codes; empty when the reader has none.
        /// </summary>
        private Dictionary<byte, uint> Features
        {
            get
            {
                if (features != null) return features;
                features = new Dictionary<byte, uint>();
                try
                {
                    byte[] tlv = wrapper.Control(handle, pcscWrapper.SCARD_CTL_CODE(3400), null);
                    for (int i = 0; i + 6 <= tlv.Length; i += 6)
                    {
                        if (tlv[i + 1] != 4) break;
                        features[tlv[i]] = (uint)((tlv[i + 2] << 24) | (tlv[i + 3] << 16) | (tlv[i + 4] << 8) | tlv[i + 5]);
                    }
                }
                catch (PCSCException)
                {
                }
                return features;
            }
        }

        public bool SupportsVerifyPinPad { get { return Connected && Features.ContainsKey(FEATURE_VERIFY_PIN_DIRECT); } }

        public bool SupportsPACE { get { return Connected && Features.ContainsKey(FEATURE_EXECUTE_PACE); } }

        /// <summary>
        /// True once a PACE channel to the card runs through the reader.
        /// </summary>
        public bool PaceTunnel { get; private set; }

        /// <summary>
        /// EstablishPACEChannel with the PIN entered on the reader; true when the channel is up.
        /// </summary>
        internal bool EstablishPace()
        {
            uint code;
            if (!Features.TryGetValue(FEATURE_EXECUTE_PACE, out code)) return false;
            // function 02, input length 5 (little endian), PIN id 03 (PIN), no CHAT, PIN on the pad, no certificate description
            byte[] output = wrapper.Control(handle, code, new byte[] { 0x02, 0x05, 0x00, 0x03, 0x00, 0x00, 0x00, 0x00 });
            PaceTunnel = output.Length >= 4 && output[0] == 0 && output[1] == 0 && output[2] == 0 && output[3] == 0;
            return PaceTunnel;
        }

        #endregion
    }

    /// <summary>
    /// A card of the family's major version 2.
    /// </summary>
    public class SmartCard_TCOS2 : SmartCard
    {
        public SmartCard_TCOS2(pcscWrapper wrapper, string reader)
            : base(wrapper, reader)
        {
        }

        public override bool TCOS { get { return true; } }

        public static bool isValidCard(byte[] atr)
        {
            return IsCardOS(atr, 2);
        }
    }

    /// <summary>
    /// A card of the family's major version 3.
    /// </summary>
    public class SmartCard_TCOS3 : SmartCard
    {
        public SmartCard_TCOS3(pcscWrapper wrapper, string reader)
            : base(wrapper, reader)
        {
        }

        public override bool TCOS { get { return true; } }

        public static bool isValidCard(byte[] atr)
        {
            return IsCardOS(atr, 3);
        }
    }
}
