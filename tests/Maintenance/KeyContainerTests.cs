/*
 * Drives the maintenance plug-in's certificate page against cards served by CardHost, checking
 * what the grid shows, which toolbar buttons each row enables and what the card holds after a
 * button runs. Tests that change card files connect to CardHost.Reader inside a using block on a
 * new CardHost; the others only read through CardHost.MainReader. Open, Select and ClickOnRow
 * repeat the user's steps: selecting the certificate node makes the plug-in hand over its page
 * through UserControlChanged, one row is selected and a button is clicked. ReadKeyList feeds
 * edited copies of the shipped app.xml to the private readKeyList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using libInterface;
using libMaintenance;
using libSmartCard;
using libSmartCard.UI;
using libSmartCard.Utility;
using Tests.PinHandling;
using Xunit;
using S = App.Text.StringStore;
using static Tests.MaintenanceHost;

namespace Tests
{
    /// <summary>
    /// The maintenance plug-in and its key-container page on the stand-in card, whose CSP
    /// application holds three key pairs: a signature key in container 0 (the default), a
    /// key-exchange key in container 1 and an imported key (in files) without a container.
    /// </summary>
    public class KeyContainerTests
    {
        private static ucMapFileView Open(Maintenance m)
        {
            // Subscribes before NodeSelected because the page is only handed over through
            // UserControlChanged during that call; the assertion fails first if the node is
            // refused, and any other control type makes the cast throw.
            UserControl shown = null;
            m.UserControlChanged += (s, e) => shown = e.NewControl;
            Assert.True(m.NodeSelected(m.TopNode.Nodes[S.GetString72()]));
            return (ucMapFileView)shown;
        }

        private static DataGridViewRow Select(ucMapFileView view, int row)
        {
            DataGridView grid = Get<DataGridView>(view, "dataGridView");
            // Clearing first leaves exactly one selected row, which the button states checked in
            // these tests depend on.
            grid.ClearSelection();
            grid.Rows[row].Selected = true;
            return grid.Rows[row];
        }

        [Fact]
        public void LoadsLikeTheCardManagersPlugInLoaderAndDeclinesToInitializeUnderMono()
        {
            Assembly assembly = Assembly.LoadFrom(Path.Combine(CardHost.BinDir, "libMaintenance.dll"));
            // Matches the plug-in type by the interface's full name; Single throws unless exactly
            // one type in the assembly qualifies.
            Type type = assembly.GetTypes().Single(t => t.GetInterface(typeof(ISmartPlugIn).FullName) != null);
            ISmartPlugIn plugIn = (ISmartPlugIn)assembly.CreateInstance(type.FullName);
            Assert.Equal(S.GetString26(), plugIn.Name);
            Assert.Equal(110, plugIn.Ranking);
            List<ControlCode> events = new List<ControlCode>();
            plugIn.GlobalCardControl += (s, e) => events.Add(e.Event);
            // With null arguments Initialize returns false, yet the wait cursor is still started
            // and then stopped, and no tree is built.
            Assert.False(plugIn.Initialize(null, null));
            Assert.Equal(new[] { ControlCode.WaitCursorStartControlCode, ControlCode.WaitCursorStopControlCode }, events.ToArray());
            Assert.Null(plugIn.TopNode);
        }

        [Fact]
        public void CertificateNodeListsTheContainersWithTheirCertificateAndKeyState()
        {
            SmartCard card = Connect(CardHost.MainReader);
            Maintenance m = Plugin(card, Version(card));
            // Under Mono only the certificate node is offered.
            Assert.Equal(new[] { S.GetString72() }, m.TopNode.Nodes.Cast<TreeNode>().Select(n => n.Name));
            Assert.Equal(S.GetString26(), m.TopNode.Text);
            ucMapFileView view = Open(m);
            DataGridView grid = Get<DataGridView>(view, "dataGridView");
            Assert.Equal(3, grid.Rows.Count);
            string[] ids = grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[S.GetString325()].Value).ToArray();
            Assert.Equal(new[] { "0", "1", S.GetString311() }, ids);
            foreach (DataGridViewRow row in grid.Rows)
            {
                Assert.True((bool)row.Cells[S.GetString314()].Value, "certificate");
                Assert.True((bool)row.Cells[S.GetString315()].Value, "keys");
                Assert.Equal(CSP.AIDCSP, row.Cells[S.GetString197()].Value);
            }
            // The page holds one certificate entry per row, each found on the card and valid.
            onCardCertificate[] certs = Get<onCardCertificate[]>(view, "Certs");
            Assert.Equal(new[] { "C001", "C002", "C003" }, certs.Select(c => c.Fileid));
            Assert.All(certs, c => Assert.True(c.Found && c.Valid));
        }

        [Fact]
        public void SelectionEnablesShowActivateAndSetDefaultByTheContainersState()
        {
            SmartCard card = Connect(CardHost.MainReader);
            ucMapFileView view = Open(Plugin(card, Version(card)));
            // The buttons' handlers: Display shows the certificate, Import activates the container.
            string[] buttons = { "toolStripButtonDisplay", "toolStripButtonImport", "toolStripButtonSetActive" };
            bool[][] enabled = new bool[3][];
            // Each row is selected in turn and the buttons are read right after, so each result
            // reflects only that row.
            for (int row = 0; row < 3; row++)
            {
                Select(view, row);
                enabled[row] = buttons.Select(b => Get<ToolStripItem>(view, b).Enabled).ToArray();
            }
            Assert.Equal(new[] { true, false, false }, enabled[0]); // the default container
            Assert.Equal(new[] { true, false, true }, enabled[1]);  // valid, not the default
            Assert.Equal(new[] { true, true, false }, enabled[2]);  // no container
        }

        [Fact]
        public void ShowCertificateReadsItFromTheCardAndEndsInTheWindowsCertificateDialog()
        {
            SmartCard card = Connect(CardHost.MainReader);
            ucMapFileView view = Open(Plugin(card, Version(card)));
            Select(view, 0);
            // Reading the certificate first shows the file itself loads, so the exception below
            // comes from showing it.
            X509Certificate2 cert = CertificateManager.LoadCert(card, CSP.AIDCSP, "C001");
            Assert.Equal("CN=Test Signature, O=Stand-in card", cert.Subject);
            Exception e = Record.Exception(() => Click(view, "toolStripButtonDisplay"));
            Assert.IsType<NotImplementedException>(e);
            Assert.Contains("X509Certificate2UI.DisplayCertificate", e.StackTrace);
            Assert.Contains("X509Certificate2UI", e.StackTrace);
        }

        [Fact]
        public void RefreshReselectsTheCertificateNodeAndReloadsTheGrid()
        {
            SmartCard card = Connect(CardHost.MainReader);
            Maintenance m = Plugin(card, Version(card));
            // The nodes must sit in a TreeView with the certificate node selected, because the
            // refresh reselects through that tree.
            TreeView tree = new TreeView();
            tree.Nodes.Add(m.TopNode);
            tree.SelectedNode = m.TopNode.Nodes[S.GetString72()];
            ucMapFileView view = Open(m);
            TreeNode before = tree.SelectedNode;
            Click(view, "toolStripButtonRefresh");
            // The nodes were built anew and the certificate node selected again (the host answers
            // that with NodeSelected, which builds a new page).
            Assert.NotSame(before, tree.SelectedNode);
            Assert.Same(m.TopNode.Nodes[S.GetString72()], tree.SelectedNode);
            // The page object returned by Open still lists three rows after the reload.
            Assert.Equal(3, Get<DataGridView>(view, "dataGridView").Rows.Count);
        }

        private static string Hex(byte[] data)
        {
            return libPCSC.HelperClass.HexValuesToHexString(data);
        }

        private static byte[] CspFile(SmartCard card, string fid)
        {
            // Selects the CSP application before every read, because the file ID is selected
            // inside it; a file that cannot be selected gives null rather than a failure.
            Assert.True(card.SelectApplicationbyAppID(CSP.AIDCSP).Success);
            return card.SelectFilebyID(fid).Success ? card.readBinaryFile().Response : null;
        }

        /// <summary>
        /// Opens the page, selects a row and clicks a button as the user does. The row's certificate-file cell shows
        /// FileIDCert formatted with the hidden format GetString313, that is the format's name, which
        /// matches no certificate; the cell gets the file ID that format stands for (as app.xml has it).
        /// </summary>
        private static ucMapFileView ClickOnRow(SmartCard card, int row, string certFile, string button)
        {
            ucMapFileView view = Open(Plugin(card, Version(card)));
            // The cell is overwritten before the click, so the button acts on the given file ID.
            Select(view, row).Cells[S.GetString317()].Value = certFile;
            // The Dialogs scope holds the single answer 123456 during the click and is disposed
            // right after it.
            using (new Dialogs(new[] { "123456" })) Click(view, button);
            return view;
        }

        [Fact]
        public void ActivateGivesTheImportedKeyAContainerALinkFileAndANewCacheState()
        {
            using (new CardHost())
            {
                SmartCard card = Connect(CardHost.Reader);
                ucMapFileView view = ClickOnRow(card, 2, "C003", "toolStripButtonImport");
                ContainerInfo key = ContainerInfo.readContainerInfo(card)[2];
                // Index 2 is the imported key: activation gives it container ID 2 and a
                // 38-character GUID string in braces, but it stays non-default.
                Assert.True(key.Valid && !key.Default);
                Assert.Equal(2, key.Id);
                Assert.Matches("^{[0-9A-F-]{36}}$", key.GuidAsString);
                // Compares the whole link file B003, and then the first 11 bytes (22 hex digits)
                // of CARDCF, with the expected hex.
                Assert.Equal("4F06D27600000110" + "5102C003", Hex(CspFile(card, "B003")));
                Assert.Equal("0006043D00" + "0000" + "0300" + "0300", Hex(CspFile(card, CSP.CARDCF)).Substring(0, 22));
                // the grid was read again from the card
                Assert.Equal("2", Get<DataGridView>(view, "dataGridView").Rows[2].Cells[S.GetString325()].Value);
            }
        }

        [Fact]
        public void SetDefaultMovesTheDefaultFlagInTheContainerMap()
        {
            using (new CardHost())
            {
                SmartCard card = Connect(CardHost.Reader);
                ClickOnRow(card, 1, "C002", "toolStripButtonSetActive");
                List<ContainerInfo> keys = ContainerInfo.readContainerInfo(card);
                // Only row 1 is now default and the Valid flags are unchanged, so setting the
                // default neither activates nor removes a container.
                Assert.Equal(new[] { false, true, false }, keys.Select(k => k.Default));
                Assert.Equal(new[] { true, true, false }, keys.Select(k => k.Valid));
                // Substring(14, 4) covers bytes 7 and 8 of CARDCF, the same bytes the activation
                // test also expects as 0300.
                Assert.Equal("0300", Hex(CspFile(card, CSP.CARDCF)).Substring(14, 4));
            }
        }

        [Fact]
        public void PageFollowsLanguageAndExtendedView()
        {
            SmartCard card = Connect(CardHost.MainReader);
            ucMapFileView view = Open(Plugin(card, Version(card)));
            DataGridView grid = Get<DataGridView>(view, "dataGridView");
            string[] extended = { S.GetString197(), S.GetString318(), S.GetString319(), S.GetString316(), S.GetString320() };
            // The five extended columns start visible, and updateExtended(false) hides all of
            // them.
            Assert.All(extended, c => Assert.True(grid.Columns[c].Visible));
            view.updateExtended(false);
            Assert.All(extended, c => Assert.False(grid.Columns[c].Visible));
            Assert.Equal(S.GetString40(), Get<ToolStripItem>(view, "toolStripButtonDisplay").Text);
            // Switching to English changes the Display button's text from S.GetString40 to
            // S.GetString41.
            view.updateLanguage(Languages.english);
            Assert.Equal(S.GetString41(), Get<ToolStripItem>(view, "toolStripButtonDisplay").Text);
        }

        [Fact]
        public void ContainerMapJoinsTheKeyMapWithTheCmapfileRecords()
        {
            List<ContainerInfo> keys = ContainerInfo.readContainerInfo(Connect(CardHost.MainReader));
            Assert.Equal(new[] { 0, 1, 2 }, keys.Select(k => k.TSECIndex));
            // The key without a container has ID 0xFF and an empty GUID string, while its
            // TSECIndex still counts on to 2.
            Assert.Equal(new byte[] { 0, 1, 0xFF }, keys.Select(k => k.Id));
            Assert.Equal(new[] { true, true, false }, keys.Select(k => k.Valid));
            Assert.Equal(new[] { true, false, false }, keys.Select(k => k.Default));
            Assert.Equal(new[] { "{1F4947E1-22D0-4570-9503-3D772FFFE2EB}", "{B72B3629-F5B1-4ADE-869B-C65EE4FC5EAE}", "" }, keys.Select(k => k.GuidAsString));
            Assert.Equal(new[] { true, false, false }, keys.Select(k => k.SignatureKey));
            Assert.Equal(new[] { false, false, true }, keys.Select(k => k.ExternalKey));
            Assert.Equal(new[] { "C001", "C002", "C003" }, keys.Select(k => k.FileIDCertAsString));
            Assert.Equal(new ushort[] { 0xB001, 0xB002, 0xB003 }, keys.Select(k => k.FileIDLink));
            // For the imported key, the private and public key file IDs are E003 and E103.
            Assert.Equal(new ushort[] { 0xE003, 0xE103 }, new[] { keys[2].FileIDPrivate, keys[2].FileIDPublic });
            Assert.All(keys, k => Assert.Equal(2048, k.KeySize));
            Assert.All(keys, k => Assert.Equal(CSP.AIDCSP, k.AIDAsString));
        }

        private static bool ReadKeyList(SmartCard card, string appXml, out List<onCardCertificate> keys)
        {
            // A new folder named by a GUID keeps runs from sharing an app.xml; the finally block
            // deletes it even when the reflection call throws.
            string dir = Path.Combine(Path.GetTempPath(), "maintenance-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(Path.Combine(dir, "app.xml"), appXml);
                VersionInformation v = Version(card);
                v.PathToConfig = dir + VersionInformation.Separator;
                Maintenance m = Plugin(card, v);
                // readKeyList is private, so it is invoked by reflection; its bool result and the
                // private keys list are returned together.
                bool ok = (bool)typeof(Maintenance).GetMethod("readKeyList", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m, null);
                keys = Get<List<onCardCertificate>>(m, "keys");
                return ok;
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void KeyListTakesTheFirstKeyOfEachAppOnTheCardAndNeedsNineKeyColumns()
        {
            SmartCard card = Connect(CardHost.MainReader);
            string shipped = File.ReadAllText(Path.Combine(CardHost.BinDir, "GetString79", "app.xml"));
            // The edits move app 2 to an AID that is not on the card, point file C003 at A001, and
            // insert an extra keyconfig with keyid 09 before every closing appconfig tag.
            string edited = shipped.Replace("<GetString198>2</GetString198><aid>D27600000110", "<GetString198>2</GetString198><aid>D27600000199")
                .Replace("<fileid>C003</fileid>", "<fileid>A001</fileid>")
                .Replace("</appconfig>", "<keyconfig><GetString198>1</GetString198><keyid>09</keyid><deletable>true</deletable><fileid>C002</fileid><fileid-public>0000</fileid-public>"
                    + "<fileid-private>0000</fileid-private><name>second</name><pin-to-use>01</pin-to-use><readable>true</readable></keyconfig></appconfig>");
            List<onCardCertificate> keys;
            Assert.True(ReadKeyList(card, edited, out keys));
            // app 2 is not on the card; app 1 takes its first key; A001 holds no certificate
            Assert.Equal(new[] { "01", "03" }, keys.Select(k => k.Keyid));
            // Key 01 is found; key 03, whose file ID was changed to A001, is not.
            Assert.Equal(new[] { true, false }, keys.Select(k => k.Found));
            // Removing readable from both the schema and the key data leaves eight key columns,
            // which readKeyList rejects with false and an empty list.
            string eightColumns = shipped.Replace("<xs:element name=\"readable\" type=\"xs:string\" />", "").Replace("<readable>true</readable>", "");
            Assert.False(ReadKeyList(card, eightColumns, out keys));
            Assert.Empty(keys);
        }
    }
}
