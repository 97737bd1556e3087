// Part of VirtualCard, the stand-in for the smart card (see Program.cs): the PIN and key commands
// of the PIN plug-in (CHANGE REFERENCE DATA, RESET RETRY COUNTER, EXTERNAL AUTHENTICATE, MSE SET and
// PSO DECIPHER).
using System;
using System.Globalization;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;

namespace VirtualCard
{
    partial class Card
    {
        /// <summary>
        /// CHANGE REFERENCE DATA: P1 00 old‖new (split by the length of the stored PIN, or of the
        /// transport PIN while the PIN is in its null state); P1 01 new only, in the null state.
        /// </summary>
        byte[] ChangeReferenceData(Apdu a)
        {
            Pin pin = Security.FindPin(currentDf, a.P2);
            if (pin == null) return Sw(0x6A88);
            byte[] old = Encoding.ASCII.GetBytes(pin.Null ? (string)pin.Xml.Attribute("transport") ?? "" : pin.Value);
            if (a.P1 == 0x01 ? !pin.Null : a.P1 != 0x00) return Sw(a.P1 == 0x01 ? 0x6985 : 0x6A86);
            int split = a.P1 == 0x01 ? 0 : old.Length;
            if (a.Data.Length <= split) return Sw(0x6A80);
            if (a.P1 == 0x00 && pin.Null && !a.Data.Take(split).SequenceEqual(old)) return Sw(0x6982);
            int sw = a.P1 == 0x00 && !pin.Null ? Security.Verify(pin, a.Data.Take(split).ToArray(), session) : 0x9000;
            if (sw == 0x9000) SetPin(pin, a.Data.Skip(split).ToArray());
            return Sw(sw);
        }

        /// <summary>
        /// RESET RETRY COUNTER: P1 00 resetting code‖new PIN, 01 resetting code only (the code is
        /// the value of the PIN named by resetBy, split by its length); 02 new PIN only, 03 no
        /// data, both when the resetBy PIN is verified or the resetByKey key authenticated.
        /// </summary>
        byte[] ResetRetryCounter(Apdu a)
        {
            Pin pin = Security.FindPin(currentDf, a.P2);
            if (pin == null || a.P1 > 0x03) return Sw(pin == null ? 0x6A88 : 0x6A86);
            string by = (string)pin.Xml.Attribute("resetBy"), byKey = (string)pin.Xml.Attribute("resetByKey");
            Pin resetter = by == null ? null : Security.FindPin(pin.Owner, Convert.ToByte(by, 16));
            Key key = byKey == null ? null : FindKey(pin.Owner, Convert.ToByte(byKey, 16));
            int split = 0, sw = 0x9000;
            if (a.P1 <= 0x01)
            {
                if (resetter == null) return Sw(0x6985);
                split = a.P1 == 0x01 ? a.Data.Length : resetter.Value.Length;
                if (a.P1 == 0x00 && a.Data.Length <= split) return Sw(0x6A80);
                sw = Security.Verify(resetter, a.Data.Take(split).ToArray(), session);
            }
            else if (!(resetter != null && session.Verified.Contains(resetter)) && !(key != null && session.Authenticated.Contains(key))) return Sw(0x6982);
            if (sw != 0x9000) return Sw(sw);
            if (a.P1 == 0x00 || a.P1 == 0x02) SetPin(pin, a.Data.Skip(split).ToArray());
            pin.Retries = pin.Max;
            return Sw(0x9000);
        }

        static void SetPin(Pin pin, byte[] value)
        {
            pin.Value = Encoding.ASCII.GetString(value);
            pin.Null = false;
            pin.Retries = pin.Max;
        }

        /// <summary>
        /// EXTERNAL AUTHENTICATE with the key P2: data = AES-ECB(key, last challenge). The key value
        /// is record 1 of its key file (attribute keyfile), the failure counter (tries left) the
        /// tag 91 of its record (83 01 id) in its KeyD file (attribute keyd).
        /// </summary>
        byte[] ExternalAuthenticate(Apdu a)
        {
            Key key = FindKey(currentDf, a.P2);
            if (key == null) return Sw(0x6A88);
            Ef keyFile = KeyEf(key, "keyfile"), keyD = KeyEf(key, "keyd");
            byte[] record = keyD.Records.First(r => r[0] == 0x83 && r[2] == key.Id);
            int counter = Value(record, 0x91);
            byte[] challenge = session.Challenge;
            session.Challenge = null;
            if (record[counter] == 0) return Sw(0x6983);
            if (challenge == null || challenge.Length != 16) return Sw(0x6985);
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.None;
                aes.Key = keyFile.Records[0];
                if (!aes.CreateEncryptor().TransformFinalBlock(challenge, 0, 16).SequenceEqual(a.Data))
                {
                    session.Authenticated.Remove(key);
                    return Sw(0x63C0 | Math.Min(--record[counter], (byte)15));
                }
            }
            record[counter] = (byte)((int?)key.Xml.Attribute("max") ?? 3);
            session.Authenticated.Add(key);
            return Sw(0x9000);
        }

        Ef KeyEf(Key key, string attribute)
        {
            return (Ef)key.Owner.Child(Convert.ToInt32((string)key.Xml.Attribute(attribute), 16));
        }

        /// <summary>Where the value of the first TLV object with the tag starts (1-byte tags and lengths); -1 if absent.</summary>
        static int Value(byte[] data, byte tag)
        {
            for (int i = 0; i + 2 < data.Length; i += 2 + data[i + 1])
            {
                if (data[i] == tag) return i + 2;
            }
            return -1;
        }

        /// <summary>The key a reference names, searched from the DF up to the MF.</summary>
        static Key FindKey(Df from, byte reference)
        {
            for (Df df = from; df != null; df = df.Parent)
            {
                Key key = df.Keys.FirstOrDefault(k => k.Id == reference);
                if (key != null) return key;
            }
            return null;
        }

        /// <summary>MSE SET (P1 41, P2 B8): the key reference in tag 84 is the key for PSO.</summary>
        byte[] ManageSecurityEnvironment(Apdu a)
        {
            int pos = Value(a.Data, 0x84);
            if (a.P1 != 0x41 || a.P2 != 0xB8 || pos < 0) return Sw(0x6A86);
            session.SecurityEnvironment = FindKey(currentDf, a.Data[pos]);
            return Sw(session.SecurityEnvironment == null ? 0x6A88 : 0x9000);
        }

        /// <summary>
        /// PSO DECIPHER (P1 80, P2 86, data 00‖cryptogram): raw RSA with the key of the security
        /// environment (attributes n and d, hex), the result as long as the modulus.
        /// </summary>
        byte[] PerformSecurityOperation(Apdu a)
        {
            Key key = session.SecurityEnvironment;
            if (a.P1 != 0x80 || a.P2 != 0x86 || a.Data.Length < 2 || a.Data[0] != 0x00) return Sw(0x6A86);
            if (key == null || key.Xml.Attribute("d") == null) return Sw(0x6985);
            byte[] n = Codec.Hex((string)key.Xml.Attribute("n"));
            BigInteger m = BigInteger.ModPow(Number(a.Data.Skip(1).ToArray()), Number(Codec.Hex((string)key.Xml.Attribute("d"))), Number(n));
            byte[] plain = m.ToByteArray().Reverse().SkipWhile(b => b == 0).ToArray();
            return Ok(new byte[n.Length - plain.Length].Concat(plain).ToArray());
        }

        static BigInteger Number(byte[] bigEndian)
        {
            return BigInteger.Parse("0" + Codec.ToHex(bigEndian), NumberStyles.HexNumber);
        }
    }
}
