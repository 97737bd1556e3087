using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using App.Strings;
using libInterface;
using TCOS_CardManager;
using Xunit;

namespace Tests.CardManager
{
    /// <summary>
    /// Runs the card manager for a test, as Startup.AppLauncher runs it:
    /// Application.Run(new frmCardManager()).
    /// </summary>
    internal static class ManagerHost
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
        public static void Run(Action<frmCardManager> check)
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

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static TreeNode Root(frmCardManager form)
        {
            return Field<TreeView>(form, "treeView1").Nodes["readerNode"];
        }

        /// <summary>
        /// Puts a document the build ships in bin/GetString80/ where the running program looks for
        /// its documents (beside the test runner); gives the shipped text.
        /// </summary>
        public static string ShipDocument(frmCardManager form, string name)
        {
            string doc = Field<VersionInformation>(form, "_versionInformation").PathToDocumentation + name;
            Directory.CreateDirectory(Path.GetDirectoryName(doc));
            File.Copy(Path.Combine(CardHost.BinDir, StringTable.GetString80(), name), doc, true);
            return File.ReadAllText(doc);
        }

        public static void DeleteDocuments(frmCardManager form)
        {
            Directory.Delete(Field<VersionInformation>(form, "_versionInformation").PathToDocumentation, true);
        }
    }
}
