/*
 * Drives the card manager's Help and Tools menus and its debug window through ManagerHost.Run, so
 * each test starts the program, acts on its main window on the UI thread, then quits it. Private
 * members are reached by name through ManagerHost.Field, and menu items and buttons are pressed
 * with PerformClick. Opened wraps a click in MaintenanceHost.Answering; its callback gets the
 * windows the click opens, records their types and closes them so the click can return. The help
 * tests compare the page area before and after, and the debug test saves into a temporary folder
 * it deletes at the end.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using libSmartCard.UI;
using TCOS_CardManager;
using Xunit;

namespace Tests.CardManager
{
    /// <summary>
    /// The Help menu's items, the Tools menu and the debug window, from the program's start.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// Casting to ToolStripItem lets one helper serve menu items and tool strip buttons alike;
        /// a wrong field name makes GetField return null, which ends in a NullReferenceException.
        /// </summary>
        private static ToolStripItem Item(frmCardManager form, string name) { return ManagerHost.Field<ToolStripItem>(form, name); }

        /// <summary>
        /// The four Help items: one test expects every one of them hidden, the other expects every
        /// one available.
        /// </summary>
        private static readonly string[] helpItems = { "helpToolStripMenuItem", "aboutToolStripMenuItem", "supportToolStripMenuItem", "aGBToolStripMenuItem" };

        /// <summary>
        /// Clicks the item and closes each modal window it opens; gives their types.
        /// </summary>
        private static Type[] Opened(frmCardManager form, string item)
        {
            // Stays null until a window appears, so a click that opens nothing gives an empty
            // array instead of null.
            Type[] opened = null;
            // Each window appends its type in the order it appears, so a click that opens two
            // windows gives two entries; each window is closed so the modal click returns.
            MaintenanceHost.Answering(() => Item(form, item).PerformClick(), f => { opened = (opened ?? new Type[0]).Concat(new[] { f.GetType() }).ToArray(); f.Close(); });
            return opened ?? new Type[0];
        }

        [Fact]
        public void HelpMenuWithoutACustomUIHidesItsItemsAndOpensNothing()
        {
            ManagerHost.Run(form =>
            {
                // The page showing at start is kept so the end of the test can prove that no Help
                // click replaced it.
                Control page = ManagerHost.Field<Panel>(form, "panelWindow").Controls[0];
                foreach (string item in helpItems)
                {
                    // A hidden item is still clicked next: PerformClick is expected to open no
                    // window while the item is unavailable.
                    Assert.False(Item(form, item).Available, item);
                    Assert.Empty(Opened(form, item));
                }
                Assert.Same(page, ManagerHost.Field<Panel>(form, "panelWindow").Controls[0]);
            });
        }

        [Fact]
        public void HelpMenuWithTheCustomUIOpensItsInfoSupportTermsAndHelpDocument()
        {
            ManagerHost.Run(form =>
            {
                // The help document is copied into the program's documentation folder before the
                // switch, so the help item finds its file; finally removes the whole folder again.
                string doc = ManagerHost.ShipDocument(form, CustomUITests.Load().HelpDocument);
                try
                {
                    LanguageAndOptionsTests.WithCustomUI(form);
                    // Only after WithCustomUI has run are all four Help items expected to be
                    // available.
                    Assert.True(helpItems.All(i => Item(form, i).Available));
                    // Windows are compared by type name, so one click must open exactly one
                    // frmInfo and nothing else.
                    Assert.Equal(new[] { "frmInfo" }, Opened(form, "aboutToolStripMenuItem").Select(t => t.Name));
                    Assert.Equal(new[] { "frmSupport" }, Opened(form, "supportToolStripMenuItem").Select(t => t.Name));
                    Assert.Equal(new[] { "frmAGB" }, Opened(form, "aGBToolStripMenuItem").Select(t => t.Name));
                    // the help document's page, in the page area
                    Assert.Empty(Opened(form, "helpToolStripMenuItem"));
                    // Single fails if the help click left no ucDocView or more than one in the
                    // page area.
                    ucDocView view = ManagerHost.Field<Panel>(form, "panelWindow").Controls.OfType<ucDocView>().Single();
                    Assert.Equal(doc, view.Controls.OfType<RichTextBox>().Single().Text);
                }
                finally
                {
                    ManagerHost.DeleteDocuments(form);
                }
            });
        }

        [Fact]
        public void ToolsMenuOnLinuxOpensTheMultipleCardWindow()
        {
            ManagerHost.Run(form =>
            {
                // Availability in the order listed: only the multiple-card item is shown; the
                // other two are hidden.
                Assert.Equal(new[] { false, true, false }, new[] { "loadConfigurationMenuItem", "multipleCardOperationMenuItem", "showConsoleMenuItem" }.Select(i => Item(form, i).Available));
                Assert.Equal(new[] { typeof(frmSDViewer) }, Opened(form, "multipleCardOperationMenuItem"));
                // The console item is hidden, yet clicking it still opens frmMacIfdInstaller.
                Assert.Equal(new[] { typeof(frmMacIfdInstaller) }, Opened(form, "showConsoleMenuItem"));
                // the Windows item starts an external program that is not here
                Assert.Empty(Opened(form, "loadConfigurationMenuItem"));
            });
        }

        [Fact]
        public void DebugWindowPausesClearsAndSavesToAFile()
        {
            // a folder of its own: Mono's file dialog locks up making thumbnails of images in a busy one
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "debug-" + Guid.NewGuid().ToString("N"))).FullName;
            // The file sits in the test's own folder, which is deleted after Run returns, once the
            // program has quit.
            string file = Path.Combine(folder, "debug.txt");
            ManagerHost.Run(form =>
            {
                Panel panel = ManagerHost.Field<Panel>(form, "lockControlPanel");
                RichTextBox text = ManagerHost.Field<RichTextBox>(form, "debugTextBox");
                Item(form, "showDebugWindowToolStripMenuItem").PerformClick();
                Assert.True(panel.Visible);
                // The first click on pause turns the button red and the second turns it back to
                // SystemColors.Control, so pausing is a toggle.
                Item(form, "pauseToolStripButton").PerformClick();
                Assert.Equal(Color.Red, Item(form, "pauseToolStripButton").BackColor);
                Item(form, "pauseToolStripButton").PerformClick();
                Assert.Equal(SystemColors.Control, Item(form, "pauseToolStripButton").BackColor);
                text.Text = "card inserted\nPIN verified";
                // Presetting the dialog's FileName means that accepting the dialog saves to this
                // known path.
                ManagerHost.Field<SaveFileDialog>(form, "saveFileDialog1").FileName = file;
                // Answering presses the accept button of the save dialog the click opens.
                MaintenanceHost.Answering(() => Item(form, "saveToFileToolStripButton").PerformClick(), f => ((Button)f.AcceptButton).PerformClick());
                // The saved file must hold exactly the box's text, with its line break.
                Assert.Equal(text.Text, File.ReadAllText(file));
                // Clear empties the box to the empty string.
                Item(form, "clearToolStripButton").PerformClick();
                Assert.Equal("", text.Text);
            });
            Directory.Delete(folder, true);
        }
    }
}
