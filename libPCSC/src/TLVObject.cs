using System;
using System.Collections.Generic;

namespace libPCSC
{
    /// <summary>
    /// BER-TLV data. The object built from raw bytes holds those bytes as its Value and the TLV
    /// objects they contain as children; constructed children are parsed in turn.
    /// </summary>
    public class TLVObject
    {
        private readonly List<TLVObject> children = new List<TLVObject>();

        public TLVObject(byte[] data)
        {
            Value = data ?? new byte[0];
            Parse(Value, children);
        }

        private TLVObject(int tag, byte[] value, bool constructed)
        {
            Tag = tag;
            Value = value;
            if (constructed) Parse(value, children);
        }

        /// <summary>
        /// The tag; 0 for the object built from raw bytes.
        /// </summary>
        public int Tag { get; private set; }

        public byte[] Value { get; private set; }

        /// <summary>
        /// The first object with this tag below this one, searched depth first; null if absent.
        /// </summary>
        public TLVObject getSubObject(int tag)
        {
            foreach (TLVObject child in children)
            {
                if (child.Tag == tag) return child;
                TLVObject found = child.getSubObject(tag);
                if (found != null) return found;
            }
            return null;
        }

        private static void Parse(byte[] data, List<TLVObject> into)
        {
            int pos = 0;
            while (pos < data.Length)
            {
                byte first = data[pos];
                if (first == 0x00 || first == 0xFF) { pos++; continue; } // padding between objects
                int tag = data[pos++];
                if ((first & 0x1F) == 0x1F)
                {
                    do
                    {
                        if (pos >= data.Length) return;
                        tag = (tag << 8) | data[pos];
                    } while ((data[pos++] & 0x80) != 0);
                }
                if (pos >= data.Length) return;
                int len = data[pos++];
                if (len > 0x80)
                {
                    int count = len & 0x7F;
                    if (count > 3 || pos + count > data.Length) return;
                    len = 0;
                    for (int i = 0; i < count; i++) len = (len << 8) | data[pos++];
                }
                else if (len == 0x80) return;
                if (pos + len > data.Length) return;
                byte[] value = new byte[len];
                Array.Copy(data, pos, value, 0, len);
                pos += len;
                into.Add(new TLVObject(tag, value, (first & 0x20) != 0));
            }
        }
    }
}
