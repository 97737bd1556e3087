/*
 * Tests the driver settings page ucCSPConfig, built from a connected card with its plug-in and
 * version information through MaintenanceHost's Connect, Plugin and Version. Tests seed registry
 * keys under HKEY_LOCAL_MACHINE, build the page, read its list rows and menu states, click its
 * items and check the keys it writes. xUnit makes a new instance for each test and disposes it
 * afterwards, so Dispose removes every key in Keys after every test. The profile and reset tests
 * also check files: an exported XML profile, card files rewritten on CardHost's card, and the
 * registry text handed to the importer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using libInterface;
using libMaintenance;
using libSmartCard;
using libSmartCard.UI;
using libSmartCard.Utility;
using Microsoft.Win32;
using Tests.PinHandling;
using Xunit;
using S = App.Text.StringStore;
using static Tests.MaintenanceHost;

namespace Tests
{
    /// <summary>
    /// The driver settings page (ucCSPConfig) as NodeSelected builds it. It reads and writes keys
    /// under HKEY_LOCAL_MACHINE (Mono's file-backed registry; the tests run as root, so the page
    /// counts as elevated); the keys the tests make or the page writes are removed afterwards.
    /// Its key paths are hidden strings: it writes under key + GetString188 and reads from key.
    /// </summary>
    public class DriverConfigTests : IDisposable
    {
        /// <summary>
        /// Every key a test seeds or the page writes: both driver keys, each with the GetString188
        /// and GetString250 suffixes, and three further keys.
        /// </summary>
        private static readonly string[] Keys = { S.GetString218(), S.GetString220(), S.GetString218() + S.GetString188(), S.GetString220() + S.GetString188(),
            S.GetString218() + S.GetString250(), S.GetString220() + S.GetString250(), S.GetString222(), S.GetString261(), S.GetString223() };
        /// <summary>
        /// German texts; rows are looked up by their translated labels and the yes/no values read
        /// "Ja" and "Nein".
        /// </summary>
        private readonly mL texts = new mlMaintenance(Languages.german);

        public void Dispose()
        {
            // false makes a key that was never created no error.
            foreach (string key in Keys) Registry.LocalMachine.DeleteSubKeyTree(key, false);
        }

        private static ucCSPConfig Page(SmartCard card)
        {
            // The same VersionInformation goes to the plug-in and to the page.
            VersionInformation v = Version(card);
            return new ucCSPConfig(Plugin(card, v), card, v);
        }

        /// <summary>
        /// The rows the page shows: name and value.
        /// </summary>
        private static Dictionary<string, string> Rows(ucCSPConfig page)
        {
            ListView list = Get<ListView>(Get<ucParamsView>(page, "paramsView"), "list");
            // Keyed by the first column, the value from the second; ToDictionary throws if two
            // rows share a name.
            return list.Items.Cast<ListViewItem>().ToDictionary(i => i.Text, i => i.SubItems[1].Text);
        }

        private static string Value(string key, string name)
        {
            // Gives null when the key does not exist; the cast expects a string value.
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(key)) return k == null ? null : (string)k.GetValue(name);
        }

        private static bool Enabled(ucCSPConfig page, string item)
        {
            return Get<ToolStripItem>(page, item).Enabled;
        }

        /// <summary>
        /// Writes the driver key the page reads from: the passed value under GetString228, "1" and
        /// "2" under two further names, and "true" in a sub key; tests call it before building the
        /// page or before Refresh.
        /// </summary>
        private static void SeedDriverKey(string escSigning)
        {
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(S.GetString218()))
            {
                k.SetValue(S.GetString228(), escSigning);
                k.SetValue(S.GetString104(), "1");
                k.SetValue(S.GetString232(), "2");
                using (RegistryKey sub = k.CreateSubKey(S.GetString239())) sub.SetValue(S.GetString238(), "true");
            }
        }

        [Fact]
        public void PageShowsTheDriverKeyAndFilesAndSetsItsMenusFromThem()
        {
            SeedDriverKey("2");
            ucCSPConfig page = Page(Connect(CardHost.MainReader));
            Dictionary<string, string> rows = Rows(page);
            // This row reads "Ja" once the key is seeded; the refresh test shows it reading "Nein"
            // without seeding.
            Assert.Equal("Ja", rows[texts.get(S.GetString87())]);
            Assert.Equal("Nein", rows[texts.get(S.GetString90())]);
            Assert.Equal("2", rows[S.GetString228()]);
            Assert.Equal(S.GetString229(), rows[texts.get(S.GetString104())]);
            Assert.Equal(S.GetString234(), rows[texts.get(S.GetString106())]);
            // the flag's text is compared, upper-cased, with the hidden GetString203: never equal here
            Assert.Equal("Nein", rows[texts.get(S.GetString108())]);
            // the driver files (hidden paths) are not on this machine
            Assert.Equal("Nein", rows[texts.get(S.GetString120())]);
            string[] esc = Enumerable.Range(0, 6).Select(i => "escSigning" + i + "ToolStripMenuItem").ToArray();
            // With "2" stored, the item at index 2 is the only one disabled; seeding "4" in the
            // refresh test disables escSigning4 instead, so the item for the stored value is the
            // one turned off.
            Assert.Equal(new[] { true, true, false, true, true, true }, esc.Select(i => Enabled(page, i)));
            Assert.True(Enabled(page, "disableMSCardBindingEngineToolStripMenuItem2"));
            Assert.False(Enabled(page, "showMSCardBindingEngineToolStripMenuItem1"));
            // The preferred and hash items come up checked as their defaults.
            Assert.True(Get<ToolStripMenuItem>(page, "preferredMicrosoftToolStripMenuItem").Checked);
            Assert.True(Get<ToolStripMenuItem>(page, "signatureHashSHA256ToolStripMenuItem").Checked);
            Assert.True(Get<ToolStripItem>(page, "toolStripButtonReset").Available);
        }

        [Fact]
        public void RefreshReadsTheRegistryAgain()
        {
            // The page is built before anything is seeded, so the first row reading must show the
            // empty state.
            ucCSPConfig page = Page(Connect(CardHost.MainReader));
            Assert.Equal("Nein", Rows(page)[texts.get(S.GetString87())]);
            SeedDriverKey("4");
            // Refresh rebuilds the rows from the registry: the seeded "4" appears and its menu
            // item turns off.
            Click(page, "toolStripButtonRefresh");
            Assert.Equal("4", Rows(page)[S.GetString228()]);
            Assert.False(Enabled(page, "escSigning4ToolStripMenuItem"));
        }

        [Fact]
        public void SettingsMenusWriteTheirValuesToBothDriverKeys()
        {
            ucCSPConfig page = Page(Connect(CardHost.MainReader));
            // Dialogs collects the messages shown while it lives; the four clicks are expected to
            // show two of them, in order.
            using (Dialogs dialogs = new Dialogs())
            {
                Click(page, "escSigning3ToolStripMenuItem");
                Click(page, "disableMSCardBindingEngineToolStripMenuItem2");
                Click(page, "preferredVelleTroDesktopToolStripMenuItem");
                Click(page, "signatureHashSHA1ToolStripMenuItem");
                Assert.Equal(new[] { S.GetString251(), S.GetString253() }, dialogs.Messages);
            }
            foreach (string key in new[] { S.GetString218(), S.GetString220() })
            {
                // Both driver keys get the same values under the GetString188 suffix: "3", "2" and
                // "1", stored as strings.
                Assert.Equal("3", Value(key + S.GetString188(), S.GetString228()));
                Assert.Equal("2", Value(key + S.GetString188(), S.GetString104()));
                Assert.Equal("1", Value(key + S.GetString188(), S.GetString232()));
                // not an ECC card: the binding flag goes to the sub-path
                Assert.Equal("True", Value(key + S.GetString250(), S.GetString238()));
            }
        }

        [Fact]
        public void ToolsItemEndsInWindowsServiceControl()
        {
            ucCSPConfig page = Page(Connect(CardHost.MainReader));
            // Record.Exception catches the throw; the stack trace shows
            // ServiceController.GetServices as its source.
            Exception e = Record.Exception(() => Click(page, "preferredSignatureHashToolStripMenuItem"));
            Assert.IsType<NotImplementedException>(e);
            Assert.Contains("ServiceController.GetServices", e.StackTrace);
        }

        [Fact]
        public void ProfileExportWritesTheDriverFilesAndKeysAsXml()
        {
            // A key with a value and a sub key, to check that the export turns values into
            // attributes and sub keys into child elements.
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(S.GetString222()))
            {
                k.SetValue("Setting", "on");
                k.CreateSubKey(S.GetString224()).Close();
            }
            ucCSPConfig page = Page(Connect(CardHost.MainReader));
            // a folder of its own: Mono's save dialog hangs on a folder that holds images
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "profile-" + Guid.NewGuid().ToString("N"))).FullName;
            string file = Path.Combine(dir, "profile.cspcfg");
            // The save dialog gets a path in the test's own folder; Answering presses its accept
            // button.
            Get<SaveFileDialog>(page, "saveFileDialog1").FileName = file;
            try
            {
                Answering(() => Click(page, "toolStripButtonProfile"), f => ((Button)f.AcceptButton).PerformClick());
                XElement root = XElement.Load(file);
                Assert.Equal("CSPConfigFile", root.Name);
                XElement files = root.Element(S.GetString263());
                // The three driver files appear in this order, each marked "False" because none is
                // on this machine.
                Assert.Equal(new[] { S.GetString214(), S.GetString260(), S.GetString216() }, files.Elements().Select(e => e.Name.LocalName));
                Assert.All(files.Elements(), e => Assert.Equal("False", (string)e.Attribute(S.GetString264())));
                // (Mono's registry gives key names in lower case)
                Assert.Equal(XmlName(S.GetString261()), root.Element(S.GetString268()).Elements().Single().Name.LocalName, true);
                XElement driver = root.Element(S.GetString269()).Elements().Single();
                Assert.Equal(XmlName(S.GetString222()), driver.Name.LocalName, true);
                Assert.Equal("on", (string)driver.Attribute("Setting"));
                Assert.Equal(XmlName(S.GetString222() + "\\" + S.GetString224()), driver.Elements().Single().Name.LocalName, true);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        private static string XmlName(string key)
        {
            // Registry paths hold backslashes, which EncodeName escapes, so element names are
            // compared in their encoded form.
            return System.Xml.XmlConvert.EncodeName("HKEY_LOCAL_MACHINE\\" + key);
        }

        [Fact]
        public void ResetRewritesTheCardFilesAndDeletesTheLinkFilesThenEndsInTheRegImporter()
        {
            // Works on the card CardHost inserts in CardHost.Reader; the card files below are
            // rewritten on it.
            using (new CardHost())
            {
                SmartCard card = Connect(CardHost.Reader);
                ucCSPConfig page = Page(card);
                string[] listed = null;
                // Dialogs is given one answer, 123456, for the reset run.
                using (Dialogs dialogs = new Dialogs(new[] { "123456" }))
                {
                    Answering(() => Click(page, "toolStripButtonReset"), f =>
                    {
                        // Windows other than frmReset are left alone; on frmReset the listed files
                        // are recorded, the registry part is unticked and the dialog is accepted.
                        if (!(f is frmReset)) return;
                        listed = ((CheckedListBox)f.Controls.Find("clbCSP", true)[0]).Items.Cast<string>().ToArray();
                        ((CheckBox)f.Controls.Find("chbxRegistry", true)[0]).Checked = false;
                        ((Button)f.AcceptButton).PerformClick();
                    });
                    // Exactly one message, the German text for GetString84.
                    Assert.Equal(new[] { new mlMaintenance(Languages.german).getOrNot(S.GetString84()) }, dialogs.Messages);
                }
                // The reset offered the two files B001 and B002 for deletion.
                Assert.Equal(new[] { "B001", "B002" }, listed);
                Assert.True(card.SelectApplicationbyAppID(CSP.AIDCSP).Success);
                // Each file reads as a five-byte header followed by zero bytes, two hex digits per
                // byte: 1118 zero bytes give 2236 zeros after the header.
                Assert.Equal("045E043D00" + new string('0', 2 * 1118), Hex(card, CSP.CMAPFILE));
                Assert.Equal("0006043D00" + new string('0', 2 * 42), Hex(card, CSP.CARDCF));
                Assert.Equal("0008043500" + "6D73637000000000", Hex(card, CSP.CARDAPPS));
                // Every container entry left on the card has the Id 0xFF.
                Assert.All(ContainerInfo.readContainerInfo(card), k => Assert.Equal(0xFF, k.Id));
                // After the reset nothing is deletable and B001 can no longer be selected.
                Assert.Empty(CSP.ListDeleteableCSPFiles(card));
                Assert.False(card.SelectFilebyID("B001").Success);

                // the registry part only: the .reg texts go to a file that the Windows registry
                // importer (hidden program name GetString258) is started on
                string regFile = Application.UserAppDataPath + VersionInformation.Separator + S.GetString257();
                // The second run unticks every card part and keeps the registry part: the .reg
                // text is written first, then starting the importer throws the Win32Exception.
                Exception e = Record.Exception(() => Answering(() => Click(page, "toolStripButtonReset"), f =>
                {
                    foreach (string box in new[] { "cbxCMAP", "cbxTSE", "cbxCache", "chbxAppMap" }) ((CheckBox)f.Controls.Find(box, true)[0]).Checked = false;
                    ((Button)f.AcceptButton).PerformClick();
                }));
                Assert.IsType<Win32Exception>(e);
                // The file holds the two registry resources joined, the Reg text first.
                Assert.Equal(libMaintenance.Properties.Resources.Reg + libMaintenance.Properties.Resources.RegWOW6432, File.ReadAllText(regFile));
                File.Delete(regFile);
            }
        }

        private static string Hex(SmartCard card, string fid)
        {
            // Selecting must succeed before the read, so a missing file fails here instead of
            // returning stale data.
            Assert.True(card.SelectFilebyID(fid).Success);
            return libPCSC.HelperClass.HexValuesToHexString(card.readBinaryFile().Response);
        }

        [Fact]
        public void PageFollowsLanguageAndExtendedView()
        {
            ucCSPConfig page = Page(Connect(CardHost.MainReader));
            string[] extended = { "toolStripDropDownButtonDisable", "toolStripDropDownButtonPrefVelleTro", "toolStripDropDownButtonProvider", "toolStripSplitButtonSignatureHash" };
            // The four extended-view items are available by default and updateExtended(false)
            // hides all four.
            Assert.All(extended, b => Assert.True(Get<ToolStripItem>(page, b).Available));
            page.updateExtended(false);
            Assert.All(extended, b => Assert.False(Get<ToolStripItem>(page, b).Available));
            // The reset button's text follows the language, from GetString52 in German to
            // GetString53 in English.
            Assert.Equal(S.GetString52(), Get<ToolStripItem>(page, "toolStripButtonReset").Text);
            page.updateLanguage(Languages.english);
            Assert.Equal(S.GetString53(), Get<ToolStripItem>(page, "toolStripButtonReset").Text);

            // the public version has no provider menu, in the extended view too
            SmartCard card = Connect(CardHost.MainReader);
            VersionInformation v = Version(card);
            // With the public version type the provider menu stays hidden even after
            // updateExtended(true), while the disable menu does show.
            v.Versiontype = VersionType.Public;
            ucCSPConfig publicPage = new ucCSPConfig(Plugin(card, v), card, v);
            Assert.False(Get<ToolStripItem>(publicPage, "toolStripDropDownButtonProvider").Available);
            publicPage.updateExtended(true);
            Assert.False(Get<ToolStripItem>(publicPage, "toolStripDropDownButtonProvider").Available);
            Assert.True(Get<ToolStripItem>(publicPage, "toolStripDropDownButtonDisable").Available);
        }
    }
}
