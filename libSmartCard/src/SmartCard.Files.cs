using System;
using System.Collections.Generic;
using libPCSC;
using libSmartCard.Utility;

namespace libSmartCard
{
    /// <summary>
    /// The card's file system: select, read, write, list.
    /// </summary>
    public partial class SmartCard
    {
        private CardResponse Select(byte p1, eFileInfo info, byte[] data)
        {
            return Transmit(Apdu(0x00, 0xA4, p1, (byte)info, data, info == eFileInfo.FileInfo_NONE ? -1 : 0));
        }

        public CardResponse SelectMF(eFileInfo info = eFileInfo.FileInfo_FCI)
        {
            return Select(0x00, info, new byte[] { 0x3F, 0x00 });
        }

        /// <summary>
        /// Selects a directory (DF) under the current one by its file identifier.
        /// </summary>
        public CardResponse SelectApplicationbyFileID(string fid, eFileInfo info = eFileInfo.FileInfo_FCI)
        {
            return Select(0x01, info, SBConvert.HexStringToByte(fid));
        }

        /// <summary>
        /// Selects an application by its AID (hex).
        /// </summary>
        public CardResponse SelectApplicationbyAppID(string aid, eFileInfo info = eFileInfo.FileInfo_FCI)
        {
            return SelectApplicationbyAppID(SBConvert.HexStringToByte(aid), info);
        }

        public CardResponse SelectApplicationbyAppID(byte[] aid, eFileInfo info = eFileInfo.FileInfo_FCI)
        {
            return Select(0x04, info, aid);
        }

        /// <summary>
        /// Selects an elementary file under the current directory by its file identifier.
        /// </summary>
        public CardResponse SelectFilebyID(string fid, eFileInfo info = eFileInfo.FileInfo_FCI)
        {
            return SelectFilebyID(SBConvert.HexStringToByte(fid), info);
        }

        public CardResponse SelectFilebyID(byte[] fid, eFileInfo info = eFileInfo.FileInfo_FCI)
        {
            return Select(0x02, info, fid);
        }

        /// <summary>
        /// Reads the whole selected transparent file.
        /// </summary>
        public CardResponse readBinaryFile()
        {
            return readBinaryFile(int.MaxValue);
        }

        /// <summary>
        /// Reads up to length bytes from the start of the selected transparent file.
        /// </summary>
        public CardResponse readBinaryFile(int length)
        {
            List<byte> data = new List<byte>();
            while (data.Count < length)
            {
                int chunk = Math.Min(length - data.Count, 0xF0);
                CardResponse r = Transmit(Apdu(0x00, 0xB0, (byte)(data.Count >> 8), (byte)data.Count, null, chunk));
                if (!r.Success)
                {
                    // reading past the end closes a read of the whole file
                    if ((r.StatusWord == 0x6B00 || r.StatusWord == 0x6282) && data.Count > 0) break;
                    return r;
                }
                data.AddRange(r.Response);
                if (r.Response.Length < chunk) break;
            }
            return new CardResponse(data.ToArray(), 0x9000);
        }

        /// <summary>
        /// Writes the data from the start of the selected transparent file.
        /// </summary>
        public CardResponse writeBinaryFile(byte[] data)
        {
            CardResponse r = new CardResponse(null, 0x9000);
            for (int offset = 0; offset < data.Length; offset += 0xF0)
            {
                byte[] chunk = new byte[Math.Min(0xF0, data.Length - offset)];
                Array.Copy(data, offset, chunk, 0, chunk.Length);
                r = Transmit(Apdu(0x00, 0xD6, (byte)(offset >> 8), (byte)offset, chunk, -1));
                if (!r.Success) return r;
            }
            return r;
        }

        /// <summary>
        /// Reads a record (numbered from 1) of the selected record file.
        /// </summary>
        public CardResponse readRecord(int recordNo)
        {
            return Transmit(Apdu(0x00, 0xB2, (byte)recordNo, 0x04, null, 0));
        }

        public CardResponse updateRecord(int recordNo, byte[] data)
        {
            return Transmit(Apdu(0x00, 0xDC, (byte)recordNo, 0x04, data, -1));
        }

        private string[] List(byte what)
        {
            CardResponse r = Transmit(Apdu(0x80, 0xAA, what, 0x00, null, 0));
            if (!r.Success) return null;
            string[] fids = new string[r.Response.Length / 2];
            for (int i = 0; i < fids.Length; i++) fids[i] = HelperClass.HexValuesToHexString(new byte[] { r.Response[2 * i], r.Response[2 * i + 1] }).ToLowerInvariant();
            return fids;
        }

        /// <summary>
        /// The identifiers (lower-case hex) of the elementary files in the current directory.
        /// </summary>
        public string[] ListFiles()
        {
            return List(0x01);
        }

        /// <summary>
        /// The identifiers (lower-case hex) of the directories under the MF.
        /// </summary>
        public string[] ListDirectories()
        {
            return List(0x02);
        }
    }
}
