using System.Collections.Generic;
using System.Text;
using libPCSC;

namespace libSmartCard
{
    /// <summary>
    /// What the card tells about itself: number, type, chip, memory, applications, PIN state.
    /// </summary>
    public partial class SmartCard
    {
        private const string EF_GDO = "2F02", EF_DIR = "2F00";
        private string cardType, chipType;

        private CardResponse GetData(byte what)
        {
            return Transmit(Apdu(0x80, 0xCA, 0x00, what, null, 0));
        }

        /// <summary>
        /// The card's serial number (ICCSN in EF.GDO) as hex.
        /// </summary>
        public string getCardNumber()
        {
            if (!SelectMF().Success || !SelectFilebyID(EF_GDO).Success) return "";
            CardResponse r = readBinaryFile();
            TLVObject sn = r.Success ? new TLVObject(r.Response).getSubObject(0x5A) : null;
            return sn == null ? "" : HelperClass.HexValuesToHexString(sn.Value);
        }

        /// <summary>
        /// A text the card gives by GET DATA, read once and kept.
        /// </summary>
        private string GetText(ref string cache, byte what)
        {
            if (cache == null)
            {
                CardResponse r = GetData(what);
                if (!r.Success) return "";
                cache = Encoding.ASCII.GetString(r.Response);
            }
            return cache;
        }

        public string getCardType()
        {
            return GetText(ref cardType, 0x01);
        }

        public string getChipType()
        {
            return GetText(ref chipType, 0x02);
        }

        private int Memory(int offset)
        {
            CardResponse r = GetData(0x03);
            if (!r.Success || r.Response.Length < 8) return 0;
            return (r.Response[offset] << 24) | (r.Response[offset + 1] << 16) | (r.Response[offset + 2] << 8) | r.Response[offset + 3];
        }

        /// <summary>
        /// Free memory in bytes.
        /// </summary>
        public int getFreeMem()
        {
            return Memory(0);
        }

        /// <summary>
        /// Total memory in bytes.
        /// </summary>
        public int getMemSize()
        {
            return Memory(4);
        }

        /// <summary>
        /// The applications listed in EF.DIR.
        /// </summary>
        public Applications[] ListApplications()
        {
            List<Applications> apps = new List<Applications>();
            if (!SelectMF().Success || !SelectFilebyID(EF_DIR).Success) return apps.ToArray();
            for (int i = 1; ; i++)
            {
                CardResponse r = readRecord(i);
                if (!r.Success) break;
                TLVObject tlv = new TLVObject(r.Response);
                TLVObject aid = tlv.getSubObject(0x4F), label = tlv.getSubObject(0x50);
                if (aid != null) apps.Add(new Applications(HelperClass.HexValuesToHexString(aid.Value), label == null ? "" : Encoding.ASCII.GetString(label.Value)));
            }
            return apps.ToArray();
        }

        /// <summary>
        /// Applications (directories with an AID under the MF) that EF.DIR does not list.
        /// </summary>
        public Applications[] getAdditionalApplications()
        {
            List<string> listed = new List<string>();
            foreach (Applications a in ListApplications()) listed.Add(a.AID);
            List<Applications> apps = new List<Applications>();
            if (!SelectMF().Success) return apps.ToArray();
            string[] dfs = ListDirectories();
            if (dfs == null) return apps.ToArray();
            foreach (string fid in dfs)
            {
                if (!SelectMF().Success) break;
                CardResponse r = SelectApplicationbyFileID(fid);
                if (!r.Success) continue;
                TLVObject name = new TLVObject(r.Response).getSubObject(0x84);
                if (name == null) continue;
                string aid = HelperClass.HexValuesToHexString(name.Value);
                if (!listed.Contains(aid)) apps.Add(new Applications(aid, fid));
            }
            return apps.ToArray();
        }

        /// <summary>
        /// Asks the card for a PIN's state without verifying it (VERIFY without data).
        /// </summary>
        public PinStatus getPinStatus(byte pinId)
        {
            CardResponse r = Transmit(Apdu(0x00, 0x20, 0x00, pinId, null, -1));
            PinStatus s = new PinStatus { Found = r.StatusWord != 0x6A88 && r.StatusWord != 0x6A86 };
            if (r.StatusWord == 0x6984) s.NullPin = true;
            else if (r.StatusWord == 0x6983 || r.StatusWord == 0x63C0) s.Locked = true;
            else if ((r.StatusWord & 0xFFF0) == 0x63C0) s.RetryCount = r.StatusWord & 0x0F;
            return s;
        }
    }
}
