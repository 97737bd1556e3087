// Part of VirtualCard, the stand-in for the smart card (see Program.cs): APDU parsing and the command set.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace VirtualCard
{
    /// <summary>A command APDU: CLA INS P1 P2 [Lc data] [Le], short or extended lengths.</summary>
    class Apdu
    {
        public byte Cla, Ins, P1, P2;
        public byte[] Data = new byte[0];
        /// <summary>Expected response length (Le 00 = 256); 0 when the APDU has no Le.</summary>
        public int Ne;

        /// <summary>Null when the lengths don't add up.</summary>
        public static Apdu Parse(byte[] b)
        {
            if (b.Length < 4) return null;
            Apdu a = new Apdu { Cla = b[0], Ins = b[1], P1 = b[2], P2 = b[3] };
            if (b.Length == 4) return a;
            bool extended = b[4] == 0 && b.Length > 5;
            int pos = extended ? 7 : 5;
            int lc = extended ? (b[5] << 8) | b[6] : b[4];
            if (b.Length == pos)
            {
                a.Ne = lc == 0 ? (extended ? 65536 : 256) : lc;
                return a;
            }
            if (b.Length < pos + lc) return null;
            a.Data = b.Skip(pos).Take(lc).ToArray();
            int rest = b.Length - pos - lc;
            if (rest == 0) return a;
            if (rest != (extended ? 2 : 1)) return null;
            int le = extended ? (b[b.Length - 2] << 8) | b[b.Length - 1] : b[b.Length - 1];
            a.Ne = le == 0 ? (extended ? 65536 : 256) : le;
            return a;
        }
    }

    /// <summary>
    /// The card: its memory (the image) and session, and the command set. A new command is one
    /// case in Process and one method.
    /// </summary>
    partial class Card
    {
        readonly CardImage image;
        readonly Session session = new Session();
        readonly RandomNumberGenerator random = RandomNumberGenerator.Create();
        Df currentDf;
        Ef currentEf;

        public Card(CardImage image)
        {
            this.image = image;
            Reset();
        }

        public byte[] Atr
        {
            get { return image.Atr; }
        }

        /// <summary>Power off, power on, reset: the session goes, the memory stays.</summary>
        public void Reset()
        {
            session.Clear();
            currentDf = image.Mf;
            currentEf = null;
        }

        public byte[] Process(byte[] command)
        {
            Apdu a = Apdu.Parse(command);
            if (a == null) return Sw(0x6700);
            switch ((a.Cla << 8) | a.Ins)
            {
                case 0x00A4: return Select(a);
                case 0x00B0: return ReadBinary(a);
                case 0x00D6: return UpdateBinary(a);
                case 0x00B2: return ReadRecord(a);
                case 0x00DC: return UpdateRecord(a);
                case 0x0020: return Verify(a);
                case 0x0084: return GetChallenge(a);
                case 0x00E4: return DeleteFile(a);
                case 0x00E0: return CreateFile(a);
                case 0x0024: return ChangeReferenceData(a);
                case 0x002C: return ResetRetryCounter(a);
                case 0x0082: return ExternalAuthenticate(a);
                case 0x0022: return ManageSecurityEnvironment(a);
                case 0x002A: return PerformSecurityOperation(a);
                case 0x80AA: return List(a);
                case 0x80CA: return GetData(a);
                default: return Sw(a.Cla == 0x00 || a.Cla == 0x80 ? 0x6D00 : 0x6E00);
            }
        }

        byte[] Select(Apdu a)
        {
            if (a.P2 != 0x00 && a.P2 != 0x04 && a.P2 != 0x08 && a.P2 != 0x0C) return Sw(0x6A86);
            int fid = a.Data.Length == 2 ? (a.Data[0] << 8) | a.Data[1] : -1;
            CardFile file;
            switch (a.P1)
            {
                case 0x00: file = a.Data.Length == 0 || fid == 0x3F00 ? image.Mf : currentDf.Near(fid); break;
                case 0x01: file = currentDf.Child(fid) as Df ?? image.Mf.Child(fid) as Df; break;
                case 0x02: file = currentDf.Child(fid) as Ef; break;
                case 0x04: file = image.Mf.Tree().FirstOrDefault(d => d.Aid != null && d.Aid.SequenceEqual(a.Data)); break;
                case 0x08: file = image.Mf.Path(a.Data); break;
                default: return Sw(0x6A86);
            }
            if (file == null) return Sw(0x6A82);
            currentEf = file as Ef;
            currentDf = currentEf != null ? currentEf.Parent : (Df)file;
            if (file.Attr("state") == "deactivated") return Sw(0x6283);
            if (a.P2 == 0x0C) return Sw(0x9000);
            if (a.P2 == 0x08) return Ok(Codec.Tlv(0x64));
            return Ok(Codec.Tlv(a.P2 == 0x00 ? 0x6F : 0x62, file.Fcp()));
        }

        byte[] ReadBinary(Apdu a)
        {
            int error = CheckEf(false, "read");
            if (error != 0) return Sw(error);
            int offset = (a.P1 << 8) | a.P2;
            if (offset >= currentEf.Data.Length) return Sw(0x6B00);
            int count = Math.Min(a.Ne == 0 ? 256 : a.Ne, currentEf.Data.Length - offset);
            return Ok(currentEf.Data.Skip(offset).Take(count).ToArray());
        }

        byte[] UpdateBinary(Apdu a)
        {
            int error = CheckEf(false, "update");
            if (error != 0) return Sw(error);
            int offset = (a.P1 << 8) | a.P2;
            if (offset + a.Data.Length > currentEf.Data.Length) return Sw(0x6B00);
            Array.Copy(a.Data, 0, currentEf.Data, offset, a.Data.Length);
            return Sw(0x9000);
        }

        byte[] ReadRecord(Apdu a)
        {
            // READ RECORD in this stub accepts only P2 04 (the record numbered in P1 of the
            // current EF) and answers 6A86 to any other P2, whereas ISO 7816-4 also defines a
            // short EF identifier in P2 and the first, last, next and previous record modes.
            int error = a.P2 != 0x04 ? 0x6A86 : CheckEf(true, "read");
            if (error == 0 && (a.P1 < 1 || a.P1 > currentEf.Records.Count)) error = 0x6A83;
            if (error != 0) return Sw(error);
            byte[] record = currentEf.Records[a.P1 - 1];
            return Ok(record.Take(a.Ne == 0 ? record.Length : a.Ne).ToArray());
        }

        byte[] UpdateRecord(Apdu a)
        {
            // UPDATE RECORD likewise takes only P2 04 here, unlike ISO 7816-4, which also allows a
            // short EF identifier and the first, last, next and previous record modes.
            int error = a.P2 != 0x04 ? 0x6A86 : CheckEf(true, "update");
            if (error == 0 && (a.P1 < 1 || a.P1 > currentEf.Records.Count)) error = 0x6A83;
            if (error == 0 && a.Data.Length > currentEf.RecSize) error = 0x6700;
            if (error != 0) return Sw(error);
            byte[] record = new byte[currentEf.RecSize];
            Array.Copy(a.Data, record, a.Data.Length);
            currentEf.Records[a.P1 - 1] = record;
            return Sw(0x9000);
        }

        byte[] Verify(Apdu a)
        {
            if (a.P1 != 0x00) return Sw(0x6A86);
            Pin pin = Security.FindPin(currentDf, a.P2);
            return Sw(pin == null ? 0x6A88 : Security.Verify(pin, a.Data, session));
        }

        byte[] GetChallenge(Apdu a)
        {
            if (a.Ne == 0) return Sw(0x6700);
            session.Challenge = new byte[a.Ne];
            random.GetBytes(session.Challenge);
            return Ok(session.Challenge);
        }

        byte[] DeleteFile(Apdu a)
        {
            if (a.P1 != 0x00 || a.P2 != 0x00 || a.Data.Length != 2) return Sw(0x6A86);
            Ef ef = currentDf.Child((a.Data[0] << 8) | a.Data[1]) as Ef;
            if (ef == null) return Sw(0x6A82);
            if (!Security.Allowed(ef, "delete", session)) return Sw(0x6982);
            currentDf.Children.Remove(ef);
            if (currentEf == ef) currentEf = null;
            return Sw(0x9000);
        }

        /// <summary>
        /// CREATE FILE: a transparent EF in the current DF from an FCP (62 { 82 01 01, 83 FID, 80 size }).
        /// The DF's create condition (attribute create="01") also guards the new EF's update and delete.
        /// </summary>
        byte[] CreateFile(Apdu a)
        {
            if (a.P1 != 0x00 || a.P2 != 0x00 || a.Data.Length < 2 || a.Data[0] != 0x62) return Sw(0x6A86);
            byte[] descriptor = null, fid = null, size = null;
            for (int i = 2; i + 1 < a.Data.Length; i += 2 + a.Data[i + 1])
            {
                byte[] value = a.Data.Skip(i + 2).Take(a.Data[i + 1]).ToArray();
                if (a.Data[i] == 0x82) descriptor = value;
                else if (a.Data[i] == 0x83) fid = value;
                else if (a.Data[i] == 0x80) size = value;
            }
            if (descriptor == null || descriptor.Length != 1 || descriptor[0] != 0x01 || fid == null || fid.Length != 2 || size == null || size.Length != 2) return Sw(0x6A80);
            if (!Security.Allowed(currentDf, "create", session)) return Sw(0x6982);
            string condition = currentDf.Attr("create");
            if (currentDf.Child((fid[0] << 8) | fid[1]) != null) return Sw(0x6A89);
            int length = (size[0] << 8) | size[1];
            if (length > image.Free) return Sw(0x6A84);
            XElement xml = new XElement("ef", new XAttribute("fid", Codec.ToHex(fid)), new XAttribute("type", "transparent"), new XAttribute("size", length));
            if (condition != null) xml.Add(new XAttribute("update", condition), new XAttribute("delete", condition));
            currentDf.Children.Add(new Ef(xml, currentDf));
            return Sw(0x9000);
        }

        byte[] List(Apdu a)
        {
            Df df = a.P1 == 0x01 ? currentDf : a.P1 == 0x02 ? image.Mf : null;
            if (df == null) return Sw(0x6A86);
            return Ok(df.Children.Where(c => (c is Ef) == (a.P1 == 0x01))
                .SelectMany(c => new[] { (byte)(c.Fid >> 8), (byte)c.Fid }).ToArray());
        }

        byte[] GetData(Apdu a)
        {
            switch (a.P2)
            {
                case 0x01: return Ok(Encoding.ASCII.GetBytes(image.Type));
                case 0x02: return Ok(Encoding.ASCII.GetBytes(image.Chip));
                case 0x03: return Ok(Codec.Concat(BigEndian(image.Free), BigEndian(image.Memory)));
                default: return Sw(0x6A88);
            }
        }

        /// <summary>
        /// 0 when the current EF exists, has the wanted structure (records or transparent) and the
        /// operation's access condition is met; else the status word.
        /// </summary>
        int CheckEf(bool records, string operation)
        {
            if (currentEf == null) return 0x6986;
            if ((currentEf.Type != EfType.Transparent) != records) return 0x6981;
            return Security.Allowed(currentEf, operation, session) ? 0 : 0x6982;
        }

        static byte[] BigEndian(int value)
        {
            return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
        }

        static byte[] Ok(byte[] data)
        {
            return Codec.Concat(data, Sw(0x9000));
        }

        static byte[] Sw(int sw)
        {
            return new[] { (byte)(sw >> 8), (byte)sw };
        }
    }
}
