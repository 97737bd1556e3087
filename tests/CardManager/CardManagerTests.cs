using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using App.Strings;
using libSmartCard;
using libSmartCard.UI;
using TCOS_CardManager;
using Xunit;

namespace Tests.CardManager
{
    /// <summary>
    /// The card manager's jobs, each from the start of its main window, as Startup.AppLauncher
    /// runs it: Application.Run(new frmCardManager()).
    /// </summary>
    public class CardManagerTests
    {
        private static void Run(Action<frmCardManager> check) { ManagerHost.Run(check); }
        private static T Field<T>(object o, string name) { return ManagerHost.Field<T>(o, name); }
        private static TreeNode Root(frmCardManager form) { return ManagerHost.Root(form); }

        [Fact]
        public void MainWindowOpensWithMenusStatusBarTreeAndSettings()
        {
            Run(form =>
            {
                // Index 1 of the main menu must be the reader-selection menu.
                Assert.IsType<ReaderSelectMenu>(form.MainMenuStrip.Items[1]);
                Assert.True(form.statusStrip1.Items.Count > 0);
                Assert.NotNull(Root(form));
                Assert.NotNull(Field<plugInHandler>(form, "_plugInHandler"));
                // Start-up must have written the settings: key GetString73 exists under section
                // GetString69, and the language key holds one of the two values the language tests
                // store for German and English.
                Assert.True(AppParams.hasParam(StringTable.GetString69(), StringTable.GetString73()));
                Assert.Contains(AppParams.getParam(StringTable.GetString69(), StringTable.GetString75()), new[] { StringTable.GetString76(), StringTable.GetString77() });
            });
        }

        [Fact]
        public void LoadConnectsTheFirstCardAndTheWaitFormClosesByItself()
        {
            Run(form =>
            {
                // The root node is named after the reader the window connected to, which is the
                // main virtual reader.
                Assert.Equal(CardHost.MainReader, Root(form).Text);
                Assert.True(Field<SmartCard>(form, "_smartCard").Connected);
                // The wait form shown while loading must be gone without the test closing it.
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is progressForm && f.Visible);
            });
        }

        [Fact]
        public void ReaderNodeShowsTheCardPage()
        {
            Run(form =>
            {
                TreeView tree = Field<TreeView>(form, "treeView1");
                // Clearing the selection first makes selecting the root a change of selection even
                // if the root was already selected.
                tree.SelectedNode = null;
                tree.SelectedNode = Root(form);
                ucParamsView page = Field<Panel>(form, "panelWindow").Controls.OfType<ucParamsView>().Single();
                ListView rows = page.Controls.OfType<ListView>().Single();
                // The second column of each row, in the page's row order.
                string[] values = rows.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
                // The first four rows' values; the fourth is the ATR that CardRulesTests reads as
                // major version 3, minor version 4.
                Assert.Equal(new[] { "12345678901234567890", "OfficeKey 3", "VC-Chip 66", "3B8680018064C703040122" }, values.Take(4));
                // free memory: the total less the files on the card
                Assert.InRange(int.Parse(values[4].Replace(StringTable.GetString116(), "")), 1, 65535);
                // The last two rows: total memory 65536 followed by the unit text GetString116,
                // and the version as 3 and 4 joined by GetString119, matching that ATR.
                Assert.Equal(new[] { "65536" + StringTable.GetString116(), "3" + StringTable.GetString119() + "4" }, values.Skip(5));
            });
        }

        [Fact]
        public void ReaderWithoutACardLeavesAnEmptyReaderNode()
        {
            Run(form =>
            {
                // Calls the private reader-selection handler by reflection with the second virtual
                // reader, which holds a card only while a CardHost runs; none is started here.
                form.GetType().GetMethod("_selectMenu_ReaderSelected", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { form, new ReaderChangeArgs(CardHost.Reader) });
                // With no card, the root takes the English text for GetString142, and the window
                // drops its connection and its card page.
                Assert.Equal(new mlCardManager(Languages.english).get(StringTable.GetString142()), Root(form).Text);
                Assert.Empty(Root(form).Nodes);
                Assert.Null(Field<SmartCard>(form, "_smartCard"));
                Assert.Empty(Field<Panel>(form, "panelWindow").Controls);
            });
        }

        [Fact]
        public void QuitClosesTheCardAndTheProgram()
        {
            // Captured inside the check and tested only after Run returns, once the window has
            // been quit.
            SmartCard card = null;
            frmCardManager window = null;
            Run(form =>
            {
                window = form;
                card = Field<SmartCard>(form, "_smartCard");
            });
            // Quitting must have disconnected the card and disposed the window.
            Assert.False(card.Connected);
            Assert.True(window.IsDisposed);
        }
    }
}
