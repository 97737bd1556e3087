/*
 * Runs a hidden form whose only visible part is a tray icon with a context menu, and turns three
 * event sources into balloon tips: reader and card events from the card factory, a registered
 * window message posted by other programs, and framed messages arriving on stdin, which also get a
 * reply listing the reader names. The constructor's order matters. InitializeComponent creates the
 * controls, InitVersionInfo loads the optional customUI plugin, and the card factory is created
 * next; the autostart state is read after that, and the stdin thread is started last. Texts come
 * from an mlNotifier table, and the language menu switches it through SetLanguage.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using libInterface;
using Newtonsoft.Json.Linq;
using App.Text.Primary;
using TrayHost;

namespace SmartNotifier
{
    public class frmMain : Form
    {
        /// <summary>
        /// WParam bit that marks a notification as an error; NotifyCodeError (32769) is this bit
        /// plus 1, so it is shown with the error icon, while codes 2 and 3 do not carry the bit and
        /// keep the info icon.
        /// </summary>
        private const int NotifyFlagError = 32768;
        private const int NotifyNone = 0;
        private const int NotifyCodeError = 32769;
        private const int NotifyCode2 = 2;
        private const int NotifyCode3 = 3;

        /// <summary>
        /// Stays null when construction throws; the constructor then rethrows, and menuExit_Click
        /// and GetReaderNames check for null before use.
        /// </summary>
        private libSmartCard.CardFactory cardFactory;
        /// <summary>
        /// Plugin instance returned by getUserInterface, or null when none loads; it supplies the
        /// title, version data and the info form, and decides whether the info menu item is shown.
        /// </summary>
        private ICustomUI customUI;
        /// <summary>
        /// Set only while the plugin's info dialog is open through menuInfo_Click, and reset to
        /// null when ShowDialog returns.
        /// </summary>
        private Form infoForm;
        private VersionInformation versionInfo;
        private Thread stdInThread;
        private StdInReader stdInReader;
        /// <summary>
        /// Id of the registered window message, fetched on the first call to showNotify; 0 means
        /// not yet registered, so a failed registration is simply tried again on the next message.
        /// </summary>
        private uint notifyMessageId;
        private const string RunKeyPath = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";

        private IContainer components;
        private NotifyIcon notifyIcon;
        private ContextMenuStrip contextMenu;
        private ToolStripSeparator separator2;
        private ToolStripSeparator separator1;
        private ToolStripMenuItem menuInfo;
        private ToolStripMenuItem menuExit;
        private ToolStripMenuItem menuAutostart;
        private ToolStripMenuItem menuOpen;
        private ToolStripMenuItem menuLanguage;
        private ToolStripMenuItem menuGerman;
        private ToolStripMenuItem menuEnglish;

        /// <summary>
        /// RegisterWindowMessage returns the same id for the same string in every process of the
        /// session, which lets another program post a message that this form recognizes.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessageW", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint RegisterWindowMessage(string message);

        /// <summary>
        /// Starts in German; SetLanguage changes the language that get uses.
        /// </summary>
        private mlNotifier texts = new mlNotifier(libSmartCard.UI.Languages.German);
        /// <summary>
        /// Default title, replaced by customUI.Title when a plugin loads; SetLanguage builds the
        /// Open menu label from it.
        /// </summary>
        private string appTitle = StringTable.CachedText2();

        /// <summary>
        /// Name of the value written under the per-user Run key by SetAutostart and read by
        /// IsAutostartSet.
        /// </summary>
        private static string AutostartValueName = StringTable.CachedText69();

        /// <summary>
        /// Matches the signature of CardFactory_ReaderChanged so that the handler can re-invoke
        /// itself on the UI thread.
        /// </summary>
        private delegate void ReaderChangedInvoker(object sender, libPCSC.ReaderChangedArgs e);

        public frmMain()
        {
            // Must come first, because SetLanguage and the plugin branch below write to notifyIcon
            // and the menu items that this call creates.
            InitializeComponent();
            // Sets customUI, which the check right below reads.
            InitVersionInfo();
            if (customUI != null)
            {
                // Besides relabeling the menu, this passes the language on to the plugin.
                SetLanguage(libSmartCard.UI.Languages.German);
                notifyIcon.BalloonTipTitle = customUI.TitleNotifier;
                appTitle = customUI.Title;
                if (customUI.getNotifierInfoForm() == null)
                {
                    menuInfo.Visible = false;
                }
            }
            // Shows the designer-set balloon once at start; a 1 ms timeout is below the minimum
            // Windows enforces, so the system's own display time applies here and for every other
            // balloon in this class.
            notifyIcon.ShowBalloonTip(1);
            try
            {
                cardFactory = new libSmartCard.CardFactory(true);
                // ReaderChanged may be raised off the UI thread; the handler marshals itself back
                // with Invoke.
                cardFactory.ReaderChanged += new EventHandler<libPCSC.ReaderChangedArgs>(CardFactory_ReaderChanged);
            }
            catch (libSmartCard.SmartCardException ex)
            {
                MessageBox.Show(ex.Message, texts.get(StringTable.CachedText3()), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // The notifier cannot work without a card factory, so a start-up failure exits the
                // application. The message loop has not started yet, so Application.Exit alone
                // does not end it: the exception goes on to TrayHost.Program, which then ends.
                menuExit_Click(null, null);
                throw;
            }
            // Without a loaded customUI there is no info form; with one, the check above decided.
            if (customUI == null)
            {
                menuInfo.Visible = false;
            }
            // The autostart item only appears where VersionInformation.Win32 is true, and the
            // registry helpers also return early in every other case.
            menuAutostart.Visible = VersionInformation.Win32;
            // Shown checked only if the stored Run value equals, exactly, the executable path
            // wrapped on both sides by CachedText4, which is the same form SetAutostart writes; a
            // value pointing at another path shows as unchecked.
            menuAutostart.Checked = IsAutostartSet(AutostartValueName, StringTable.CachedText4() + Assembly.GetExecutingAssembly().Location + StringTable.CachedText4());
            stdInReader = new StdInReader();
            // The handler is added before the thread starts, so the first message cannot be raised
            // with no subscriber.
            stdInReader.AddDataReceived(new EventHandler<StdInCMD>(StdIn_DataReceived));
            stdInThread = new Thread(new ThreadStart(stdInReader.Listen));
            // Listen blocks on stdin reads, so a foreground thread would keep the process alive
            // after the UI exits.
            stdInThread.IsBackground = true;
            stdInThread.Start();
        }

        public string VersionString
        {
            get
            {
                Assembly assembly = Assembly.GetAssembly(typeof(frmMain));
                Version version = assembly.GetName().Version;
                return string.Concat(new object[] { version.Major, StringTable.CachedText5(), version.Minor, StringTable.CachedText5(), version.Build, StringTable.CachedText5(), version.Revision });
            }
        }

        /// <summary>
        /// Sets up a default 0.9 freeware record first, then replaces it with one built from the
        /// plugin's own values when customUI loads and hands that record to the plugin. The shared
        /// fields are then set on whichever record is current. Any exception is shown in a message
        /// box and start-up goes on, with customUI left as far as it got.
        /// </summary>
        private void InitVersionInfo()
        {
            try
            {
                versionInfo = new VersionInformation(StringTable.CachedText6(), 0, 9);
                versionInfo.Versiontype = VersionType.Freeware;
                customUI = getUserInterface();
                if (customUI != null)
                {
                    versionInfo = new VersionInformation(customUI.Title, customUI.MajorVersion, customUI.MinorVersion);
                    versionInfo.Versiontype = customUI.Versiontype;
                    customUI.setVersionInformation(versionInfo);
                }
                versionInfo.VersionString = VersionString;
                versionInfo.PathToConfig = StringTable.CachedText7();
                versionInfo.PathToDocumentation = StringTable.CachedText8();
                versionInfo.Language = libSmartCard.UI.Languages.German;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, StringTable.CachedText9(), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Loads the assembly at the startup path plus CachedText10 and returns an instance of the
        /// first type, in the order GetTypes gives, that implements ICustomUI. Any failure, such as
        /// a missing file, a load error or a constructor that throws, is swallowed, so the caller
        /// only ever sees null.
        /// </summary>
        public static ICustomUI getUserInterface()
        {
            try
            {
                Assembly assembly = Assembly.LoadFrom(Application.StartupPath + StringTable.CachedText10());
                foreach (Type type in assembly.GetTypes())
                {
                    if (type.GetInterface(typeof(ICustomUI).FullName) != null)
                    {
                        return (ICustomUI)assembly.CreateInstance(type.FullName);
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Called for messages from both the message filter and WndProc; it does nothing unless the
        /// message id is the registered one.
        /// </summary>
        public void showNotify(Message m)
        {
            if (notifyMessageId == 0)
            {
                notifyMessageId = RegisterWindowMessage(StringTable.CachedText11());
            }
            if (m.Msg == notifyMessageId)
            {
                string text = StringTable.CachedText0();
                // Example: WParam 32769 has the error bit set and matches NotifyCodeError, so it
                // shows CachedText12's translation with the error icon; WParam 2 has no error bit
                // and shows CachedText13's with the info icon.
                bool isError = ((int)m.WParam & NotifyFlagError) != 0;
                int code = (int)m.WParam;
                // Any other WParam leaves text at its initial value, and the check below then
                // shows nothing.
                switch (code)
                {
                    case NotifyCode2:
                        text = texts.get(StringTable.CachedText13());
                        break;
                    case NotifyCode3:
                        text = texts.get(StringTable.CachedText14());
                        break;
                    case NotifyCodeError:
                        text = texts.get(StringTable.CachedText12());
                        break;
                }
                if (text != StringTable.CachedText0())
                {
                    if (isError)
                    {
                        // The error icon applies only to this balloon; it is put back to Info
                        // right after ShowBalloonTip, so later balloons default to the info icon.
                        notifyIcon.BalloonTipIcon = ToolTipIcon.Error;
                    }
                    notifyIcon.BalloonTipTitle = StringTable.CachedText15();
                    notifyIcon.BalloonTipText = text;
                    notifyIcon.ShowBalloonTip(1);
                    notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
                }
            }
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            // The base handler runs first, so the form's normal message processing is unaffected
            // by the notification check.
            base.WndProc(ref m);
            showNotify(m);
        }

        /// <summary>
        /// Appends ReaderName for each reader whose IsEmpty is false; with no card factory, or no
        /// such readers, it returns the initial value unchanged. The command argument is not read.
        /// </summary>
        private string GetReaderNames(StdInCMD command)
        {
            string names = StringTable.CachedText0();
            if (cardFactory != null)
            {
                foreach (libSmartCard.UI.ReaderListItem reader in cardFactory.ListReaders())
                {
                    if (!reader.IsEmpty)
                    {
                        names += reader.ReaderName;
                    }
                }
            }
            return names;
        }

        /// <summary>
        /// Listen calls this directly on the stdin thread. It shows the command and the payload as
        /// hex, and answers each incoming message with exactly one framed reply holding the reader
        /// names.
        /// </summary>
        private void StdIn_DataReceived(object sender, StdInCMD e)
        {
            notifyIcon.BalloonTipTitle = StringTable.CachedText16();
            notifyIcon.BalloonTipText = string.Concat(new object[] { StringTable.CachedText17(), e.MyCMD, StringTable.CachedText18(), e.DataString });
            StdInReader.WriteOutput(GetReaderNames(e));
            notifyIcon.ShowBalloonTip(1);
        }

        /// <summary>
        /// Only one balloon is shown per event. Reader removal is checked first, then reader
        /// addition, then card insertion, then card removal, and the first flag that is true wins.
        /// The outer catch drops any exception, including one from Invoke, so a failing event is
        /// silently ignored.
        /// </summary>
        private void CardFactory_ReaderChanged(object sender, libPCSC.ReaderChangedArgs e)
        {
            try
            {
                if (e == null)
                {
                    return;
                }
                // Re-enters this same method on the UI thread; Invoke blocks the raising thread
                // until the UI thread has finished it.
                if (this.InvokeRequired)
                {
                    ReaderChangedInvoker invoker = new ReaderChangedInvoker(CardFactory_ReaderChanged);
                    this.Invoke(invoker, new object[] { sender, e });
                    return;
                }
                notifyIcon.Visible = false;
                notifyIcon.Visible = true;
                if (e.ReaderRemoved)
                {
                    notifyIcon.BalloonTipTitle = e.Reader;
                    notifyIcon.BalloonTipText = texts.get(StringTable.CachedText19());
                    notifyIcon.ShowBalloonTip(1);
                    return;
                }
                if (e.ReaderAdded)
                {
                    notifyIcon.BalloonTipTitle = texts.get(StringTable.CachedText20());
                    notifyIcon.BalloonTipText = StringTable.CachedText21();
                    notifyIcon.ShowBalloonTip(1);
                    return;
                }
                if (e.CardInserted)
                {
                    notifyIcon.BalloonTipTitle = e.Reader;
                    string text = texts.get(StringTable.CachedText22());
                    // Without an ATR, the text stays just the translated insert message.
                    if (e.ATR != null)
                    {
                        text = text + StringTable.CachedText23() + libPCSC.HelperClass.HexValuesToHexString(e.ATR);
                    }
                    // Only cards that pass one of the two TCOS checks are connected to; any other
                    // card shows only the insert text and its ATR.
                    if (libSmartCard.SmartCard_TCOS3.isValidCard(e.ATR) || libSmartCard.SmartCard_TCOS2.isValidCard(e.ATR))
                    {
                        // The versions are read from the ATR before connecting, so the failure
                        // text in the catch can still report them.
                        int major = libSmartCard.SmartCard.getMajorVersion(e.ATR);
                        int minor = libSmartCard.SmartCard.getMinorVersion(e.ATR);
                        libSmartCard.SmartCard card = null;
                        try
                        {
                            card = cardFactory.Connect(e.Reader);
                            text = texts.get(StringTable.CachedText24()) + StringTable.CachedText25() + card.getCardType() + StringTable.CachedText26() + major.ToString() + StringTable.CachedText27() + minor.ToString() + StringTable.CachedText28();
                            text = text + StringTable.CachedText29() + texts.get(StringTable.CachedText30()) + StringTable.CachedText25() + card.getCardNumber();
                            libSmartCard.PinStatus pinStatus;
                            // Cards with version 3.4 have their PIN status read with argument 3,
                            // and all other versions with 0.
                            if (major == 3 && minor == 4)
                            {
                                pinStatus = card.getPinStatus(3);
                            }
                            else
                            {
                                pinStatus = card.getPinStatus(0);
                            }
                            // NullPin takes precedence over Locked; only when neither is set is
                            // the retry count appended.
                            if (pinStatus.NullPin)
                            {
                                text = text + StringTable.CachedText29() + texts.get(StringTable.CachedText31());
                            }
                            else if (pinStatus.Locked)
                            {
                                text = text + StringTable.CachedText29() + texts.get(StringTable.CachedText32());
                            }
                            else
                            {
                                text = string.Concat(new object[] { text, StringTable.CachedText29(), texts.get(StringTable.CachedText33()), pinStatus.RetryCount });
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure replaces the whole text, including the ATR and any card
                            // details already gathered, with the version, a translated notice and
                            // the exception message.
                            text = StringTable.CachedText34() + major.ToString() + StringTable.CachedText5() + minor.ToString();
                            text = text + StringTable.CachedText29() + texts.get(StringTable.CachedText35()) + StringTable.CachedText36();
                            text = text + StringTable.CachedText29() + ex.Message;
                        }
                        finally
                        {
                            // Disconnect errors are swallowed, so they cannot replace the text
                            // that was already built.
                            try
                            {
                                if (card != null)
                                {
                                    card.DisConnect();
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    // The title remains e.Reader, which was set when the insertion was detected.
                    notifyIcon.BalloonTipText = text;
                    notifyIcon.ShowBalloonTip(1);
                }
                else if (e.CardRemoved)
                {
                    notifyIcon.BalloonTipTitle = e.Reader;
                    notifyIcon.BalloonTipText = texts.get(StringTable.CachedText37());
                    notifyIcon.ShowBalloonTip(1);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The icon is hidden first so it does not linger in the tray, and the card factory's
        /// thread is stopped before Exit. The constructor also calls this with null arguments.
        /// </summary>
        private void menuExit_Click(object sender, EventArgs e)
        {
            notifyIcon.Visible = false;
            if (cardFactory != null)
            {
                cardFactory.StopThread();
            }
            Application.Exit();
        }

        /// <summary>
        /// Together with Shown, this keeps the form out of sight, so only the tray icon remains.
        /// </summary>
        private void frmMain_Resize(object sender, EventArgs e)
        {
            if (FormWindowState.Minimized == WindowState)
            {
                this.Hide();
            }
        }

        private void menuAutostart_Click(object sender, EventArgs e)
        {
            // The check mark flips first, and the new state decides whether the Run value is
            // written or deleted.
            menuAutostart.Checked = !menuAutostart.Checked;
            if (menuAutostart.Checked)
            {
                SetAutostart(AutostartValueName, StringTable.CachedText4() + Assembly.GetExecutingAssembly().Location + StringTable.CachedText4());
                return;
            }
            RemoveAutostart(AutostartValueName);
        }

        /// <summary>
        /// CreateSubKey opens the per-user key or creates it when absent, and SetValue overwrites
        /// any earlier value with this name.
        /// </summary>
        private static void SetAutostart(string name, string value)
        {
            if (!VersionInformation.Win32)
            {
                return;
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(StringTable.CachedText38()))
                key.SetValue(name, value);
        }

        /// <summary>
        /// Returns true only if the key and value both exist and the value matches exactly, which
        /// is a case-sensitive comparison.
        /// </summary>
        private static bool IsAutostartSet(string name, string value)
        {
            if (!VersionInformation.Win32)
            {
                return false;
            }
            RegistryKey key = Registry.CurrentUser.OpenSubKey(StringTable.CachedText38());
            if (key == null)
            {
                return false;
            }
            string current = (string)key.GetValue(name);
            key.Close();
            if (current == null)
            {
                return false;
            }
            return current == value;
        }

        /// <summary>
        /// Passing false to DeleteValue means a missing value is not an error.
        /// </summary>
        private static void RemoveAutostart(string name)
        {
            if (!VersionInformation.Win32)
            {
                return;
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(StringTable.CachedText38()))
                key.DeleteValue(name, false);
        }

        /// <summary>
        /// Also bound to the tray icon's double-click. Closing an open info dialog ends its
        /// ShowDialog, so menuInfo_Click then clears infoForm. Launching the program at the startup
        /// path plus CachedText39 may fail, and the exception message is then shown as a balloon
        /// rather than a dialog.
        /// </summary>
        private void menuOpen_Click(object sender, EventArgs e)
        {
            try
            {
                if (infoForm != null)
                {
                    infoForm.Close();
                }
                Process process = new Process();
                process.StartInfo.FileName = Application.StartupPath + StringTable.CachedText39();
                process.StartInfo.WorkingDirectory = Application.StartupPath;
                process.StartInfo.Arguments = StringTable.CachedText0();
                process.Start();
            }
            catch (Exception ex)
            {
                notifyIcon.BalloonTipTitle = texts.get(StringTable.CachedText40());
                notifyIcon.BalloonTipText = ex.Message;
                notifyIcon.ShowBalloonTip(1);
            }
        }

        /// <summary>
        /// The info item is hidden when customUI is null or has no info form, so customUI is set
        /// whenever this runs. The null check below handles a second click while the modal dialog
        /// is still open.
        /// </summary>
        private void menuInfo_Click(object sender, EventArgs e)
        {
            if (infoForm != null)
            {
                infoForm.Focus();
                return;
            }
            infoForm = customUI.getNotifierInfoForm();
            infoForm.StartPosition = FormStartPosition.CenterScreen;
            // ShowDialog blocks until the dialog closes, and only then is infoForm cleared.
            infoForm.ShowDialog();
            infoForm = null;
        }

        /// <summary>
        /// The form starts minimized and out of the taskbar, and this hides it on first show as
        /// well.
        /// </summary>
        private void frmMain_Shown(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Changes texts' language first, because each label below is looked up through it; the
        /// Open label is the translation of CachedText46, then appTitle, then the translation of
        /// CachedText47.
        /// </summary>
        private void SetLanguage(libSmartCard.UI.Languages language)
        {
            texts.Language = language;
            if (customUI != null)
            {
                customUI.updateLanguage(language);
            }
            notifyIcon.Text = texts.get(StringTable.CachedText41());
            menuLanguage.Text = texts.get(StringTable.CachedText42());
            menuGerman.Text = texts.get(StringTable.CachedText43());
            menuEnglish.Text = texts.get(StringTable.CachedText44());
            menuExit.Text = texts.get(StringTable.CachedText45());
            menuOpen.Text = texts.get(StringTable.CachedText46()) + appTitle + texts.get(StringTable.CachedText47());
        }

        /// <summary>
        /// The two language items behave as a pair: exactly one is checked after either click.
        /// </summary>
        private void menuGerman_Click(object sender, EventArgs e)
        {
            menuGerman.Checked = true;
            menuEnglish.Checked = false;
            SetLanguage(libSmartCard.UI.Languages.German);
        }

        private void menuEnglish_Click(object sender, EventArgs e)
        {
            menuGerman.Checked = false;
            menuEnglish.Checked = true;
            SetLanguage(libSmartCard.UI.Languages.English);
        }

        /// <summary>
        /// The notify icon and context menu were created with components as their container, so
        /// disposing it removes the tray icon as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tray icon with its context menu in the order Open, separator, Autostart,
        /// Info, Language (German, English), separator, Exit, and makes the form itself minimized
        /// and hidden from the taskbar. The labels set here stay until SetLanguage relabels them,
        /// and double-clicking the icon runs the same handler as Open.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmMain));
            this.notifyIcon = new NotifyIcon(this.components);
            this.contextMenu = new ContextMenuStrip(this.components);
            this.menuOpen = new ToolStripMenuItem();
            this.separator1 = new ToolStripSeparator();
            this.menuAutostart = new ToolStripMenuItem();
            this.menuInfo = new ToolStripMenuItem();
            this.menuLanguage = new ToolStripMenuItem();
            this.menuGerman = new ToolStripMenuItem();
            this.menuEnglish = new ToolStripMenuItem();
            this.separator2 = new ToolStripSeparator();
            this.menuExit = new ToolStripMenuItem();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon
            // 
            this.notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
            this.notifyIcon.BalloonTipText = StringTable.CachedText48();
            this.notifyIcon.BalloonTipTitle = StringTable.CachedText49();
            this.notifyIcon.ContextMenuStrip = this.contextMenu;
            this.notifyIcon.Icon = (Icon)resources.GetObject(StringTable.CachedText50());
            this.notifyIcon.Text = StringTable.CachedText49();
            this.notifyIcon.Visible = true;
            this.notifyIcon.DoubleClick += new EventHandler(this.menuOpen_Click);
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new ToolStripItem[] {
                this.menuOpen,
                this.separator1,
                this.menuAutostart,
                this.menuInfo,
                this.menuLanguage,
                this.separator2,
                this.menuExit});
            this.contextMenu.Name = StringTable.CachedText51();
            this.contextMenu.Size = new Size(179, 126);
            this.contextMenu.Text = StringTable.CachedText52();
            // 
            // menuOpen
            // 
            this.menuOpen.Image = (Image)resources.GetObject(StringTable.CachedText53());
            this.menuOpen.Name = StringTable.CachedText54();
            this.menuOpen.Size = new Size(178, 22);
            this.menuOpen.Text = StringTable.CachedText6();
            this.menuOpen.Click += new EventHandler(this.menuOpen_Click);
            // 
            // separator1
            // 
            this.separator1.Name = StringTable.CachedText55();
            this.separator1.Size = new Size(175, 6);
            // 
            // menuAutostart
            // 
            this.menuAutostart.Name = StringTable.CachedText56();
            this.menuAutostart.Size = new Size(178, 22);
            this.menuAutostart.Text = StringTable.CachedText57();
            this.menuAutostart.Click += new EventHandler(this.menuAutostart_Click);
            // 
            // menuInfo
            // 
            this.menuInfo.Name = StringTable.CachedText58();
            this.menuInfo.Size = new Size(178, 22);
            this.menuInfo.Text = StringTable.CachedText59();
            this.menuInfo.Click += new EventHandler(this.menuInfo_Click);
            // 
            // menuLanguage
            // 
            this.menuLanguage.DropDownItems.AddRange(new ToolStripItem[] {
                this.menuGerman,
                this.menuEnglish});
            this.menuLanguage.Name = StringTable.CachedText60();
            this.menuLanguage.Size = new Size(178, 22);
            this.menuLanguage.Text = StringTable.CachedText42();
            // 
            // menuGerman
            // 
            this.menuGerman.Checked = true;
            this.menuGerman.CheckState = CheckState.Checked;
            this.menuGerman.Name = StringTable.CachedText61();
            this.menuGerman.Size = new Size(118, 22);
            this.menuGerman.Text = StringTable.CachedText43();
            this.menuGerman.Click += new EventHandler(this.menuGerman_Click);
            // 
            // menuEnglish
            // 
            this.menuEnglish.Name = StringTable.CachedText62();
            this.menuEnglish.Size = new Size(118, 22);
            this.menuEnglish.Text = StringTable.CachedText44();
            this.menuEnglish.Click += new EventHandler(this.menuEnglish_Click);
            // 
            // separator2
            // 
            this.separator2.Name = StringTable.CachedText63();
            this.separator2.Size = new Size(175, 6);
            // 
            // menuExit
            // 
            this.menuExit.Image = (Image)resources.GetObject(StringTable.CachedText64());
            this.menuExit.Name = StringTable.CachedText65();
            this.menuExit.Size = new Size(178, 22);
            this.menuExit.Text = StringTable.CachedText45();
            this.menuExit.Click += new EventHandler(this.menuExit_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(284, 264);
            this.Icon = (Icon)resources.GetObject(StringTable.CachedText66());
            this.Name = StringTable.CachedText67();
            this.ShowInTaskbar = false;
            this.Text = StringTable.CachedText68();
            this.WindowState = FormWindowState.Minimized;
            this.Shown += new EventHandler(this.frmMain_Shown);
            this.Resize += new EventHandler(this.frmMain_Resize);
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
