/*
 * Works with the PC/SC layer through a local pcscWrapper against the test's virtual readers:
 * listing them, watching a card arrive and leave through ReaderChanged, connecting and exchanging
 * commands, and parsing TLV data. CardHost supplies the reader names, and the watch test expects
 * the card to leave once its CardHost is disposed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using libPCSC;
using Xunit;

namespace Tests
{
    public class LibPCSCTests
    {
        [Fact]
        public void FindsBothVirtualReaders()
        {
            using (pcscWrapper pcsc = new pcscWrapper.pcscWrapperLocal())
            {
                Assert.Contains(CardHost.MainReader, pcsc.ListReaders());
                Assert.Contains(CardHost.Reader, pcsc.ListReaders());
            }
        }

        [Fact]
        public void WatchingSeesTheCardArriveAndLeave()
        {
            List<ReaderChangedArgs> seen = new List<ReaderChangedArgs>();
            using (pcscWrapper pcsc = new pcscWrapper.pcscWrapperLocal())
            {
                // Events may come on the watcher's own thread, so the list is locked on every add.
                pcsc.ReaderChanged += (s, e) => { lock (seen) seen.Add(e); };
                pcsc.StartWatching();
                // The pauses give the watcher time: 300 ms before the insert, 1.5 s while the card
                // is present and 1.5 s after it leaves.
                Thread.Sleep(300);
                using (new CardHost())
                {
                    Thread.Sleep(1500);
                }
                Thread.Sleep(1500);
                pcsc.StopWatching();
            }
            // The first insertion event on the card's reader; index 6 of its ATR, the seventh
            // byte, must be 0xC7.
            ReaderChangedArgs inserted = seen.First(e => e.Reader == CardHost.Reader && e.CardInserted);
            Assert.Equal(0xC7, inserted.ATR[6]);
            Assert.Contains(seen, e => e.Reader == CardHost.Reader && e.CardRemoved);
            // Insertion must come before removal in the order the events arrived.
            Assert.True(seen.IndexOf(inserted) < seen.FindIndex(e => e.Reader == CardHost.Reader && e.CardRemoved));
        }

        [Fact]
        public void ConnectsReadsTheATRAndAFile()
        {
            using (pcscWrapper pcsc = new pcscWrapper.pcscWrapperLocal())
            {
                // Shared mode; finally disconnects with LEAVE_CARD even when an assertion fails.
                System.IntPtr card = pcsc.Connect(CardHost.MainReader, SCARD_ShareMode.SCARD_SHARE_SHARED);
                try
                {
                    Assert.Equal("3B86800180" + "64C703040122", HelperClass.HexValuesToHexString(pcsc.GetATR(card)));
                    // The first command must answer with the status 9000 alone, with no data.
                    Assert.Equal("9000", HelperClass.HexValuesToHexString(pcsc.Transmit(card, new byte[] { 0x00, 0xA4, 0x08, 0x0C, 0x02, 0x2F, 0x02 })));
                    byte[] content = pcsc.Transmit(card, new byte[] { 0x00, 0xB0, 0x00, 0x00, 0x04 });
                    // The read returns four data bytes followed by the status 9000.
                    Assert.Equal("5A0A12349000", HelperClass.HexValuesToHexString(content));
                }
                finally
                {
                    pcsc.Disconnect(card, SCARD_Disposition.SCARD_LEAVE_CARD);
                }
            }
        }

        [Fact]
        public void TLVObjectFindsNestedTagsAndGivesNullForAbsentOnes()
        {
            // FCI 6F { 62 { 82 01 38, 83 02 DF 01 }, 84 02 D2 76 }
            TLVObject tlv = new TLVObject(new byte[] { 0x6F, 0x0D, 0x62, 0x07, 0x82, 0x01, 0x38, 0x83, 0x02, 0xDF, 0x01, 0x84, 0x02, 0xD2, 0x76 });
            // getSubObject searches nested objects: tag 83 sits inside 62 and is still found.
            Assert.Equal(new byte[] { 0xDF, 0x01 }, tlv.getSubObject(0x83).Value);
            Assert.Equal(new byte[] { 0xD2, 0x76 }, tlv.getSubObject(0x84).Value);
            // An absent tag gives null instead of throwing.
            Assert.Null(tlv.getSubObject(0x90));
            // a two-byte tag and a long length
            byte[] value = Enumerable.Repeat((byte)0xAB, 130).ToArray();
            // Tag 5F20 takes two bytes and 0x81 means one length byte follows, here 130, which is
            // too long for a single-byte length; the two-byte tag is asked for as the number
            // 0x5F20.
            TLVObject big = new TLVObject(new byte[] { 0x5F, 0x20, 0x81, 130 }.Concat(value).ToArray());
            Assert.Equal(value, big.getSubObject(0x5F20).Value);
        }
    }
}
