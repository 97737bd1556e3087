// Part of VirtualCard, the stand-in for the smart card (see Program.cs): the card image and its file tree.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace VirtualCard
{
    /// <summary>
    /// The card's memory as loaded from the image: identity (ATR, type, chip, memory size) and the
    /// file tree under the MF. Card-level &lt;pin&gt;/&lt;key&gt; elements belong to the MF (global).
    /// </summary>
    class CardImage
    {
        public byte[] Atr;
        public string Type, Chip;
        public int Memory;
        public Df Mf;

        public static CardImage Load(string path)
        {
            XElement card = XDocument.Load(path).Root;
            CardImage image = new CardImage
            {
                Atr = Codec.Hex((string)card.Attribute("atr")),
                Type = (string)card.Attribute("type") ?? "",
                Chip = (string)card.Attribute("chip") ?? "",
                Memory = (int?)card.Attribute("memory") ?? 0,
                Mf = new Df(card.Element("df"), null)
            };
            foreach (XElement e in card.Elements("pin")) image.Mf.Pins.Add(new Pin(e, image.Mf));
            foreach (XElement e in card.Elements("key")) image.Mf.Keys.Add(new Key(e, image.Mf));
            return image;
        }

        /// <summary>Total memory less the sizes of all EFs.</summary>
        public int Free
        {
            get { return Memory - Mf.Tree().SelectMany(d => d.Children.OfType<Ef>()).Sum(e => e.Size); }
        }
    }

    /// <summary>
    /// A DF or EF. Xml is the image element, so any attribute a command needs (access conditions
    /// such as read="81", or whatever later commands add) is read from there.
    /// </summary>
    abstract class CardFile
    {
        public readonly XElement Xml;
        public readonly Df Parent;
        public readonly int Fid;

        protected CardFile(XElement xml, Df parent)
        {
            Xml = xml;
            Parent = parent;
            Fid = Convert.ToInt32((string)xml.Attribute("fid"), 16);
        }

        public string Attr(string name)
        {
            return (string)Xml.Attribute(name);
        }

        /// <summary>The FCP objects (82, 83, 80, 84, 8A) without the 6F/62 template.</summary>
        public abstract byte[] Fcp();
    }

    class Df : CardFile
    {
        public readonly byte[] Aid;
        public readonly List<CardFile> Children = new List<CardFile>();
        public readonly List<Pin> Pins = new List<Pin>();
        public readonly List<Key> Keys = new List<Key>();

        public Df(XElement xml, Df parent) : base(xml, parent)
        {
            if (Attr("aid") != null) Aid = Codec.Hex(Attr("aid"));
            foreach (XElement e in xml.Elements())
            {
                switch (e.Name.LocalName)
                {
                    case "pin": Pins.Add(new Pin(e, this)); break;
                    case "key": Keys.Add(new Key(e, this)); break;
                    case "df": Children.Add(new Df(e, this)); break;
                    case "ef": Children.Add(new Ef(e, this)); break;
                }
            }
        }

        public CardFile Child(int fid)
        {
            return Children.FirstOrDefault(c => c.Fid == fid);
        }

        /// <summary>Selection by FID (SELECT P1 00): a child, this DF, the parent or a sibling.</summary>
        public CardFile Near(int fid)
        {
            if (Child(fid) != null) return Child(fid);
            if (Fid == fid) return this;
            if (Parent == null) return null;
            return Parent.Fid == fid ? Parent : Parent.Child(fid);
        }

        /// <summary>Selection by path from this DF: FIDs concatenated, 2 bytes each.</summary>
        public CardFile Path(byte[] path)
        {
            if (path.Length == 0 || path.Length % 2 != 0) return null;
            CardFile file = this;
            for (int i = 0; i < path.Length; i += 2)
            {
                Df df = file as Df;
                file = df == null ? null : df.Child((path[i] << 8) | path[i + 1]);
                if (file == null) return null;
            }
            return file;
        }

        /// <summary>This DF and all DFs below it.</summary>
        public IEnumerable<Df> Tree()
        {
            return new[] { this }.Concat(Children.OfType<Df>().SelectMany(d => d.Tree()));
        }

        public override byte[] Fcp()
        {
            return Codec.Concat(Codec.Tlv(0x82, 0x38), Codec.Tlv(0x83, (byte)(Fid >> 8), (byte)Fid),
                Aid != null ? Codec.Tlv(0x84, Aid) : new byte[0], Codec.Tlv(0x8A, 0x05));
        }
    }

    enum EfType { Transparent, Linear, Cyclic }

    /// <summary>
    /// An EF: transparent (content as hex, padded with 00 to size) or record EF (linear fixed or
    /// cyclic, &lt;record&gt; children as hex, each padded with 00 to recsize; record 1 first).
    /// </summary>
    class Ef : CardFile
    {
        public readonly EfType Type;
        public readonly byte[] Data;
        public readonly int RecSize;
        public readonly List<byte[]> Records = new List<byte[]>();

        public Ef(XElement xml, Df parent) : base(xml, parent)
        {
            switch (Attr("type"))
            {
                case "transparent": Type = EfType.Transparent; break;
                case "linear": Type = EfType.Linear; break;
                case "cyclic": Type = EfType.Cyclic; break;
                default: throw new InvalidDataException("EF " + Attr("fid") + ": type must be transparent, linear or cyclic");
            }
            if (Type == EfType.Transparent)
            {
                byte[] content = Codec.Hex(xml.Value);
                Data = new byte[Math.Max(content.Length, (int?)xml.Attribute("size") ?? 0)];
                Array.Copy(content, Data, content.Length);
                return;
            }
            RecSize = (int)xml.Attribute("recsize");
            foreach (XElement r in xml.Elements("record"))
            {
                byte[] record = new byte[RecSize];
                byte[] content = Codec.Hex(r.Value);
                Array.Copy(content, record, content.Length);
                Records.Add(record);
            }
        }

        public int Size
        {
            get { return Type == EfType.Transparent ? Data.Length : RecSize * Records.Count; }
        }

        public override byte[] Fcp()
        {
            byte[] descriptor = Type == EfType.Transparent ? new byte[] { 0x01 } : new byte[]
                { (byte)(Type == EfType.Linear ? 0x02 : 0x06), 0x41, (byte)(RecSize >> 8), (byte)RecSize, (byte)Records.Count };
            return Codec.Concat(Codec.Tlv(0x82, descriptor), Codec.Tlv(0x83, (byte)(Fid >> 8), (byte)Fid),
                Codec.Tlv(0x80, (byte)(Size >> 8), (byte)Size), Codec.Tlv(0x8A, 0x05));
        }
    }

    /// <summary>Hex text and BER-TLV encoding.</summary>
    static class Codec
    {
        public static byte[] Hex(string text)
        {
            string hex = new string((text ?? "").Where(c => !char.IsWhiteSpace(c)).ToArray());
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++) bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            return bytes;
        }

        public static string ToHex(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in bytes) sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        /// <summary>One TLV object with a 1-byte tag and a BER length.</summary>
        public static byte[] Tlv(int tag, params byte[] value)
        {
            byte[] length = value.Length < 0x80 ? new[] { (byte)value.Length }
                : value.Length < 0x100 ? new byte[] { 0x81, (byte)value.Length }
                : new byte[] { 0x82, (byte)(value.Length >> 8), (byte)value.Length };
            return Concat(new[] { (byte)tag }, length, value);
        }

        public static byte[] Concat(params byte[][] parts)
        {
            return parts.SelectMany(p => p).ToArray();
        }
    }
}
