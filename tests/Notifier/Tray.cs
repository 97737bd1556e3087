using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SmartNotifier;
using Xunit;

namespace Tests.Notifier
{
    /// <summary>
    /// The notifier's form in this process, joined as TrayHost.Program does (form, message filter,
    /// message loop on its own thread); Dispose clicks Exit if it still runs.
    /// </summary>
    sealed class Tray : IDisposable
    {
        public readonly frmMain Form;
        private readonly Thread ui;
        private MessageFilter filter;

        public Tray()
        {
            ManualResetEvent shown = new ManualResetEvent(false);
            frmMain form = null;
            ui = new Thread(() =>
            {
                form = new frmMain();
                form.Shown += delegate { shown.Set(); };
                Application.AddMessageFilter(filter = new MessageFilter(form));
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(shown.WaitOne(15000), "the notifier did not start");
            Form = form;
        }

        public bool Running { get { return ui.IsAlive; } }

        public T Field<T>(string name)
        {
            return (T)typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public T OnUi<T>(Func<T> f)
        {
            return (T)Form.Invoke(f);
        }

        public void Click(string menu)
        {
            OnUi(() => { Field<ToolStripMenuItem>(menu).PerformClick(); return 0; });
        }

        /// <summary>
        /// The balloon's title and text, joined by " | ".
        /// </summary>
        public string Balloon
        {
            get { return OnUi(() => Field<NotifyIcon>("notifyIcon").BalloonTipTitle + " | " + Field<NotifyIcon>("notifyIcon").BalloonTipText); }
        }

        /// <summary>
        /// Waits until the balloon shows the given title and text.
        /// </summary>
        public void WaitForBalloon(string expected)
        {
            for (int i = 0; i < 100 && Balloon != expected; i++) Thread.Sleep(100);
            Assert.Equal(expected, Balloon);
        }

        public void Dispose()
        {
            if (ui.IsAlive) Click("menuExit");
            Assert.True(ui.Join(10000), "the notifier did not end");
            Application.RemoveMessageFilter(filter);
        }
    }
}
