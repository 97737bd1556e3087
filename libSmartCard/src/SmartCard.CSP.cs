using System;
using System.Collections.Generic;
using System.Text;
using libPCSC;
using libSmartCard.Utility;

namespace libSmartCard
{
    /// <summary>
    /// What the CSP files need from the card: selection by a numeric file identifier, creating
    /// files, and whether the card's keys are ECC keys.
    /// </summary>
    public partial class SmartCard
    {
        private bool? ecc;

        /// <summary>
        /// True for a card whose key pairs are ECC keys, as its key map says; read once per connection.
        /// </summary>
        public bool isECC
        {
            get
            {
                if (ecc == null)
                {
                    List<ContainerInfo> keys = ContainerInfo.readContainerInfo(this);
                    ecc = keys != null && keys.Count > 0 && keys.TrueForAll(k => k.IsECC);
                }
                return ecc.Value;
            }
        }

        public CardResponse SelectFilebyID(ushort fid, eFileInfo info = eFileInfo.FileInfo_FCI)
        {
            return SelectFilebyID(new byte[] { (byte)(fid >> 8), (byte)fid }, info);
        }

        /// <summary>
        /// CREATE FILE: a transparent EF of the given size in the current DF.
        /// </summary>
        internal CardResponse CreateTransparentFile(ushort fid, int size)
        {
            byte[] fcp = { 0x62, 0x0C, 0x82, 0x01, 0x01, 0x83, 0x02, (byte)(fid >> 8), (byte)fid, 0x80, 0x02, (byte)(size >> 8), (byte)size };
            return Transmit(Apdu(0x00, 0xE0, 0x00, 0x00, fcp, -1));
        }
    }

    /// <summary>
    /// The Windows smart-card minidriver files in the card's CSP application, and the card's key map
    /// that joins its key pairs to the minidriver's containers.
    /// Each minidriver file starts with a 5-byte header (content length, 2 bytes; access flags,
    /// 2 bytes; 00), then its content as the minidriver specification has it: cardapps the
    /// application names, cardcf the cache freshness (version, PIN freshness, container freshness and
    /// file freshness, little-endian words), cmapfile one CONTAINER_MAP_RECORD per container.
    /// The key map (KEYMAP) holds a record per key pair: container number (FF: none), flags (01
    /// signature key, 02 key in files, 04 ECC), key id, algorithm id, key bits (2 bytes), the FIDs of
    /// certificate, private and public key file and link file (2 bytes each), AID length, AID.
    /// A link file (4F AID, 51 certificate FID) stands for the certificate of an active container.
    /// </summary>
    public static class CSP
    {
        public const string AIDCSP = "D27600000110";
        public const string CARDAPPS = "A001";
        public const string CARDCF = "A002";
        public const string CMAPFILE = "A003";
        public const string KEYMAP = "A004";

        internal const int HeaderSize = 5;
        /// <summary>
        /// CONTAINER_MAP_RECORD: wszGuid (40 UTF-16 characters), bFlags, bReserved,
        /// wSigKeySizeBits, wKeyExchangeKeySizeBits.
        /// </summary>
        internal const int CmapRecordSize = 86, CmapFlags = 80;
        internal const byte ValidContainer = 0x01, DefaultContainer = 0x02;

        /// <summary>
        /// Runs work in a transaction with the CSP application selected; failed when it can't be selected.
        /// </summary>
        private static T InCsp<T>(SmartCard card, T failed, Func<T> work)
        {
            card.BeginTransaction();
            try
            {
                return card.SelectApplicationbyAppID(AIDCSP).Success ? work() : failed;
            }
            finally
            {
                card.EndTransaction();
            }
        }

        /// <summary>
        /// A whole minidriver file (header and content) of the CSP application; null when unreadable.
        /// </summary>
        internal static byte[] ReadFile(SmartCard card, string fid)
        {
            if (!card.SelectFilebyID(fid).Success) return null;
            CardResponse r = card.readBinaryFile();
            return r.Success && r.Response.Length >= HeaderSize ? r.Response : null;
        }

        private static bool WriteFile(SmartCard card, string fid, byte[] file)
        {
            return card.SelectFilebyID(fid).Success && card.writeBinaryFile(file).Success;
        }

        /// <summary>
        /// The number of container records in a cmapfile.
        /// </summary>
        internal static int CmapCount(byte[] cmap)
        {
            return Math.Min((cmap[0] << 8) | cmap[1], cmap.Length - HeaderSize) / CmapRecordSize;
        }

        private static bool SetContainerNumber(SmartCard card, int tsecIndex, byte id)
        {
            if (!card.SelectFilebyID(KEYMAP).Success) return false;
            CardResponse r = card.readRecord(tsecIndex + 1);
            if (!r.Success) return false;
            byte[] record = r.Response;
            record[0] = id;
            return card.updateRecord(tsecIndex + 1, record).Success;
        }

        /// <summary>
        /// The CSP's files that can be made again: the link files of the containers.
        /// </summary>
        public static string[] ListDeleteableCSPFiles(SmartCard card)
        {
            return InCsp(card, new string[0], () =>
            {
                string[] files = card.ListFiles();
                List<ContainerInfo> keys = ContainerInfo.readContainerInfo(card);
                List<string> links = new List<string>();
                if (files == null || keys == null) return links.ToArray();
                foreach (ContainerInfo key in keys)
                {
                    string link = key.FileIDLink.ToString("X4");
                    if (Array.IndexOf(files, link.ToLowerInvariant()) >= 0) links.Add(link);
                }
                return links.ToArray();
            });
        }

        public static bool DeleteCSPFiles(SmartCard card, string[] files)
        {
            return InCsp(card, false, () =>
            {
                bool ok = true;
                foreach (string file in files) ok &= card.deleteFile(file).Success;
                return ok;
            });
        }

        /// <summary>
        /// Takes the container of a key-map entry (with all, of every entry from there on) out of
        /// use: its cmapfile record is cleared and the entry has no container any more.
        /// </summary>
        public static bool invalidateContainer(int tsecIndex, SmartCard card, bool all)
        {
            return InCsp(card, false, () =>
            {
                List<ContainerInfo> keys = ContainerInfo.readContainerInfo(card);
                byte[] cmap = ReadFile(card, CMAPFILE);
                if (keys == null) return false;
                bool ok = true;
                for (int i = tsecIndex; i < keys.Count && (all || i == tsecIndex); i++)
                {
                    if (cmap != null && keys[i].Id < CmapCount(cmap)) Array.Clear(cmap, HeaderSize + keys[i].Id * CmapRecordSize, CmapRecordSize);
                    ok &= SetContainerNumber(card, i, 0xFF);
                }
                return ok && (cmap == null || WriteFile(card, CMAPFILE, cmap));
            });
        }

        /// <summary>
        /// Puts the key pair of a key-map entry into a container: the first free cmapfile record gets
        /// a new GUID, the valid flag and the key size. Returns the container number (the one it
        /// already has when it is valid), or -1.
        /// </summary>
        public static int activateContainer(int tsecIndex, SmartCard card, short keySize, bool signatureKey)
        {
            return InCsp(card, -1, () =>
            {
                List<ContainerInfo> keys = ContainerInfo.readContainerInfo(card);
                if (keys == null || tsecIndex < 0 || tsecIndex >= keys.Count) return -1;
                if (keys[tsecIndex].Valid) return keys[tsecIndex].Id;
                byte[] cmap = ReadFile(card, CMAPFILE);
                if (cmap == null) return -1;
                for (int id = 0; id < CmapCount(cmap); id++)
                {
                    int record = HeaderSize + id * CmapRecordSize;
                    if ((cmap[record + CmapFlags] & ValidContainer) != 0) continue;
                    Array.Clear(cmap, record, CmapRecordSize);
                    byte[] guid = Encoding.Unicode.GetBytes(Guid.NewGuid().ToString("B").ToUpperInvariant());
                    Array.Copy(guid, 0, cmap, record, guid.Length);
                    cmap[record + CmapFlags] = ValidContainer;
                    int size = record + (signatureKey ? 82 : 84);
                    cmap[size] = (byte)keySize;
                    cmap[size + 1] = (byte)(keySize >> 8);
                    return WriteFile(card, CMAPFILE, cmap) && SetContainerNumber(card, tsecIndex, (byte)id) ? id : -1;
                }
                return -1;
            });
        }

        /// <summary>
        /// Writes the link file that points a container to its certificate (made when missing).
        /// </summary>
        public static bool createLinkFile(SmartCard card, ushort linkFile, byte[] aid, ushort certFile)
        {
            return InCsp(card, false, () =>
            {
                List<byte> link = new List<byte> { 0x4F, (byte)aid.Length };
                link.AddRange(aid);
                link.AddRange(new byte[] { 0x51, 0x02, (byte)(certFile >> 8), (byte)certFile });
                if (!card.SelectFilebyID(linkFile).Success && !card.CreateTransparentFile(linkFile, link.Count).Success) return false;
                return card.SelectFilebyID(linkFile).Success && card.writeBinaryFile(link.ToArray()).Success;
            });
        }

        /// <summary>
        /// Tells the minidriver's cache that containers and files changed: cardcf's container and
        /// file freshness go up by one.
        /// </summary>
        public static bool updateCacheFile(SmartCard card)
        {
            return InCsp(card, false, () =>
            {
                byte[] cardcf = ReadFile(card, CARDCF);
                if (cardcf == null || cardcf.Length < HeaderSize + 6) return false;
                for (int word = HeaderSize + 2; word <= HeaderSize + 4; word += 2)
                {
                    int value = (cardcf[word] | (cardcf[word + 1] << 8)) + 1;
                    cardcf[word] = (byte)value;
                    cardcf[word + 1] = (byte)(value >> 8);
                }
                return WriteFile(card, CARDCF, cardcf);
            });
        }

        /// <summary>
        /// Makes a valid container the default one (and no other).
        /// </summary>
        public static bool setDefaultContainer(int id, SmartCard card)
        {
            return InCsp(card, false, () =>
            {
                byte[] cmap = ReadFile(card, CMAPFILE);
                if (cmap == null || id < 0 || id >= CmapCount(cmap)) return false;
                if ((cmap[HeaderSize + id * CmapRecordSize + CmapFlags] & ValidContainer) == 0) return false;
                for (int i = 0; i < CmapCount(cmap); i++) cmap[HeaderSize + i * CmapRecordSize + CmapFlags] &= unchecked((byte)~DefaultContainer);
                cmap[HeaderSize + id * CmapRecordSize + CmapFlags] |= DefaultContainer;
                return WriteFile(card, CMAPFILE, cmap) && updateCacheFile(card);
            });
        }
    }
}
