/*
 * Checks rules that need no window. SmartCard's static methods must read the version and card type
 * from an ATR, and mlCardManager must look texts up by language. Nested transactions must hold the
 * card in the main reader against a second PC/SC context.
 */
using System.Threading;
using App.Strings;
using libSmartCard.Utility;
using libSmartCard;
using libSmartCard.UI;
using TCOS_CardManager;
using Xunit;

namespace Tests.CardManager
{
    public class CardRulesTests
    {
        [Fact]
        public void ATRGivesVersionAndCardType()
        {
            // The two TCOS ATRs differ only in two bytes; the third comes from another card.
            byte[] tcos34 = SBConvert.HexStringToByte("3B8680018064C703040122");
            byte[] tcos21 = SBConvert.HexStringToByte("3B8680018064C702010122");
            byte[] other = SBConvert.HexStringToByte("3B8F8001804F0CA000000306030001000000006A");
            // Version 3.4 passes the TCOS3 test but not the TCOS2 one; the 2.x ATR passes TCOS2.
            Assert.Equal(3, SmartCard.getMajorVersion(tcos34));
            Assert.Equal(4, SmartCard.getMinorVersion(tcos34));
            Assert.True(SmartCard_TCOS3.isValidCard(tcos34));
            Assert.False(SmartCard_TCOS2.isValidCard(tcos34));
            Assert.Equal(2, SmartCard.getMajorVersion(tcos21));
            Assert.True(SmartCard_TCOS2.isValidCard(tcos21));
            // Another card's ATR gives major version 0, and neither card class accepts it.
            Assert.Equal(0, SmartCard.getMajorVersion(other));
            Assert.False(SmartCard_TCOS3.isValidCard(other) || SmartCard_TCOS2.isValidCard(other));
        }

        [Fact]
        public void TextTableFollowsTheLanguageAndFallsBackToTheKey()
        {
            mlCardManager texts = new mlCardManager(Languages.english);
            Assert.Equal(StringTable.GetString491(), texts.get(StringTable.GetString125()));
            // Changing Language on the same instance switches the text that the same key returns.
            texts.Language = Languages.german;
            Assert.Equal(StringTable.GetString490(), texts.get(StringTable.GetString125()));
            // A key with no text comes back unchanged from get, and getOrNot returns the key given
            // here as well.
            Assert.Equal(StringTable.GetString121(), texts.get(StringTable.GetString121()));
            Assert.Equal(StringTable.GetString118(), texts.getOrNot(StringTable.GetString118()));
        }

        [Fact]
        public void NestedTransactionsHoldTheCardUntilTheOutermostEnds()
        {
            // two factories: two PC/SC contexts, as two programs have
            CardFactory mine = new CardFactory(false), others = new CardFactory(false);
            // Both connect to the main reader, one per factory, so they compete for the card as
            // two programs would.
            SmartCard holder = mine.Connect(CardHost.MainReader), other = others.Connect(CardHost.MainReader);
            try
            {
                // Two begins and one end leave one transaction open, so the card stays held.
                holder.BeginTransaction();
                holder.BeginTransaction();
                holder.EndTransaction();
                // the other connection waits while the card is held
                CardResponse answer = null;
                Thread waiting = new Thread(() => answer = other.SelectMF());
                waiting.Start();
                // Still blocked after a second: the other context cannot select the MF while the
                // card is held.
                Assert.False(waiting.Join(1000));
                holder.EndTransaction();
                // Ending the outermost transaction frees the card; the waiting select must then
                // finish and succeed.
                Assert.True(waiting.Join(10000));
                Assert.True(answer.Success);
            }
            finally
            {
                // Both factories are cleaned up even when an assertion fails.
                mine.CleanUp();
                others.CleanUp();
            }
        }
    }
}
