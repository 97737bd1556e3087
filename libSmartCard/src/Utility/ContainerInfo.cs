using System;
using System.Collections.Generic;
using System.Text;
using libPCSC;

namespace libSmartCard.Utility
{
    /// <summary>
    /// A key pair of the card and its minidriver container: an entry of the card's key map
    /// (CSP.KEYMAP) joined with the container's record in the cmapfile (see CSP).
    /// </summary>
    public class ContainerInfo
    {
        /// <summary>
        /// The container number (cmapfile record); 0xFF when the key pair has no container.
        /// </summary>
        public byte Id;
        /// <summary>
        /// The entry's place in the key map, from 0.
        /// </summary>
        public int TSECIndex;
        /// <summary>
        /// The application that holds the certificate and key files.
        /// </summary>
        public byte[] AID;
        public ushort FileIDCert, FileIDPrivate, FileIDPublic, FileIDLink;
        public byte KeyID, AlgoID;
        /// <summary>
        /// In bits.
        /// </summary>
        public int KeySize;
        public bool SignatureKey;
        /// <summary>
        /// The key pair is kept in a private and a public key file.
        /// </summary>
        public bool ExternalKey;
        public bool IsECC;
        /// <summary>
        /// The container record is in use (CONTAINER_MAP_VALID_CONTAINER).
        /// </summary>
        public bool Valid;
        /// <summary>
        /// The card's default container (CONTAINER_MAP_DEFAULT_CONTAINER).
        /// </summary>
        public bool Default;
        public string GuidAsString = "";

        public string AIDAsString { get { return HelperClass.HexValuesToHexString(AID); } }
        public string FileIDCertAsString { get { return FileIDCert.ToString("X4"); } }
        public string KeyUsageAsString { get { return SignatureKey ? "Signature" : "Key exchange"; } }
        public string KeyType { get { return IsECC ? "ECC" : "RSA"; } }

        private static ushort Word(byte[] data, int offset)
        {
            return (ushort)((data[offset] << 8) | data[offset + 1]);
        }

        /// <summary>
        /// The key pairs in the card's key map with their containers; null when the card has no
        /// CSP application or key map.
        /// </summary>
        public static List<ContainerInfo> readContainerInfo(SmartCard card)
        {
            card.BeginTransaction();
            try
            {
                if (!card.SelectApplicationbyAppID(CSP.AIDCSP).Success) return null;
                byte[] cmap = CSP.ReadFile(card, CSP.CMAPFILE);
                if (!card.SelectFilebyID(CSP.KEYMAP).Success) return null;
                List<ContainerInfo> keys = new List<ContainerInfo>();
                for (CardResponse r = card.readRecord(1); r.Success; r = card.readRecord(keys.Count + 1))
                {
                    byte[] e = r.Response;
                    ContainerInfo c = new ContainerInfo
                    {
                        TSECIndex = keys.Count,
                        Id = e[0],
                        SignatureKey = (e[1] & 0x01) != 0,
                        ExternalKey = (e[1] & 0x02) != 0,
                        IsECC = (e[1] & 0x04) != 0,
                        KeyID = e[2],
                        AlgoID = e[3],
                        KeySize = Word(e, 4),
                        FileIDCert = Word(e, 6),
                        FileIDPrivate = Word(e, 8),
                        FileIDPublic = Word(e, 10),
                        FileIDLink = Word(e, 12),
                        AID = new byte[e[14]]
                    };
                    Array.Copy(e, 15, c.AID, 0, c.AID.Length);
                    if (cmap != null && c.Id < CSP.CmapCount(cmap))
                    {
                        int record = CSP.HeaderSize + c.Id * CSP.CmapRecordSize;
                        c.Valid = (cmap[record + CSP.CmapFlags] & CSP.ValidContainer) != 0;
                        c.Default = (cmap[record + CSP.CmapFlags] & CSP.DefaultContainer) != 0;
                        if (c.Valid) c.GuidAsString = Encoding.Unicode.GetString(cmap, record, CSP.CmapFlags).Split('\0')[0];
                    }
                    keys.Add(c);
                }
                return keys;
            }
            finally
            {
                card.EndTransaction();
            }
        }

        /// <summary>
        /// The first container whose certificate is the file of that application (hex, any case); null if none.
        /// </summary>
        public static ContainerInfo getContainerByCertFile(string aid, string fileid, ContainerInfo[] containers)
        {
            foreach (ContainerInfo c in containers)
            {
                if (string.Equals(c.AIDAsString, aid, StringComparison.OrdinalIgnoreCase) && string.Equals(c.FileIDCertAsString, fileid, StringComparison.OrdinalIgnoreCase)) return c;
            }
            return null;
        }
    }
}
