using libPCSC;

namespace libSmartCard.Types
{
    /// <summary>
    /// A key's record in a KeyD file: 83 01 key reference, 91 01 failure counter (tries left).
    /// </summary>
    public class KeyDRecord
    {
        public KeyDRecord(byte[] record)
        {
            TLVObject fbz = new TLVObject(record).getSubObject(0x91);
            if (fbz != null) FBZ = fbz.Value;
        }

        /// <summary>
        /// The failure counter as stored; null when the record has none.
        /// </summary>
        public byte[] FBZ { get; private set; }
        public int FBZAsInt { get { return FBZ == null || FBZ.Length == 0 ? 0 : FBZ[0]; } }
    }
}
