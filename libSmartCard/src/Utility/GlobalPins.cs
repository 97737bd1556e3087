using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace libSmartCard.Utility
{
    /// <summary>
    /// The PINs and challenge-response keys of the card, from the PIN configuration: an XML file
    /// read into a DataSet, with one &lt;Pin .../&gt; or &lt;CRKey .../&gt; element (table) per PIN
    /// or key and the columns as attributes. Entries of applications the card doesn't have (AID),
    /// or for another version of the card OS (Tcos: "3" or "3.4"), are left out. A PIN without an
    /// AID is global.
    /// </summary>
    public class GlobalPins
    {
        private readonly List<PinInfo> pins = new List<PinInfo>();
        private readonly List<CRKeyInfo> keys = new List<CRKeyInfo>();

        public GlobalPins(DataSet ds, Applications[] apps, int major, int minor)
        {
            foreach (DataRow row in Rows(ds, "CRKey", apps, major, minor)) keys.Add(new CRKeyInfo(row));
            foreach (DataRow row in Rows(ds, "Pin", apps, major, minor)) pins.Add(new PinInfo(row));
            foreach (PinInfo p in pins)
            {
                // a resetting PIN is named in the PIN's own application first, else among the global ones
                PinInfo by = pins.Where(q => q.ID == p.ResetBy && (q.AID == p.AID || q.GlobalPin)).OrderBy(q => q.AID != p.AID).FirstOrDefault();
                CRKeyInfo key = keys.FirstOrDefault(k => k.ID == p.ResetByCR);
                p.ResetbyName = by == null ? p.ResetBy : by.Name;
                p.ResetbyCRName = key == null ? p.ResetByCR : key.Name;
            }
        }

        private static IEnumerable<DataRow> Rows(DataSet ds, string table, Applications[] apps, int major, int minor)
        {
            if (!ds.Tables.Contains(table)) return new DataRow[0];
            return ds.Tables[table].Rows.Cast<DataRow>().Where(r =>
                (Column(r, "AID") == "" || apps.Any(a => string.Equals(a.AID, Column(r, "AID"), StringComparison.OrdinalIgnoreCase)))
                && (Column(r, "Tcos") == "" || Column(r, "Tcos") == major.ToString() || Column(r, "Tcos") == major + "." + minor));
        }

        /// <summary>
        /// A column's text; empty when the entry doesn't have it.
        /// </summary>
        internal static string Column(DataRow row, string name)
        {
            return row.Table.Columns.Contains(name) && !row.IsNull(name) ? row[name].ToString().Trim() : "";
        }

        /// <summary>
        /// The PINs in the order of the configuration.
        /// </summary>
        public IEnumerable<PinInfo> Pins { get { return pins; } }

        public IEnumerable<CRKeyInfo> GlobalCRKeys { get { return keys; } }

        public PinInfo getPinInfoByPinName(string name)
        {
            return pins.FirstOrDefault(p => p.Name == name);
        }

        public CRKeyInfo getCRKeyInfoByKeyName(string name)
        {
            return keys.FirstOrDefault(k => k.Name == name);
        }
    }

    /// <summary>
    /// One PIN of the configuration. ResetBy / ResetByCR hold the ID of the PIN or key that can
    /// unblock it, or the configuration's marker for none, which ResetbyName / ResetbyCRName then
    /// repeat.
    /// </summary>
    public class PinInfo
    {
        internal PinInfo(DataRow row)
        {
            Name = GlobalPins.Column(row, "Name");
            ID = GlobalPins.Column(row, "ID");
            AID = GlobalPins.Column(row, "AID").ToUpperInvariant();
            AppName = GlobalPins.Column(row, "AppName");
            ResetBy = GlobalPins.Column(row, "ResetBy");
            ResetByCR = GlobalPins.Column(row, "ResetByCR");
            MinLen = int.Parse(GlobalPins.Column(row, "MinLen"));
            MaxLen = int.Parse(GlobalPins.Column(row, "MaxLen"));
            isPuk = GlobalPins.Column(row, "Puk") == "true";
            PukFile = GlobalPins.Column(row, "PukFile");
            isSigG = GlobalPins.Column(row, "SigG") == "true";
            StaticResetPUK = GlobalPins.Column(row, "StaticResetPUK") == "true";
            NullPin = GlobalPins.Column(row, "NullPin");
        }

        public string Name { get; private set; }
        /// <summary>
        /// The PIN reference as hex.
        /// </summary>
        public string ID { get; private set; }
        public byte IDAsByte { get { return SBConvert.HexStringToByte(ID)[0]; } }
        public string AID { get; private set; }
        public bool GlobalPin { get { return AID == ""; } }
        public string AppName { get; private set; }
        public string ResetBy { get; set; }
        public byte ResetByAsByte { get { return SBConvert.HexStringToByte(ResetBy)[0]; } }
        public string ResetbyName { get; set; }
        public string ResetByCR { get; private set; }
        public string ResetbyCRName { get; internal set; }
        public int MinLen { get; private set; }
        public int MaxLen { get; private set; }
        public string MinLenAsString { get { return MinLen.ToString(); } }
        public string MaxLenAsString { get { return MaxLen.ToString(); } }
        public bool isPuk { get; private set; }
        /// <summary>
        /// The FID (hex) of the file under the MF that holds the PUK enciphered.
        /// </summary>
        public string PukFile { get; private set; }
        public bool isSigG { get; private set; }
        public bool StaticResetPUK { get; private set; }
        /// <summary>
        /// The transport PIN that has to be given to set the PIN first; empty when none.
        /// </summary>
        public string NullPin { get; private set; }
    }

    /// <summary>
    /// One challenge-response key of the configuration: its reference, its KeyD file (failure
    /// counter) and key file (the key in record 1), all hex.
    /// </summary>
    public class CRKeyInfo
    {
        internal CRKeyInfo(DataRow row)
        {
            Name = GlobalPins.Column(row, "Name");
            ID = GlobalPins.Column(row, "ID");
            AID = GlobalPins.Column(row, "AID");
            KeyDFile = GlobalPins.Column(row, "KeyDFile");
            KeyFile = GlobalPins.Column(row, "KeyFile");
            Keylen = GlobalPins.Column(row, "Keylen");
        }

        public string Name { get; private set; }
        public string ID { get; private set; }
        public byte IDAsByte { get { return SBConvert.HexStringToByte(ID)[0]; } }
        public string AID { get; private set; }
        public bool GlobalKey { get { return AID == ""; } }
        public string KeyDFile { get; private set; }
        public short KeyDFileAsShort { get { return unchecked((short)Convert.ToUInt16(KeyDFile, 16)); } }
        public string KeyFile { get; private set; }
        public string Keylen { get; private set; }
    }
}
