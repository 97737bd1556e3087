using System;

namespace libPCSC
{
    /// <summary>
    /// A change seen on a reader: the reader came or went, or a card was put in or taken out.
    /// </summary>
    public class ReaderChangedArgs : EventArgs
    {
        public ReaderChangedArgs(string reader, bool readerAdded, bool readerRemoved, bool cardInserted, bool cardRemoved, byte[] atr)
        {
            Reader = reader;
            ReaderAdded = readerAdded;
            ReaderRemoved = readerRemoved;
            CardInserted = cardInserted;
            CardRemoved = cardRemoved;
            ATR = atr;
        }

        public string Reader { get; private set; }
        /// <summary>
        /// The card's ATR when a card was inserted, else null.
        /// </summary>
        public byte[] ATR { get; private set; }
        public bool ReaderAdded { get; private set; }
        public bool ReaderRemoved { get; private set; }
        public bool CardInserted { get; private set; }
        public bool CardRemoved { get; private set; }
    }
}
