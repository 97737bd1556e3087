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
        /// <summary>
        /// The one thread the program's windows run on, test after test (Mono's toolkit is not
        /// safe with a new UI thread for each).
        /// </summary>
        private static readonly BlockingCollection<Action> ui = StartUIThread();

        private static BlockingCollection<Action> StartUIThread()
        {
            BlockingCollection<Action> work = new BlockingCollection<Action>();
            Thread thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return work;
        }

        /// <summary>
        /// Starts the program as its exe starts (Startup.AppLauncher.Main, on the UI thread); once
        /// the main window is shown (Load done), runs the check on that thread, then quits through
        /// the File menu's Quit item.
        /// </summary>
        private static void Run(Action<frmCardManager> check)
        {
            ManualResetEvent ended = new ManualResetEvent(false);
            ui.Add(() =>
            {
                try
                {
                    AppDomain.CurrentDomain.ExecuteAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TCOS_CardManager.exe"));
                }
                finally
                {
                    ended.Set();
                }
            });
            frmCardManager form = null;
            // Mono's own flag for the Shown event, which comes after Load
            FieldInfo shown = typeof(Form).GetField("shown_raised", BindingFlags.NonPublic | BindingFlags.Instance);
            for (int i = 0; i < 600 && (form == null || !(bool)shown.GetValue(form)); i++)
            {
                Thread.Sleep(100);
                try
                {
                    form = form ?? Application.OpenForms.OfType<frmCardManager>().FirstOrDefault();
                }
                catch (InvalidOperationException)
                {
                    // the UI thread changed the list meanwhile
                }
            }
            Assert.NotNull(form);
            Exception failed = null;
            form.Invoke(new MethodInvoker(() =>
            {
                try
                {
                    check(form);
                }
                catch (Exception ex)
                {
                    failed = ex;
                }
                Field<ToolStripMenuItem>(form, "quitMenuItem").PerformClick();
            }));
            Assert.True(ended.WaitOne(30000), "the card manager did not quit");
            if (failed != null) throw new Exception(failed.Message, failed);
        }

        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static TreeNode Root(frmCardManager form)
        {
            return Field<TreeView>(form, "treeView1").Nodes["readerNode"];
        }

        [Fact]
        public void MainWindowOpensWithMenusStatusBarTreeAndSettings()
        {
            Run(form =>
            {
                Assert.IsType<ReaderSelectMenu>(form.MainMenuStrip.Items[1]);
                Assert.True(form.statusStrip1.Items.Count > 0);
                Assert.NotNull(Root(form));
                Assert.NotNull(Field<plugInHandler>(form, "_plugInHandler"));
                Assert.True(AppParams.hasParam(StringTable.GetString69(), StringTable.GetString73()));
                Assert.Contains(AppParams.getParam(StringTable.GetString69(), StringTable.GetString75()), new[] { StringTable.GetString76(), StringTable.GetString77() });
            });
        }

        [Fact]
        public void LoadConnectsTheFirstCardAndTheWaitFormClosesByItself()
        {
            Run(form =>
            {
                Assert.Equal(CardHost.MainReader, Root(form).Text);
                Assert.True(Field<SmartCard>(form, "_smartCard").Connected);
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is progressForm && f.Visible);
            });
        }

        [Fact]
        public void ReaderNodeShowsTheCardPage()
        {
            Run(form =>
            {
                TreeView tree = Field<TreeView>(form, "treeView1");
                tree.SelectedNode = null;
                tree.SelectedNode = Root(form);
                ucParamsView page = Field<Panel>(form, "panelWindow").Controls.OfType<ucParamsView>().Single();
                ListView rows = page.Controls.OfType<ListView>().Single();
                string[] values = rows.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
                Assert.Equal(new[] { "12345678901234567890", "OfficeKey 3", "VC-Chip 66", "3B8680018064C703040122" }, values.Take(4));
                // free memory: the total less the files on the card
                Assert.InRange(int.Parse(values[4].Replace(StringTable.GetString116(), "")), 1, 65535);
                Assert.Equal(new[] { "65536" + StringTable.GetString116(), "3" + StringTable.GetString119() + "4" }, values.Skip(5));
            });
        }

        [Fact]
        public void ReaderWithoutACardLeavesAnEmptyReaderNode()
        {
            Run(form =>
            {
                form.GetType().GetMethod("_selectMenu_ReaderSelected", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { form, new ReaderChangeArgs(CardHost.Reader) });
                Assert.Equal(new mlCardManager(Languages.english).get(StringTable.GetString142()), Root(form).Text);
                Assert.Empty(Root(form).Nodes);
                Assert.Null(Field<SmartCard>(form, "_smartCard"));
                Assert.Empty(Field<Panel>(form, "panelWindow").Controls);
            });
        }

        [Fact]
        public void QuitClosesTheCardAndTheProgram()
        {
            SmartCard card = null;
            frmCardManager window = null;
            Run(form =>
            {
                window = form;
                card = Field<SmartCard>(form, "_smartCard");
            });
            Assert.False(card.Connected);
            Assert.True(window.IsDisposed);
        }
    }
}
