using System;
using libPCSC;

namespace libSmartCard.Types
{
    public enum InternalFileType
    {
        Unknown,
        DF,
        Transparent,
        LinFixedRecords,
        LinVarRecords,
        CyFiles
    }

    /// <summary>
    /// The file control parameters of a select response (FCI template 6F or FCP template 62).
    /// </summary>
    public class FCP
    {
        public FCP(byte[] data)
        {
            TLVObject tlv = new TLVObject(data);
            TLVObject o = tlv.getSubObject(0x82);
            if (o != null && o.Value.Length > 0)
            {
                byte d = o.Value[0];
                if ((d & 0x38) == 0x38) FileType = InternalFileType.DF;
                else
                {
                    switch (d & 0x07)
                    {
                        case 1: FileType = InternalFileType.Transparent; break;
                        case 2: case 3: FileType = InternalFileType.LinFixedRecords; break;
                        case 4: case 5: FileType = InternalFileType.LinVarRecords; break;
                        case 6: case 7: FileType = InternalFileType.CyFiles; break;
                    }
                }
                if (o.Value.Length >= 4) RecordSize = (o.Value[2] << 8) | o.Value[3];
                if (o.Value.Length >= 5) RecordCount = o.Value[4];
            }
            o = tlv.getSubObject(0x83);
            if (o != null) FileID = o.Value;
            o = tlv.getSubObject(0x80) ?? tlv.getSubObject(0x81);
            if (o != null) foreach (byte b in o.Value) FileSize = (FileSize << 8) | b;
            o = tlv.getSubObject(0x84);
            if (o != null) DFName = o.Value;
        }

        public InternalFileType FileType { get; private set; }
        public byte[] FileID { get; private set; }
        /// <summary>
        /// The file identifier as lower-case hex.
        /// </summary>
        public string FileIDAsString { get { return HelperClass.HexValuesToHexString(FileID).ToLowerInvariant(); } }
        public int FileSize { get; private set; }
        public int RecordSize { get; private set; }
        public int RecordCount { get; private set; }
        /// <summary>
        /// The DF name (AID) of a directory, or null.
        /// </summary>
        public byte[] DFName { get; private set; }
    }

    /// <summary>
    /// Select response of a card OS of major version 2.
    /// </summary>
    public class FCP_TCOS2 : FCP
    {
        public FCP_TCOS2(byte[] data)
            : base(data)
        {
        }
    }

    /// <summary>
    /// Select response of a card OS of major version 3.
    /// </summary>
    public class FCP_TCOS3 : FCP
    {
        public FCP_TCOS3(byte[] data)
            : base(data)
        {
        }
    }
}
