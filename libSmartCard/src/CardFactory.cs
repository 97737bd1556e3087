using System;
using System.Collections.Generic;
using libPCSC;
using libSmartCard.UI;

namespace libSmartCard
{
    /// <summary>
    /// Lists the readers and connects to the card in one; when asked, watches readers and cards
    /// and raises ReaderChanged.
    /// </summary>
    public class CardFactory
    {
        private readonly pcscWrapper wrapper;
        private readonly List<SmartCard> cards = new List<SmartCard>();

        public event EventHandler<ReaderChangedArgs> ReaderChanged;

        /// <param name="watchReaders">true to watch readers and cards and raise ReaderChanged</param>
        public CardFactory(bool watchReaders)
        {
            try
            {
                wrapper = new pcscWrapper.pcscWrapperLocal();
                wrapper.ReaderChanged += delegate (object sender, ReaderChangedArgs e)
                {
                    EventHandler<ReaderChangedArgs> handler = ReaderChanged;
                    if (handler != null) handler(this, e);
                };
                if (watchReaders) wrapper.StartWatching();
            }
            catch (PCSCException ex)
            {
                throw new SmartCardException("PC/SC not available", ex.Message);
            }
        }

        /// <summary>
        /// A factory for a microSD card; its card is reached through the PC/SC service as well.
        /// </summary>
        public CardFactory(pcscWrapper.microSdConfiguration configuration)
            : this(false)
        {
        }

        public List<ReaderListItem> ListReaders()
        {
            List<ReaderListItem> readers = new List<ReaderListItem>();
            foreach (string reader in wrapper.ListReaders())
            {
                bool empty;
                try
                {
                    empty = wrapper.GetReaderATR(reader) == null;
                }
                catch (PCSCException)
                {
                    empty = true;
                }
                readers.Add(new ReaderListItem(reader, empty));
            }
            return readers;
        }

        /// <summary>
        /// Connects to the card in the reader, as the card class its ATR names.
        /// </summary>
        public SmartCard Connect(string reader)
        {
            byte[] atr;
            try
            {
                atr = wrapper.GetReaderATR(reader);
            }
            catch (PCSCException ex)
            {
                throw new SmartCardException(ex.Message, reader);
            }
            if (atr == null) throw new SmartCardException("No card in reader", reader);
            try
            {
                SmartCard card;
                if (SmartCard_TCOS3.isValidCard(atr)) card = new SmartCard_TCOS3(wrapper, reader);
                else if (SmartCard_TCOS2.isValidCard(atr)) card = new SmartCard_TCOS2(wrapper, reader);
                else card = new SmartCard(wrapper, reader);
                lock (cards) cards.Add(card);
                return card;
            }
            catch (PCSCException ex)
            {
                throw new SmartCardException(ex.Message, reader);
            }
        }

        /// <summary>
        /// True for a contactless reader (its name says so).
        /// </summary>
        public bool isContactless(string reader)
        {
            string name = reader.ToLowerInvariant();
            return name.Contains("contactless") || name.Contains(" cl ") || name.EndsWith(" cl") || name.Contains("rfid") || name.Contains("picc");
        }

        /// <summary>
        /// Stops watching the readers.
        /// </summary>
        public void StopThread()
        {
            wrapper.StopWatching();
        }

        /// <summary>
        /// Disconnects every card it connected and releases the PC/SC service.
        /// </summary>
        public void CleanUp()
        {
            lock (cards)
            {
                foreach (SmartCard card in cards)
                {
                    try
                    {
                        card.DisConnect();
                    }
                    catch (Exception)
                    {
                    }
                }
                cards.Clear();
            }
            wrapper.Dispose();
        }
    }
}
