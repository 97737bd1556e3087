/*
 * These tests run the notifier in three ways. They call its Main on STA threads, host its form in
 * this process through Tray, and launch it as a separate mono process that they talk to over
 * redirected stdin and stdout with length-prefixed UTF-8 frames (Send and Receive). CardHost
 * supplies the reader and the card whose arrival and removal the balloon tests watch. Most waits
 * poll the form or balloon every 100 ms for a bounded count, so a missing result ends in a failed
 * assertion rather than a hang.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using libInterface;
using libSmartCard;
using Microsoft.Win32;
using SmartNotifier;
using Xunit;

namespace Tests.Notifier
{
    /// <summary>
    /// The notifier's jobs. Its texts are hidden strings and show as their names (CachedTextN).
    /// </summary>
    public class NotifierTests
    {
        [Fact]
        public void StartsOnceHiddenWithItsBalloon()
        {
            // Main is a non-public static method, so it is reached by reflection. Each start runs
            // it on its own STA thread because a WinForms message loop needs a single-threaded
            // apartment.
            MethodInfo main = typeof(frmMain).Assembly.GetType("TrayHost.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            Func<Thread> start = () =>
            {
                Thread t = new Thread(() => main.Invoke(null, null));
                t.SetApartmentState(ApartmentState.STA);
                t.Start();
                return t;
            };
            Thread first = start();
            frmMain form = null;
            // Polls up to 100 times, about 10 s. The Sleep sits in the increment clause, so it
            // runs only after a check has failed.
            for (int i = 0; i < 100 && form == null; i++, Thread.Sleep(100)) form = Application.OpenForms.OfType<frmMain>().FirstOrDefault();
            Assert.NotNull(form);
            NotifyIcon icon = (NotifyIcon)typeof(frmMain).GetField("notifyIcon", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // Gives the form up to 5 s to hide itself. The next assert then reads the icon's
            // visibility, the balloon's title and text, and the form's visibility in one Invoke on
            // the form's thread.
            for (int i = 0; i < 50 && form.Visible; i++) Thread.Sleep(100);
            Assert.Equal("True CachedText49 | CachedText48 False", (string)form.Invoke((Func<string>)(() => icon.Visible + " " + icon.BalloonTipTitle + " | " + icon.BalloonTipText + " " + form.Visible)));

            // Mono keeps named mutexes within one process, so the second start is made here.
            Thread second = start();
            // The second Main is expected to meet the running instance and show a form titled
            // "SmartNotifier" instead of a tray. Closing that form must end its thread within 5 s
            // while the first thread keeps running.
            Form refusal = null;
            for (int i = 0; i < 100 && refusal == null; i++, Thread.Sleep(100)) refusal = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "SmartNotifier");
            Assert.NotNull(refusal);
            refusal.Invoke((Action)refusal.Close);
            Assert.True(second.Join(5000));
            Assert.True(first.IsAlive);
            // Exit is clicked through Invoke on the first instance's UI thread. Main must then
            // return within 10 s.
            form.Invoke((Action)(() => ((ToolStripMenuItem)typeof(frmMain).GetField("menuExit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).PerformClick()));
            Assert.True(first.Join(10000));
        }

        [Fact]
        public void CardInAndOutGiveTheirBalloons()
        {
            // The Tray is created before the CardHost, so the insertion reaches a running
            // notifier. Disposing the CardHost takes the card out, which the test expects to
            // replace the balloon with a different one.
            using (Tray tray = new Tray())
            {
                using (new CardHost())
                {
                    // type, version 3.4, number and the tries left of PIN 3, read from the card
                    tray.WaitForBalloon(CardHost.Reader + " | CachedText99CachedText25OfficeKey 3CachedText263CachedText274CachedText28"
                        + "CachedText29CachedText101CachedText2512345678901234567890CachedText29CachedText933");
                }
                tray.WaitForBalloon(CardHost.Reader + " | CachedText85");
            }
        }

        /// <summary>
        /// Both pipe tests expect this frame for every answered message: CachedText0 followed by
        /// the main reader's name inside a JSON text field.
        /// </summary>
        private const string ReadersAnswer = "{\"text\":\"CachedText0" + CardHost.MainReader + "\"}";

        [Fact]
        public void AnswersEveryFramedMessageWithTheReadersHoldingACard()
        {
            Process notifier = StartNotifier();
            try
            {
                // Both requests are written before anything is read, so the two answers must come
                // back as separate frames rather than merged.
                Send(notifier, "{\"get\":\"readers\"}");
                Send(notifier, "{\"get\":\"readers\"}");
                Assert.Equal(ReadersAnswer, Receive(notifier));
                Assert.Equal(ReadersAnswer, Receive(notifier));
            }
            finally
            {
                notifier.Kill();
            }
        }

        [Fact]
        public void LengthsCountBytesEmptyMessagesGetNoAnswerClosedInputIsNoSpin()
        {
            Process notifier = StartNotifier();
            try
            {
                // "Grüße" in quotes is 7 characters but 9 UTF-8 bytes, because ü and ß take two
                // bytes each. The frame carries 9, and the notifier must use that byte count to
                // find where the next frame starts.
                Send(notifier, "\"Grüße\"");
                // An empty frame has length 0. It is expected to get no answer, so the three
                // frames here yield only two answers.
                Send(notifier, "");
                Send(notifier, "{}");
                Assert.Equal(ReadersAnswer, Receive(notifier));
                Assert.Equal(ReadersAnswer, Receive(notifier));
                // Closing stdin gives the notifier end of input. It must send nothing more, stay
                // alive, and use under 300 ms of CPU in the next second; a loop that kept retrying
                // the closed stream would exceed that.
                notifier.StandardInput.Close();
                Assert.Null(Receive(notifier, 1000));
                TimeSpan cpu = notifier.TotalProcessorTime;
                Thread.Sleep(1000);
                Assert.False(notifier.HasExited);
                Assert.True(notifier.TotalProcessorTime - cpu < TimeSpan.FromMilliseconds(300), "spins on closed stdin");
            }
            finally
            {
                notifier.Kill();
            }
        }

        [Fact]
        public void AutostartShowsOnlyOnWindowsAndKeepsItsRegistryValue()
        {
            using (Tray tray = new Tray())
            {
                // Win32 is false here, so the autostart item is expected to stay unavailable.
                Assert.False(tray.OnUi(() => tray.Field<ToolStripMenuItem>("menuAutostart").Available));
            }
            string value = "CachedText4" + typeof(frmMain).Assembly.Location + "CachedText4";
            // Passing false means no exception if the value is absent, so each run starts with the
            // item unchecked.
            Registry.CurrentUser.CreateSubKey("CachedText38").DeleteValue("CachedText69", false);
            // Win32 is static and is set before the trays below are created. The finally block
            // sets it back so other tests see false.
            VersionInformation.Win32 = true;
            try
            {
                using (Tray tray = new Tray())
                {
                    Assert.False(tray.OnUi(() => tray.Field<ToolStripMenuItem>("menuAutostart").Checked));
                    tray.Click("menuAutostart");
                    Assert.Equal(value, Registry.CurrentUser.OpenSubKey("CachedText38").GetValue("CachedText69"));
                }
                // A fresh Tray must pick up the value the first click wrote and show the item
                // checked. Clicking it again must remove the value.
                using (Tray tray = new Tray())
                {
                    Assert.True(tray.OnUi(() => tray.Field<ToolStripMenuItem>("menuAutostart").Checked));
                    tray.Click("menuAutostart");
                    Assert.Null(Registry.CurrentUser.OpenSubKey("CachedText38").GetValue("CachedText69"));
                    Assert.False(tray.OnUi(() => tray.Field<ToolStripMenuItem>("menuAutostart").Checked));
                }
            }
            finally
            {
                VersionInformation.Win32 = false;
            }
        }

        [Fact]
        public void LanguageSwitchesTextsOpenFailsWithItsBalloonAndExitStopsCardWatching()
        {
            // The tray is kept outside the using block so its fields can still be read after
            // Dispose.
            Tray tray = new Tray();
            using (tray)
            {
                // no custom UI next to the program: no Info item
                Assert.False(tray.OnUi(() => tray.Field<ToolStripMenuItem>("menuInfo").Available));
                // After each language click, menuOpen is expected to fail. The failure balloon's
                // title and the Exit text follow the language just chosen.
                tray.Click("menuGerman");
                tray.Click("menuOpen");
                Assert.StartsWith("CachedText76 | ", tray.Balloon);
                Assert.Equal("CachedText75", tray.OnUi(() => tray.Field<ToolStripMenuItem>("menuExit").Text));
                tray.Click("menuEnglish");
                tray.Click("menuOpen");
                Assert.StartsWith("CachedText9 | ", tray.Balloon);
                Assert.Equal("CachedText45", tray.OnUi(() => tray.Field<ToolStripMenuItem>("menuExit").Text));
                tray.Click("menuExit");
                // After Exit the UI thread must end within about 5 s. Dispose then finds it
                // stopped and does not click Exit again.
                for (int i = 0; i < 50 && tray.Running; i++) Thread.Sleep(100);
                Assert.False(tray.Running);
            }
            bool seen = false;
            // Subscribing after Exit: a card inserted during the next second must raise no
            // ReaderChanged on the notifier's factory.
            tray.Field<CardFactory>("cardFactory").ReaderChanged += delegate { seen = true; };
            using (new CardHost())
            {
                Thread.Sleep(1000);
            }
            Assert.False(seen, "card watching goes on after Exit");
        }

        [Fact]
        public void InfoOpensTheCustomUIsFormOnce()
        {
            using (Tray tray = new Tray())
            {
                // the custom UI as the loader creates it (the program looks for it under a hidden name)
                typeof(frmMain).GetField("customUI", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tray.Form, Tests.CustomUITests.Load());
                // The click is posted with BeginInvoke, so this thread stays free to poll for the
                // form it opens.
                tray.Form.BeginInvoke(new MethodInvoker(() => tray.Field<ToolStripMenuItem>("menuInfo").PerformClick()));
                Form info = null;
                for (int i = 0; i < 100 && info == null; i++)
                {
                    Thread.Sleep(100);
                    info = tray.OnUi(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "frmInfo"));
                }
                Assert.NotNull(info);
                // A second click while the form is open must not open another frmInfo.
                tray.Click("menuInfo");
                Assert.Equal(1, tray.OnUi(() => Application.OpenForms.Cast<Form>().Count(f => f.GetType().Name == "frmInfo")));
                tray.OnUi(() => { info.Close(); return 0; });
                // After the close, infoForm must go back to null within 5 s.
                for (int i = 0; i < 50 && tray.OnUi(() => tray.Field<Form>("infoForm")) != null; i++) Thread.Sleep(100);
                Assert.Null(tray.OnUi(() => tray.Field<Form>("infoForm")));
            }
        }

        /// <summary>
        /// The notifier is expected to register the same name, so this import yields the message id
        /// that the notifier listens for.
        /// </summary>
        [DllImport("libuser32.so", EntryPoint = "RegisterWindowMessageW", CharSet = CharSet.Auto)]
        private static extern uint RegisterWindowMessage(string name);

        [Fact]
        public void RegisteredMessageWithAKnownCodeGivesItsNotice()
        {
            // The sender registers the same name and posts to the window (Mono's PostMessage).
            uint id = RegisterWindowMessage("CachedText11");
            // PostMessage is internal and overloaded, so it is chosen by its parameter types. The
            // Msg enum type is looked up by name because it is not public.
            MethodInfo post = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage", BindingFlags.NonPublic | BindingFlags.Static,
                null, new[] { typeof(IntPtr), typeof(Form).Assembly.GetType("System.Windows.Forms.Msg"), typeof(IntPtr), typeof(IntPtr) }, null);
            using (Tray tray = new Tray())
            {
                IntPtr window = tray.OnUi(() => tray.Form.Handle);
                // The registered id is turned into the Msg enum value. The notice code travels as
                // wParam, with lParam set to zero.
                Action<int> notice = code => post.Invoke(null, new object[] { window, Enum.ToObject(post.GetParameters()[1].ParameterType, id), (IntPtr)code, IntPtr.Zero });
                notice(2);
                tray.WaitForBalloon("CachedText15 | CachedText81");
                // Code 4 is expected to leave the balloon as code 2 set it. The 300 ms pause gives
                // any change time to show.
                notice(4);
                Thread.Sleep(300);
                Assert.Equal("CachedText15 | CachedText81", tray.Balloon);
                notice(32769);
                tray.WaitForBalloon("CachedText15 | CachedText79");
            }
        }

        /// <summary>
        /// Both streams are redirected so the test acts as the notifier's peer on the pipe.
        /// </summary>
        private static Process StartNotifier()
        {
            return Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(CardHost.BinDir, "SmartNotifier.exe") + "\"")
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
        }

        private static void Send(Process notifier, string text)
        {
            // A frame is a 4-byte length in this machine's byte order followed by the UTF-8 bytes.
            // Flush makes the whole frame reach the notifier before the test starts waiting for an
            // answer.
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            Stream stdin = notifier.StandardInput.BaseStream;
            stdin.Write(BitConverter.GetBytes(bytes.Length), 0, 4);
            stdin.Write(bytes, 0, bytes.Length);
            stdin.Flush();
        }

        /// <summary>
        /// One framed answer (4-byte little-endian length, UTF-8), or null when none comes in time.
        /// </summary>
        private static string Receive(Process notifier, int timeout = 15000)
        {
            Stream stdout = notifier.StandardOutput.BaseStream;
            Func<int, byte[]> read = n =>
            {
                byte[] b = new byte[n];
                // A read may return fewer bytes than asked for, so the loop continues until it has
                // n bytes. A result of 0 or less means the stream has ended, and the function
                // gives null.
                for (int got = 0, r; got < n; got += r) if ((r = stdout.Read(b, got, n - got)) <= 0) return null;
                return b;
            };
            // The reads run in a task so that Wait can give up after the timeout. A task that
            // times out stays blocked on the pipe.
            Task<string> answer = Task.Run(() =>
            {
                byte[] length = read(4);
                return length == null ? null : Encoding.UTF8.GetString(read(BitConverter.ToInt32(length, 0)));
            });
            return answer.Wait(timeout) ? answer.Result : null;
        }
    }
}
