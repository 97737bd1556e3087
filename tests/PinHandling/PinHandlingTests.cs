/*
 * Drives the PIN plug-in through the PinPlugIn helper: Open selects a tree node's page, Rows, Item
 * and Notes read that page, and Click presses a toolbar item or a drop-down entry found by its
 * tag, answering the dialogs that follow with one string array per dialog. Each test then checks
 * the notes raised and reads the card back through p.Card and p.Status. Block locks a PIN before a
 * page is opened. The last test builds GlobalPins from an XML configuration alone, without using
 * the helper.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using libSmartCard;
using libSmartCard.Utility;
using Xunit;

namespace Tests.PinHandling
{
    /// <summary>
    /// The PIN plug-in's jobs on a fresh stand-in card (card.xml: PIN 01 123456, PUK 02 12345678,
    /// Local PIN 81 654321 and Sign PIN 82 in D27600000102, null Storage PIN 81 in D27600000103,
    /// key 11), with the card's state read back afterwards. Texts are the hidden keys.
    /// </summary>
    public class PinHandlingTests
    {
        /// <summary>
        /// Passing null instead of one of these AIDs to Block or Status addresses the global PINs
        /// 01 and 02.
        /// </summary>
        private const string Auth = "D27600000102", Storage = "D27600000103";
        /// <summary>
        /// Both are 32 hex digits, so 16 bytes. Authenticating with Key succeeds and OtherKey
        /// fails, until the change test writes OtherKey onto its card.
        /// </summary>
        private const string Key = "00112233445566778899AABBCCDDEEFF", OtherKey = "FFEEDDCCBBAA99887766554433221100";

        /// <summary>
        /// Blocks a PIN with three wrong old PINs.
        /// </summary>
        private static void Block(PinPlugIn p, string aid, byte pin)
        {
            // A PIN starts with a retry counter of 3, and each wrong old PIN removes one try: 3,
            // 2, 1, then 0 and locked. The new value 999999 is never set, because the old PIN is
            // wrong every time.
            for (int i = 0; i < 3; i++)
            {
                // Local PINs are referenced inside their application, so it is selected before
                // each try; with null, the reference goes to the global PIN.
                if (aid != null) p.Card.SelectApplicationbyAppID(aid);
                p.Card.changeReferenceData(pin, "000000", "999999");
            }
        }

        [Fact]
        public void TreeShowsThePinsAndKeysWithTheirStateAndButtonsForGlobalPins()
        {
            using (PinPlugIn p = new PinPlugIn())
            {
                // Global PINs come first, then the two applications, then the CR key. Only the
                // global PINs also appear as Items.
                Assert.Equal(new[] { "CY PIN", "Cy PUK", "Authentication", "Storage", "Admin key" }, p.PlugIn.TopNode.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "Local PIN", "Sign PIN" }, p.Node("Authentication").Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(new[] { "CY PIN", "Cy PUK" }, p.PlugIn.Items.Select(i => i.Name));
                // Image keys are compared as the hidden keys they are: the null Storage PIN, the
                // fresh global PIN and the same PIN after Block each get a different one.
                Assert.Equal("cA", p.Node("Storage PIN").ImageKey);
                Assert.Equal("Cz", p.Node("CY PIN").ImageKey);
                Block(p, null, 0x01);
                // The block went straight to the card, so the tree is reread before its image key
                // is checked again.
                p.PlugIn.RefreshData();
                Assert.Equal("ca", p.Node("CY PIN").ImageKey);
            }
        }

        [Fact]
        public void PinPageShowsTheRetryCounterAndWhatUnblocksThePin()
        {
            using (PinPlugIn p = new PinPlugIn())
            {
                // One wrong try first, so the counter row reads 2 rather than the fresh 3.
                p.Card.changeReferenceData(0x01, "000000", "999999");
                p.Open("CY PIN");
                Assert.Equal("2", p.Rows()["RetryCounter"]);
                Assert.Equal("Cy PUK", p.Rows()["ResetBy"]);
                Assert.Equal(new[] { "TsbVerifyPIN", "TsbChangePIN", "TsbResetPIN", "TsbInitPIN", "TsbDefaultPIN" },
                    new[] { "tsbVerifyPIN", "tsbChangePIN", "tsbResetPIN", "tsbInitPIN", "mnuUnblock" }.Select(i => p.Item(i).Text));
                Assert.Equal("Admin key", p.Rows()["UnblockByCR"]);
                // One entry for each way of unblocking. Later tests click them by these tags.
                Assert.Equal(new[] { "SecretOBO", "ResetByCRKey" }, ((ToolStripDropDownButton)p.Item("mnuUnblock")).DropDownItems.Cast<ToolStripItem>().Select(i => i.Tag));
                // a PIN not yet set: no counter, only initialising
                p.Open("Storage PIN");
                Assert.False(p.Rows().ContainsKey("RetryCounter"));
                Assert.True(p.Item("tsbInitPIN").Enabled);
                Assert.False(p.Item("tsbVerifyPIN").Enabled);
            }
        }

        [Fact]
        public void VerifyAcceptsTheRightPinAndCountsWrongOnesDownToBlocked()
        {
            using (PinPlugIn p = new PinPlugIn())
            {
                p.Open("CY PIN");
                // Each string answers one field of the dialog, in order.
                p.Click("tsbVerifyPIN", new[] { "123456" });
                Assert.Equal("VerifyOK", p.Notes.Last());
                // with the pin pad on, the wait dialog closes when the call ends (this reader has no
                // pad, so it ends at once, the second time before the dialog is up); a dialog still
                // open after 10 s is closed and counted
                p.PlugIn.v.UsePinPad = true;
                bool stuck = false;
                // A Windows Forms timer ticks on the UI thread only while messages are pumped,
                // which includes the time a modal dialog is shown.
                using (Timer guard = new Timer { Interval = 10000 })
                {
                    // ToArray copies the list first, because closing a form removes it from
                    // Application.OpenForms while the loop would still be enumerating it.
                    guard.Tick += delegate { foreach (Form f in Application.OpenForms.OfType<libSmartCard.UI.PinEnterPinPad>().ToArray()) { stuck = true; f.Close(); } };
                    guard.Start();
                    // No answers are passed, and with the pin pad no notes are expected.
                    Assert.Empty(p.Click("tsbVerifyPIN"));
                    Assert.Empty(p.Click("tsbVerifyPIN"));
                }
                Assert.False(stuck, "the pin-pad dialog stayed open");
                p.PlugIn.v.UsePinPad = false;
                // 111111 is not the PIN, so each click costs a try: the counter goes 3 to 2 here,
                // then to 1 and 0 on the next two clicks, where the note becomes PINNOKerror.
                p.Click("tsbVerifyPIN", new[] { "111111" });
                Assert.Equal("VerifyError", p.Notes.Last());
                Assert.Equal("2", p.Rows()["RetryCounter"]);
                // Checks the card itself, not just the page row.
                Assert.Equal(2, p.Status(null, 0x01).RetryCount);
                p.Click("tsbVerifyPIN", new[] { "111111" });
                p.Click("tsbVerifyPIN", new[] { "111111" });
                Assert.Equal("PINNOKerror", p.Notes.Last());
                Assert.True(p.Status(null, 0x01).Locked);
                Assert.False(p.Item("tsbVerifyPIN").Enabled);
            }
        }

        [Fact]
        public void PinsAgainstTheLengthOrDigitRulesNeverReachTheCard()
        {
            using (PinPlugIn p = new PinPlugIn())
            {
                p.Open("CY PIN");
                p.Click("tsbVerifyPIN", new[] { "123" });
                p.Click("tsbVerifyPIN", new[] { "123456789" });
                p.Click("tsbVerifyPIN", new[] { "12a456" });
                // Each rejected PIN gives PINRuleDesc and one more note: an empty one for the
                // too-short 3 digits and the too-long 9 digits, and PINEnterNumeric for the one
                // with a letter.
                Assert.Equal(new[] { "PINRuleDesc", "", "PINRuleDesc", "", "PINRuleDesc", "PINEnterNumeric" }, p.Notes);
                // The counter is still 3, so none of the three PINs reached the card.
                Assert.Equal(3, p.Status(null, 0x01).RetryCount);
            }
        }

        [Fact]
        public void ChangePinSetsTheNewPinAndAWrongOldPinCountsAsATry()
        {
            using (PinPlugIn p = new PinPlugIn())
            {
                p.Open("CY PIN");
                // Answers are the old PIN, the new PIN and its repetition. The wrong old PIN
                // 000000 costs a try, 3 to 2, and the right one then restores the counter to 3.
                p.Click("tsbChangePIN", new[] { "000000", "654321", "654321" });
                Assert.Equal("ChangeError", p.Notes.Last());
                Assert.Equal(2, p.Status(null, 0x01).RetryCount);
                p.Click("tsbChangePIN", new[] { "123456", "654321", "654321" });
                Assert.Equal("ChangeOK", p.Notes.Last());
                Assert.Equal(3, p.Status(null, 0x01).RetryCount);
                // Changing back from 654321 to 123456 proves the card holds the new PIN.
                Assert.True(p.Card.changeReferenceData(0x01, "654321", "123456").Success);
            }
        }

        [Fact]
        public void InitPinSetsANullPinAndACancelledDialogLeavesIt()
        {
            using (PinPlugIn p = new PinPlugIn())
            {
                p.Open("Storage PIN");
                // A null answer is a cancelled dialog: no notes are raised and the PIN stays null.
                Assert.Empty(p.Click("tsbInitPIN", (string[])null));
                Assert.True(p.Status(Storage, 0x81).NullPin);
                // Answers are the new PIN and its repetition. No old PIN is asked for.
                Assert.Equal(new[] { "InitOK" }, p.Click("tsbInitPIN", new[] { "222222", "222222" }));
                PinStatus s = p.Status(Storage, 0x81);
                Assert.False(s.NullPin);
                Assert.Equal(3, s.RetryCount);
                Assert.True(p.Item("tsbVerifyPIN").Enabled);
            }
        }

        [Fact]
        public void UnblockByPukSetsANewPinAndAWrongPukCountsOnThePuk()
        {
            using (PinPlugIn p = new PinPlugIn())
            {
                Block(p, null, 0x01);
                p.Open("CY PIN");
                // Answers are the PUK, the new PIN and its repetition. 87654321 is not the PUK
                // 12345678, so the PIN stays locked and the PUK counter drops from 10 to 9. The
                // right PUK then resets the PIN to 3 tries and the PUK back to 10.
                Assert.Equal(new[] { "UnblockFailed" }, p.Click("SecretOBO", new[] { "87654321", "112233", "112233" }));
                Assert.True(p.Status(null, 0x01).Locked);
                Assert.Equal(9, p.Status(null, 0x02).RetryCount);
                Assert.Equal(new[] { "UnblockOK" }, p.Click("SecretOBO", new[] { "12345678", "112233", "112233" }));
                Assert.Equal(3, p.Status(null, 0x01).RetryCount);
                Assert.Equal(10, p.Status(null, 0x02).RetryCount);
                // Proves the PIN is now 112233.
                Assert.True(p.Card.changeReferenceData(0x01, "112233", "123456").Success);
            }
        }

        [Fact]
        public void UnblockByAnotherPinOfTheApplicationAndATooShortNewPinIsRefused()
        {
            using (PinPlugIn p = new PinPlugIn())
            {
                // Sign PIN 82 is blocked inside its application and is unblocked with the Local
                // PIN 654321 of the same application.
                Block(p, Auth, 0x82);
                p.Open("Sign PIN");
                // The new PIN 333 is too short, so the only note starts with PINRuleDesc and
                // nothing is sent. 333333 is then accepted.
                Assert.StartsWith("PINRuleDesc", p.Click("SecretOBO", new[] { "654321", "333", "333" }).Single());
                Assert.True(p.Status(Auth, 0x82).Locked);
                Assert.Equal(new[] { "UnblockOK" }, p.Click("SecretOBO", new[] { "654321", "333333", "333333" }));
                Assert.Equal(3, p.Status(Auth, 0x82).RetryCount);
                Assert.True(p.Card.changeReferenceData(0x82, "333333", "111111").Success);
            }
        }

        [Fact]
        public void UnblockByCRKeyAuthenticatesFirstAndAWrongKeyCountsOnTheKey()
        {
            using (PinPlugIn p = new PinPlugIn())
            {
                Block(p, null, 0x01);
                p.Open("CY PIN");
                // A wrong key stops at authentication with CRKeyFalse, and the key's failure
                // counter drops from 3 to 2.
                Assert.Equal(new[] { "CRKeyFalse" }, p.Click("ResetByCRKey", new[] { OtherKey }));
                Assert.Equal(2, p.Card.getGlobalKeyStatus(0x11, 0x1E10).FBZAsInt);
                // The second array answers the new-PIN dialog that only follows a successful
                // authentication, which also puts the key's counter back to 3.
                Assert.Equal(new[] { "UnblockOK" }, p.Click("ResetByCRKey", new[] { Key }, new[] { "445566", "445566" }));
                Assert.Equal(3, p.Card.getGlobalKeyStatus(0x11, 0x1E10).FBZAsInt);
                Assert.Equal(3, p.Status(null, 0x01).RetryCount);
                Assert.True(p.Card.changeReferenceData(0x01, "445566", "123456").Success);
            }
        }

        [Fact]
        public void ShowPukDeciphersThePukFileAfterTheLogin()
        {
            using (PinPlugIn p = new PinPlugIn())
            {
                p.Open("Cy PUK");
                Assert.True(p.Item("tsbShowPUK").Available);
                // Show PUK asks for the global PIN first. The wrong 111111 gives ActionFailed, and
                // the right 123456 gives the note key followed by the deciphered PUK 12345678.
                Assert.Equal(new[] { "ActionFailed" }, p.Click("tsbShowPUK", new[] { "111111" }));
                Assert.Equal(new[] { "FileDecrypteddFound12345678" }, p.Click("tsbShowPUK", new[] { "123456" }));
            }
        }

        [Fact]
        public void DeletePukRemovesThePukFileAfterTheLogin()
        {
            using (PinPlugIn p = new PinPlugIn())
            {
                p.Open("Cy PUK");
                // The warning note always comes first. A cancelled login gives PukFileLoginError
                // and leaves file 1E01 in place.
                Assert.Equal(new[] { "DeletePUKFileWarn", "PukFileLoginError" }, p.Click("tsbDelPUK", (string[])null));
                // The MF is selected first, so the check for 1E01 is made there.
                p.Card.SelectMF();
                Assert.True(p.Card.FileExists("1E01"));
                Assert.Equal(new[] { "DeletePUKFileWarn", "PukFileDeleted" }, p.Click("tsbDelPUK", new[] { "123456" }));
                p.Card.SelectMF();
                Assert.False(p.Card.FileExists("1E01"));
                // Show PUK is hidden once the file is gone.
                Assert.False(p.Item("tsbShowPUK").Available);
            }
        }

        [Fact]
        public void CRKeyPageShowsTheFailureCounterAndAuthenticates()
        {
            using (PinPlugIn p = new PinPlugIn())
            {
                p.Open("Admin key");
                // The Cc row follows the key's failure counter: 3 at first, 2 after OtherKey, and
                // 3 again after Key.
                Assert.Equal("3", p.Rows()["Cc"]);
                p.Click("myTsbAuthenticate", new[] { OtherKey });
                Assert.Equal("bn", p.Notes.Last());
                Assert.Equal("2", p.Rows()["Cc"]);
                p.Click("myTsbAuthenticate", new[] { Key });
                Assert.Equal("bM", p.Notes.Last());
                Assert.Equal("3", p.Rows()["Cc"]);
            }
        }

        [Fact]
        public void CRKeyChangeNeedsTheCurrentKeyAndWritesTheNewOne()
        {
            using (PinPlugIn p = new PinPlugIn())
            {
                p.Open("Admin key");
                // With a wrong current key, the change ends with bQ before any new-key dialog, so
                // one answer is enough.
                Assert.Equal(new[] { "bQ" }, p.Click("myTsbChange", new[] { OtherKey }));
                // The right current key is followed by the new key twice. The AuthenticateCR check
                // below shows OtherKey is now on the card.
                Assert.Equal(new[] { "al" }, p.Click("myTsbChange", new[] { Key }, new[] { OtherKey, OtherKey }));
                Assert.True(p.Card.AuthenticateCR(0x11, SBConvert.HexStringToByte(OtherKey)).Success);
            }
        }

        [Fact]
        public void ConfigurationKeepsTheCardsApplicationsAndVersionAndNamesTheResetters()
        {
            DataSet ds = new DataSet();
            ds.ReadXml(new StringReader(@"<c>
                <Pin Name='G' ID='01' MinLen='6' MaxLen='8' ResetBy='02' ResetByCR='11'/>
                <Pin Name='P' ID='02' MinLen='8' MaxLen='8' ResetBy='CU' ResetByCR='CU' Puk='true' PukFile='1E01'/>
                <Pin Name='L' ID='81' AID='d27600000102' MinLen='6' MaxLen='8' ResetBy='82' ResetByCR='CU'/>
                <Pin Name='M' ID='82' AID='D27600000102' MinLen='4' MaxLen='8' ResetBy='02' ResetByCR='CU'/>
                <Pin Name='X' ID='81' AID='A0FFFF' MinLen='6' MaxLen='8' ResetBy='CU' ResetByCR='CU'/>
                <Pin Name='T' ID='03' Tcos='2' MinLen='6' MaxLen='8' ResetBy='CU' ResetByCR='CU'/>
                <Pin Name='V' ID='04' Tcos='3.4' MinLen='6' MaxLen='8' ResetBy='CU' ResetByCR='CU'/>
                <CRKey Name='K' ID='11' KeyDFile='1E10' KeyFile='1E11' Keylen='16'/></c>"));
            // Pins are kept or dropped by these applications and these numbers. X goes because
            // A0FFFF is not a given application, and T goes for its Tcos 2 while V with 3.4 stays.
            // L's lower-case AID still matches, so the AID comparison ignores case.
            GlobalPins g = new GlobalPins(ds, new[] { new Applications("D27600000102", "A") }, 3, 4);
            Assert.Equal(new[] { "G", "P", "L", "M", "V" }, g.Pins.Select(p => p.Name));
            // ResetBy IDs become names. For G, 02 gives P, CU stays CU, L's 82 gives M and M's 02
            // gives P.
            Assert.Equal(new[] { "P", "CU", "M", "P" }, g.Pins.Take(4).Select(p => p.ResetbyName));
            // ResetByCR 11 becomes the key name K, and CU is kept as it is.
            Assert.Equal(new[] { "K", "CU" }, g.Pins.Take(2).Select(p => p.ResetbyCRName));
            // Puk='true' sets isPuk, and a pin without an AID counts as global.
            Assert.True(g.getPinInfoByPinName("P").isPuk && g.getPinInfoByPinName("P").GlobalPin);
            Assert.False(g.getPinInfoByPinName("L").GlobalPin);
            Assert.Equal(4, g.getPinInfoByPinName("M").MinLen);
            // The hex file ID 1E10 is read into a short.
            Assert.Equal((short)0x1E10, g.getCRKeyInfoByKeyName("K").KeyDFileAsShort);
        }
    }
}
