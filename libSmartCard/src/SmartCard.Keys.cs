using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using libPCSC;
using libSmartCard.Types;
using libSmartCard.Utility;

namespace libSmartCard
{
    /// <summary>
    /// PIN management and the card's keys: change and reset a PIN, challenge-response
    /// authentication, key status, deciphering with a card key, and deleting files.
    /// </summary>
    public partial class SmartCard
    {
        private const byte FEATURE_MODIFY_PIN_DIRECT = 0x07;

        private static byte[] Ascii(string pin)
        {
            return pin == null ? new byte[0] : Encoding.ASCII.GetBytes(pin);
        }

        /// <summary>
        /// CHANGE REFERENCE DATA: old PIN and new PIN, or only the new PIN (oldPin null) for a PIN
        /// still in its null state.
        /// </summary>
        public CardResponse changeReferenceData(byte pinRef, string oldPin, string newPin)
        {
            List<byte> data = new List<byte>(Ascii(oldPin));
            data.AddRange(Ascii(newPin));
            return Transmit(Apdu(0x00, 0x24, (byte)(oldPin == null ? 0x01 : 0x00), pinRef, data.ToArray(), -1));
        }

        /// <summary>
        /// RESET RETRY COUNTER with the resetting code (PUK) and/or a new PIN; either may be null
        /// (without a code, the card needs its reset condition met in this session, e.g. a key
        /// authenticated with AuthenticateCR).
        /// </summary>
        public CardResponse resetPin(byte pinRef, string resettingCode, string newPin)
        {
            byte p1 = (byte)((resettingCode == null ? 2 : 0) + (newPin == null ? 1 : 0));
            List<byte> data = new List<byte>(Ascii(resettingCode));
            data.AddRange(Ascii(newPin));
            return Transmit(Apdu(0x00, 0x2C, p1, pinRef, data.ToArray(), -1));
        }

        /// <summary>
        /// A CHANGE REFERENCE DATA (ins 24) or RESET RETRY COUNTER (ins 2C) whose PINs are entered
        /// on the reader's pad (PC/SC part 10 FEATURE_MODIFY_PIN_DIRECT): first the old PIN or
        /// resetting code (oldLength digits; none when 0), then the new PIN twice. Null when the
        /// reader has no pad for this.
        /// </summary>
        internal CardResponse ModifyPinPad(byte ins, byte p1, byte pinRef, int oldLength, int minLength, int maxLength)
        {
            uint code;
            if (!Features.TryGetValue(FEATURE_MODIFY_PIN_DIRECT, out code)) return null;
            byte[] apdu = { 0x00, ins, p1, pinRef, (byte)(oldLength + maxLength) };
            List<byte> s = new List<byte>
            {
                30, 10,             // timeouts (s)
                0x82,               // ASCII, bytes, PINs start after the APDU header
                (byte)maxLength,    // PIN block size
                0x00,               // no length field in the block
                0x00, (byte)oldLength, // where the old and the new PIN go
                (byte)maxLength, (byte)minLength, // wPINMaxExtraDigit: min, max
                (byte)(oldLength > 0 ? 0x03 : 0x01), // enter the old PIN (if any), confirm the new one
                0x02,               // validation by the OK key
                0x03, 0x09, 0x04, 0x00, 0x01, 0x02, // three messages, language 0x0409
                0x00, 0x00, 0x00,   // T=1 prologue
                (byte)apdu.Length, 0x00, 0x00, 0x00
            };
            s.AddRange(apdu);
            return PadCommand(code, s);
        }

        /// <summary>
        /// Challenge-response authentication with the key: GET CHALLENGE, then EXTERNAL
        /// AUTHENTICATE with the challenge enciphered under the key (AES-ECB).
        /// </summary>
        public CardResponse AuthenticateCR(byte keyRef, byte[] key)
        {
            CardResponse challenge = Transmit(Apdu(0x00, 0x84, 0x00, 0x00, null, 16));
            if (!challenge.Success) return challenge;
            byte[] response;
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                aes.Key = key;
                response = aes.CreateEncryptor().TransformFinalBlock(challenge.Response, 0, challenge.Response.Length);
            }
            return Transmit(Apdu(0x00, 0x82, 0x00, keyRef, response, -1));
        }

        /// <summary>
        /// The key's record in the KeyD file under the MF; null when the file or record is missing.
        /// </summary>
        public KeyDRecord getGlobalKeyStatus(byte keyRef, short keyDFile)
        {
            if (!SelectMF().Success || !SelectFilebyID((ushort)keyDFile).Success) return null;
            for (int i = 1; ; i++)
            {
                CardResponse r = readRecord(i);
                if (!r.Success) return null;
                TLVObject id = new TLVObject(r.Response).getSubObject(0x83);
                if (id != null && id.Value.Length == 1 && id.Value[0] == keyRef) return new KeyDRecord(r.Response);
            }
        }

        /// <summary>
        /// Deciphers (or enciphers) data with a key of the selected application: MSE SET with the
        /// algorithm and key reference, then PSO DECIPHER (ENCIPHER).
        /// </summary>
        public CardResponse SKCrypt(byte algorithm, byte keyRef, byte[] data, bool decrypt)
        {
            CardResponse r = Transmit(Apdu(0x00, 0x22, 0x41, 0xB8, new byte[] { 0x80, 0x01, algorithm, 0x84, 0x01, keyRef }, -1));
            if (!r.Success) return r;
            List<byte> input = new List<byte>();
            if (decrypt) input.Add(0x00); // padding indicator
            input.AddRange(data);
            return Transmit(Apdu(0x00, 0x2A, (byte)(decrypt ? 0x80 : 0x86), (byte)(decrypt ? 0x86 : 0x80), input.ToArray(), 0));
        }

        /// <summary>
        /// True when the current directory has an EF with this FID (hex); the EF is then selected.
        /// </summary>
        public bool FileExists(string fid)
        {
            return SelectFilebyID(fid, eFileInfo.FileInfo_NONE).Success;
        }

        /// <summary>
        /// DELETE FILE: the EF with this FID (hex) in the current directory.
        /// </summary>
        public CardResponse deleteFile(string fid)
        {
            return Transmit(Apdu(0x00, 0xE4, 0x00, 0x00, SBConvert.HexStringToByte(fid), -1));
        }
    }
}
