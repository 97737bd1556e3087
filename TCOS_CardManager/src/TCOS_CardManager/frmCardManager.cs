/*
 * Runs the main window of a smart card manager: it connects to a reader chosen in a reader menu,
 * shows the card and the loaded plug-ins as a tree, and puts one content control at a time into
 * the right-hand panel. Choosing a reader connects on the UI thread, then builds the tree on a
 * thread-pool thread while a modal wait form blocks the UI thread. The worker's completion
 * callback closes that form, and every step that touches controls from the worker marshals itself
 * back with Invoke. Plug-ins reach the form through three callbacks, wired when the plug-in
 * handler is created in initial: one replaces the panel content, one sends global card control
 * codes and one shows notifications. The card object, the shared version information, the current
 * reader name and the wait form are fields read by both threads and by the plug-ins. Settings such
 * as PIN pad use, extended view, extended length, certificate check and language are read from
 * AppParams at start and written back when the menus change them.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using App.Strings;
using libInterface;
using libPCSC;
using libSmartCard;
using libSmartCard.UI;

namespace TCOS_CardManager
{
	/// <summary>
	/// The constructor builds the controls, runs initial to load settings, the card factory and the
	/// plug-in handler, and then adds the reader menu. The Load event starts the first connection
	/// through toolStripComboBoxReader_Selected, and FormClosing releases the card and the factory
	/// in onFormClosing.
	/// </summary>
	public class frmCardManager : Form
	{
        #region native
        /// <summary>
        /// This is a fixed inline buffer of 4096 UTF-16 characters for marshalling text by value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WideStringBuffer
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4096)]
            public string Value;
        }

        /// <summary>
        /// The fields follow the Win32 COPYDATASTRUCT order: a tag, a byte count and a data
        /// pointer.
        /// </summary>
        internal struct CopyDataStruct
        {
            public IntPtr Tag;
            /// <summary>
            /// This is a byte count for the block that Data points to, not a character count. For
            /// UTF-16 text of 10 characters it is 20, or 22 if a terminating null is included.
            /// </summary>
            public int Length;
            public IntPtr Data;
        }

        /// <summary>
        /// With this attribute, the unmanaged-code permission is checked once when a caller is
        /// linked to these methods, instead of by a stack walk on every call under .NET Framework
        /// code access security.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        internal class NativeMethods
        {
            /// <summary>
            /// SendMessage blocks until the target window has handled the message. The struct is
            /// passed by reference, so the receiver gets a pointer to it in lParam. SetLastError
            /// lets Marshal.GetLastWin32Error report why a call failed.
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto, SetLastError = true)]
            public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, ref CopyDataStruct lParam);

            /// <summary>
            /// FindWindow returns IntPtr.Zero when no top-level window matches. Passing null for
            /// either argument leaves that part of the match open.
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Unicode, SetLastError = true)]
            public static extern IntPtr FindWindow(string sClassName, string sAppName);
        }
        #endregion

        #region events
        /// <summary>
        /// The constructor subscribes OnShowNotify before initial runs, so notifications raised
        /// during setup already reach the notification control and the status bar. Raising it from
        /// a worker thread works because OnShowNotify marshals itself.
        /// </summary>
        public event ShowNotifyDelegate Notify;
        public delegate void ShowNotifyDelegate(object sender, NotifyShowEventArgs e);

        public delegate void UserControlChangedDelegate(object sender, UserControlChangedArgs usa);

        /// <summary>
        /// This wraps createDebugXML so it can be started with BeginInvoke and its XmlNode
        /// collected with EndInvoke.
        /// </summary>
        public delegate XmlNode writeSupportDelegate();

        /// <summary>
        /// Each private delegate below matches one method that re-enters itself through
        /// Control.Invoke when it is called off the UI thread.
        /// </summary>
        private delegate void ReaderChangedHandler(object sender, ReaderChangeArgs e);
        private delegate void TreeNodeHandler(TreeNode node);
        private delegate void ToolStripItemsHandler(ToolStripItem[] items);
        private delegate void RefreshHandler();
        private delegate void CardControlHandler(GlobalCardControlArgs e);
        private delegate void StatusTextHandler(string info);
        private delegate void UserControlHandler(UserControl control);
        #endregion

        #region variables
        /// <summary>
        /// This is created in initial, or again in the constructor when building the reader menu
        /// fails. It opens card connections by reader name and is cleaned up when the form closes.
        /// </summary>
        private CardFactory cFactory = null;
        /// <summary>
        /// This is the plug-in user interface from plugInHandler.getUserInterface. It is null when
        /// no plug-in supplies one, and most menu and screen logic checks for that before use.
        /// </summary>
        private ICustomUI _userInterface = null;
        /// <summary>
        /// This is created at the end of initial with this form's three callbacks. It stays null if
        /// initial threw, and the tree and toolbar methods check for that.
        /// </summary>
        private plugInHandler _plugInHandler = null;

        /// <summary>
        /// This is the root node named readerNode in the designer. Its text is the reader name
        /// while a card is connected, or a default label otherwise, and plug-in nodes are its
        /// children.
        /// </summary>
        private TreeNode _readerTreeNode = null;
        /// <summary>
        /// This is handed to plug-ins through Initialize and setVersionInformation, so changes made
        /// to it here, such as UsePinPad or Language, are seen by them. Its Applications list is
        /// filled by the worker in buildCardDirectory.
        /// </summary>
        private VersionInformation _versionInformation = null;
        /// <summary>
        /// This is set on the UI thread when a reader is chosen and set again by the worker in
        /// buildCardDirectory. Null means there is no usable card, and createCardControl and the
        /// support report return early then.
        /// </summary>
        private SmartCard _smartCard = null;
        /// <summary>
        /// This is a cached card details view. It is reset to null whenever a reader is chosen or
        /// removed, so the next root selection rebuilds it for the new card.
        /// </summary>
        private ucParamsView _ParamsView = null;
        private ucPlugIn _ucPlugIn = null;
        /// <summary>
        /// The constructor inserts this reader menu into the menu strip. Its handlers drive
        /// connecting, disconnecting and refreshing the reader list.
        /// </summary>
        private ReaderSelectMenu _selectMenu = null;

        private const uint PROCESS_API_CMD_ERROR = 0x0233;
        private const uint PROCESS_API_CMD_SIGNED = 0x004A;
        private const uint PROCESS_API_CMD_REGISTERED = 0x0049;
        private const uint PROCESS_API_CMD_VERIFIED = 0x0001;

        private ucNotify _ucNotify = null;
        /// <summary>
        /// The pause button toggles this. While it is true, updateDebugWindow drops incoming text
        /// instead of appending it.
        /// </summary>
        private bool _debugWindowPaused = false;
        /// <summary>
        /// These three icons are drawn once by check_Card on first use and then reused for the card
        /// state label.
        /// </summary>
        private Image _cardPresentImage;
        private Image _busyImage;
        private Image _idleImage;

        /// <summary>
        /// This is only read in the constructor, to decide whether the main toolbar is visible.
        /// </summary>
        private bool _showDebugWindow = true;
        private mlCardManager _lang = new mlCardManager(Languages.english);
        /// <summary>
        /// This is the modal wait form shown by Window_Load while background work runs. After each
        /// close it is replaced by the plug-in start form, when there is one, or by a new progress
        /// form.
        /// </summary>
        private Form _windowForm = new progressForm(Languages.english);
        /// <summary>
        /// This name is used to find and close the wait form among Application.OpenForms. It is set
        /// together with each new _windowForm.
        /// </summary>
        private string _WindowFormName = string.Empty;
        /// <summary>
        /// This holds the name of the connected reader. An empty string means no reader is in use,
        /// and the support report menu item is enabled only when it is non-empty.
        /// </summary>
        private string _OldReader = string.Empty;
        #endregion

        #region controls
        private System.ComponentModel.IContainer components;
        private ListView listView1;
        private System.Data.DataSet dataSet1;
        private TreeView treeView1;
        private SplitContainer splitContainer1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileMenu;
        private ToolStripMenuItem helpMenuItem;
        private ToolStripMenuItem quitMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem installerToolStripMenuItem;
        private ImageList imageList1;
        private ToolStripMenuItem writeSupportToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private SaveFileDialog saveDebugFile;
        private ToolStripMenuItem supportToolStripMenuItem;
        private ToolStripMenuItem aGBToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStrip toolStrip1;
        private ToolStripMenuItem languageToolStripMenuItem;
        private ToolStripMenuItem englishMenuItem;
        private ToolStripMenuItem germanMenuItem;
        private ToolStripMenuItem toolsMenuItem;
        private ToolStripMenuItem loadConfigurationMenuItem;
        private ToolStripMenuItem multipleCardOperationMenuItem;
        private ImageList imageList2;
        private ToolStripButton toolStripButtonWrite;
        private ToolStripButton toolStripButtonInstaller;
        private ToolStripMenuItem showConsoleMenuItem;
        private ToolStripStatusLabel toolStripStatusLabelDebug;
        /// <summary>
        /// This is enabled only after PACE succeeds on a connected contactless card.
        /// </summary>
        private ToolStripStatusLabel toolStripStatusLabel1;
        /// <summary>
        /// This is enabled when the process runs elevated.
        /// </summary>
        private ToolStripStatusLabel toolStripStatusLabel3;
        /// <summary>
        /// Its enabled state and tooltip show whether the PIN pad is used.
        /// </summary>
        private ToolStripStatusLabel pinPadToolStripStatusLabel;
        public StatusStrip statusStrip1;
        /// <summary>
        /// This shows the card state icon set by check_Card.
        /// </summary>
        private ToolStripStatusLabel cardStateToolStripStatusLabel;
        private ToolStripMenuItem showDebugWindowToolStripMenuItem;
        private ToolStripMenuItem menuItem6;
        private ToolStripMenuItem extendedLengthToolStripMenuItem;
        private ToolStripMenuItem showExtendedToolStripMenuItem;
        private ToolStripMenuItem pinPadMenuItem;
        private ToolStripStatusLabel versionToolStripStatusLabel;
        private ToolStripMenuItem certCheckMenuItem;
        private Panel panelWindow;
        private Panel lockControlPanel;
        private RichTextBox debugTextBox;
        private ToolStrip debugToolStrip;
        private ToolStripButton saveToFileToolStripButton;
        private ToolStripButton clearToolStripButton;
        private ToolStripButton pauseToolStripButton;
        private SaveFileDialog saveFileDialog1;
        #endregion

        #region initialisation
        /// <summary>
        /// The order matters. InitializeComponent must create the controls first, and the
        /// notification control and the Notify subscription must exist before initial raises its
        /// first notification. initial must also create cFactory before the reader menu is built
        /// from it. Any exception that escapes these steps is shown in a message box, and the form
        /// opens only partly set up.
        /// </summary>
        public frmCardManager()
        {
            try
            {
                InitializeComponent();

                // Unhandled UI-thread exceptions are shown as error notifications instead of
                // ending the process.
                System.Windows.Forms.Application.ThreadException += new ThreadExceptionEventHandler(ApplicationThreadException);

                // Now we are properly instantiated, connect up our message source to our UI.
                if (Helper.RunningPlatform() == Helper.Platform.Windows)
                {
                    // Suspending and at once resuming runs any pending layout before the
                    // notification control is added to the tree's panel.
                    SuspendLayout();
                    this.ResumeLayout();

                    // The notification control shares the left split panel with the tree view.
                    _ucNotify = new ucNotify(this);
                    Notify += new ShowNotifyDelegate(OnShowNotify);
                    splitContainer1.Panel1.Controls.Add(_ucNotify);
                }
                else
                {
                    // Other platforms get the same notification control without the extra layout
                    // pass.
                    _ucNotify = new ucNotify(this);
                    Notify += new ShowNotifyDelegate(OnShowNotify);
                    splitContainer1.Panel1.Controls.Add(_ucNotify);
                }

                if (Helper.RunningPlatform() == Helper.Platform.Mac)
                {
                    // On macOS, the debug window menu item is hidden, and the designer's scaling
                    // and font are replaced with fixed values before layout resumes.
                    showDebugWindowToolStripMenuItem.Visible = false;
                    AutoScaleBaseSize = new Size(0, 0);
                    AutoScaleMode = AutoScaleMode.Inherit;
                    AutoScaleDimensions = new SizeF(1F, 1.25F);
                    this.Font = new System.Drawing.Font(StringTable.GetString42(), 10F);
                    this.ResumeLayout();
                }

                toolStrip1.Visible = _showDebugWindow;
                toolStrip1.ImageList = imageList2;
            
                // initial loads the settings and the plug-in UI, marks the card state, and creates
                // cFactory and the plug-in handler. The reader menu below depends on cFactory.
                initial();

                // reader selection
                try
                {
                    // Under Mono, the reader menu is built without handlers, so choosing a reader
                    // there does not call back into this form.
                    if (HelperClass.IsRunningOnMono() == true)
                    {
                        _selectMenu = new ReaderSelectMenu(cFactory) { Language = _lang.Language };
                        HelperClass.DebugMac(StringTable.GetString43());
                    }
                    else
                    {
                        // The three handlers are this form's connect path, the teardown in
                        // _readerSelected, and a refresh of the reader list when the readers
                        // change.
                        _selectMenu = new ReaderSelectMenu(cFactory, new EventHandler<ReaderChangeArgs>(_selectMenu_ReaderSelected), new EventHandler<ReaderChangeArgs>(_readerSelected), new EventHandler<libPCSC.ReaderChangedArgs>(frmCM_ReaderChanged), _lang.Language);
                        HelperClass.DebugMac(StringTable.GetString44());
                    }
                    HelperClass.DebugMac("ReaderSelectMenu just created");
                    // Index 1 puts the reader menu right after the File menu.
                    menuStrip1.Items.Insert(1, _selectMenu);
                    HelperClass.DebugMac("ReaderSelectMenu inserted");
                }
                catch (Exception)
                {
                    HelperClass.DebugMac("Error in creating ReaderSelectMenu");
                    // A fresh factory is created before the retry. If the retry throws too, the
                    // outer catch shows the message box.
                    cFactory = new CardFactory(!HelperClass.IsRunningOnMono());
                    if (HelperClass.IsRunningOnMono() == true)
                    {
                        _selectMenu = new ReaderSelectMenu(cFactory);
                    }
                    else
                    {
                        _selectMenu = new ReaderSelectMenu(cFactory, new EventHandler<ReaderChangeArgs>(_selectMenu_ReaderSelected), new EventHandler<ReaderChangeArgs>(_readerSelected), new EventHandler<libPCSC.ReaderChangedArgs>(frmCM_ReaderChanged), _lang.Language);
                    }
                    menuStrip1.Items.Insert(1, _selectMenu);

                    // The status bar shows the error prefix and text, because the reader menu had
                    // to be rebuilt.
                    updateStatusBar(_lang.getOrNot(StringTable.GetString48()) + StringTable.GetString49() + _lang.getOrNot(StringTable.GetString50()));
                }

                // These are hidden on every platform at the end of setup, whatever the earlier
                // platform branches set.
                lockControlPanel.Visible = false;
                showDebugWindowToolStripMenuItem.Visible = false;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message); 
            }
        }

        /// <summary>
        /// The exception object itself is passed as the sender, and the notification shows only its
        /// message.
        /// </summary>
        private void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            OnShowNotify(e.Exception, new NotifyShowEventArgs(_lang.get(StringTable.GetString48()), new string[] { e.Exception.Message }, NotifyImages.Image_Error, 1000));
        }

        /// <summary>
        /// The message lines are joined and logged first, then shown as a notification on the UI
        /// thread and copied to the status bar. Under Mono, or before the notification control
        /// exists, only the log line is written.
        /// </summary>
        private void OnShowNotify(object sender, NotifyShowEventArgs e)
        {
            string text = string.Empty;
            // Each line is followed by the separator, so two lines give line1, separator, line2,
            // separator.
            foreach (string line in e.Message)
            {
                text = text + line + StringTable.GetString51();
            }
            HelperClass.DebugMac(StringTable.GetString52() + text);

            if (_ucNotify == null)
            {
                return;
            }

            if (HelperClass.IsRunningOnMono() == true)
            {
                return;
            }

            if (_ucNotify.InvokeRequired)
            {
                // Re-enters on the UI thread. The text is logged on the calling thread first, so
                // the debug line comes before the notification.
                this.Invoke(new ShowNotifyDelegate(OnShowNotify), new object[] { sender, e });
                return;
            }

            // A notification arriving while another is on screen is queued, not shown over it.
            if (_ucNotify.isShowing)
            {
                // A queued notification keeps its header, lines, image and duration.
                _ucNotify.Queue(e.Header, e.Message, e.Image, e.Duration);
            }
            else
            {
                _ucNotify.Show(e.Header, e.Message, e.Image, e.Duration);
                // Update repaints the notification at once, instead of waiting for the next paint
                // cycle.
                _ucNotify.Update();
            }

            // The status bar gets the same joined text, separators included.
            updateStatusBar(text);
        }

        /// <summary>
        /// This is public so other code can write to the status label. It does nothing under Mono.
        /// </summary>
        public void updateStatusBar(string info)
        {
            if (HelperClass.IsRunningOnMono() == false)
            {
                // The strip that owns the label decides whether marshalling is needed, because the
                // label itself is not a control.
                if (statusStrip1.InvokeRequired)
                {
                    this.Invoke(new StatusTextHandler(updateStatusBar), new object[] { info });
                    return;
                }
                toolStripStatusLabelDebug.Text = StringTable.GetString53() + info;
            }
        }

        /// <summary>
        /// This is called from the constructor, and again from _selectMenu_ReaderSelected if the
        /// version information is still missing. Any exception leaves the plug-in handler null and
        /// is reported in the status bar.
        /// </summary>
        private void initial()
        {
            // setCorrectConfig must run first, because the status labels below read the
            // _versionInformation it builds. If it left that field null, the first label line
            // throws into the catch at the end.
            try
            {
                // set configuration
                setCorrectConfig();
                // The assignment inside the condition sets Enabled and picks the tooltip in one
                // step. The same pattern is used for the PIN pad label.
                toolStripStatusLabel3.Text = (toolStripStatusLabel3.Enabled = _versionInformation.IsElevated) ? StringTable.GetString55() : StringTable.GetString54();
                pinPadToolStripStatusLabel.ToolTipText = (pinPadToolStripStatusLabel.Enabled = _versionInformation.UsePinPad) ? StringTable.GetString57() : StringTable.GetString56();

                // On Windows, the start directory's executables are stripped of their zone stream,
                // and the card icon is set from a fixed state token. Errors from either step are
                // ignored.
                if (HelperClass.IsRunningOnMono() == false)
                {
                    try
                    {
                        delete_SDCard();
                        check_Card(StringTable.GetString58());
                    }
                    catch (Exception)
                    {
                    }                   
                }

                // platform settings
                if (Helper.RunningPlatform() == Helper.Platform.Mac)
                {
                    // On macOS, the console menu item is shown and added to the Tools menu only
                    // once. The configuration tool, the multi-card tool and three status labels
                    // are hidden.
                    loadConfigurationMenuItem.Visible = false;
                    multipleCardOperationMenuItem.Visible = false;
                    showConsoleMenuItem.Visible = true;
                    if (toolsMenuItem.DropDownItems.IndexOf(showConsoleMenuItem) < 0)
                    {
                        toolsMenuItem.DropDownItems.Add(showConsoleMenuItem);
                    }

                    versionToolStripStatusLabel.Visible = false;
                    toolStripStatusLabelDebug.Visible = false;
                    cardStateToolStripStatusLabel.Visible = false;
                }
                else if (Helper.RunningPlatform() == Helper.Platform.Posix)
                {
                    loadConfigurationMenuItem.Visible = false ;
                    multipleCardOperationMenuItem.Visible = true;
                    showConsoleMenuItem.Visible = false;
                }
                else if (Helper.RunningPlatform() == Helper.Platform.Windows)
                {
                    loadConfigurationMenuItem.Visible = true;
                    multipleCardOperationMenuItem.Visible = true;
                    showConsoleMenuItem.Visible = false;
                }

                // The key readerNode is the name given to the root node in InitializeComponent.
                _readerTreeNode = treeView1.Nodes["readerNode"];

                // On a repeat call, cFactory already exists and both creation steps are skipped.
                if (cFactory == null)
                {
                    // The command line is split on single spaces, so a quoted argument with spaces
                    // becomes several tokens. The first token that matches, compared in upper
                    // case, selects the micro SD configuration.
                    string[] arguments = System.Environment.CommandLine.Split(' ');
                    foreach (string argument in arguments)
                    {
                        if (argument.ToUpper() == StringTable.GetString60())
                        {
                            // This factory uses a micro SD configuration built with an empty
                            // string, and the loop stops at the first match.
                            this.cFactory = new CardFactory(new libPCSC.pcscWrapper.microSdConfiguration(string.Empty));
                            break;
                        }

                    }
                }

                if (cFactory == null)
                {
                    // Otherwise the default factory is used. Its constructor argument is true
                    // except under Mono.
                    cFactory = new CardFactory(!HelperClass.IsRunningOnMono());
                    HelperClass.DebugMac("Created CardFactory");
                }
                if (cFactory == null)
                {
                    updateStatusBar(_lang.getOrNot(StringTable.GetString48()) + StringTable.GetString49() + _lang.get(StringTable.GetString50()));
                    HelperClass.DebugMac("CardFactory is null");
                }

                // create the plug in handler
                _plugInHandler = new plugInHandler(new EventHandler<UserControlChangedArgs>(OnUserControlChanged),new EventHandler<GlobalCardControlArgs>(OnGlobalCardControl),new EventHandler<NotifyShowEventArgs>(OnShowNotify));
            }
            catch (Exception ex)
            {              
                updateStatusBar(_lang.getOrNot(StringTable.GetString48()) + StringTable.GetString49() + ex.Message);
                HelperClass.DebugMac("initial // Exception: " + ex.Message);
                // A failed setup leaves no plug-in handler, so the tree gets no plug-in nodes
                // later.
                _plugInHandler = null;
            }
            
        }
        #endregion
        
        
        #region polymorphism
    
        /// <summary>
        /// 0x0400 is WM_USER. Its LParam is read as a pointer to a UTF-16 string and passed to
        /// check_Card, which sets the card-state icon. This is skipped under Mono, but the message
        /// is always passed on to the base handler.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (HelperClass.IsRunningOnMono() == false)
            {
                if (m.Msg == 0x0400)
                {
                    string token = System.Runtime.InteropServices.Marshal.PtrToStringUni(m.LParam);
                    check_Card(token);
                }
            }
            base.WndProc(ref m);
        }
        #endregion

        
        #region methods
        /// <summary>
        /// This is called once at start, on Windows only. The drive is found by comparing root
        /// names. For example, a start path of E:\Tools gives E:\, which matches a drive whose
        /// RootDirectory.Name is E:\.
        /// </summary>
        private void delete_SDCard()
        {
            DriveInfo[] drives = DriveInfo.GetDrives();
            string pathRoot = Path.GetPathRoot(Application.StartupPath);

            // FirstOrDefault yields null when the start path lies on no listed drive.
            DriveInfo driveInfo = drives.FirstOrDefault<DriveInfo>(d => d.RootDirectory.Name == pathRoot);

            // Only a drive whose format is exactly "FAT" qualifies. Other formats, or a start path
            // on no listed drive, return here and nothing is touched.
            bool on_drive = driveInfo != null ? driveInfo.DriveFormat == "FAT" : false;
            if (on_drive == false)
            {
                return;
            }

            DirectoryInfo directory = new DirectoryInfo(Application.StartupPath);
            FileInfo[] files = directory.GetFiles("*.exe");
            // For every .exe in the start directory, the Zone.Identifier alternate data stream is
            // removed. A read-only file has that attribute cleared first so the stream can be
            // deleted. The attribute is not restored afterwards, and the delete result is ignored.
            foreach (FileInfo done_file in files)
            {
                string ADSName = ":Zone.Identifier";

                // verify alternate data stream
                bool result;
                result = FileSystem.AlternateDataStreamExists(done_file.FullName, ADSName);
                if (result == true)
                {
                    FileAttributes attributes = File.GetAttributes(done_file.FullName);
                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        attributes &= ~FileAttributes.ReadOnly;
                        File.SetAttributes(done_file.FullName, attributes);
                    }
                    result = FileSystem.DeleteAlternateDataStream(done_file.FullName, ADSName);  
                }
            }
        }

        /// <summary>
        /// This is the Load handler. When SelectFirstNoEvent returns a reader name, the connect
        /// path is called directly with it. That call blocks in the modal wait form, so the wait
        /// form preparation and the sizing below happen only after the card tree is built.
        /// </summary>
        private void toolStripComboBoxReader_Selected(object sender, EventArgs e)
        {
            HelperClass.DebugMac("toolStripComboBoxReader_Selected is called");
            
            if (_selectMenu != null)
            {
                string reader_name = _selectMenu.SelectFirstNoEvent();
                if (reader_name != null)
                {
                    _selectMenu_ReaderSelected(this, new ReaderChangeArgs(reader_name));
                }
            }

            // The next wait form is picked by the same rules as in Close_WindowForm_thread_save.
            if (_lang != null)
            {
                if (_userInterface != null && _userInterface.getStartForm() != null)
                {
                    _windowForm = _userInterface.getStartForm();
                    _WindowFormName = _windowForm.Name;
                }
                else
                {
                    _windowForm = new progressForm(_lang.Language);
                    _WindowFormName = _windowForm.Name;
                }
            }
            else if (_userInterface != null && _userInterface.getStartForm() != null)
            {
                _windowForm = _userInterface.getStartForm(); 
                _WindowFormName = _windowForm.Name;
            }
            else
            {
                _windowForm = new progressForm(Languages.english);
                _WindowFormName = _windowForm.Name;
            }

            Rectangle screenSize = Screen.PrimaryScreen.WorkingArea;
            // Each dimension becomes the midpoint between the form and the working area, capped at
            // the screen. For example, a 1920x1040 working area and a 1100x700 form give 1510x870
            // at (205, 85), and the tree gets 1510 / 4 = 377 pixels.
            int cmWidth = this.Width >= screenSize.Width ? screenSize.Width : (screenSize.Width + this.Width) / 2;
            int cmHeigth = this.Height >= screenSize.Height ? screenSize.Height : (screenSize.Height + this.Height) / 2;
                
            this.Location = new Point((screenSize.Width - cmWidth)/ 2, (screenSize.Height - cmHeigth ) / 2); 
            this.Size = new Size( cmWidth, cmHeigth);
            splitContainer1.SplitterDistance = cmWidth / 4;
            
            // This makes the status strip lay out its labels again for the new width.
            statusStrip1.PerformLayout();
        }

        public string VersionString
        {
            get
            {
                Assembly asm = Assembly.GetAssembly(typeof(frmCardManager));
                return asm.GetName().Version.Major + StringTable.GetString68() + asm.GetName().Version.Minor + StringTable.GetString68() + asm.GetName().Version.Build + StringTable.GetString68() + asm.GetName().Version.Revision;
            }
        }

        
        /// <summary>
        /// This reads the stored settings, settles the language, loads the plug-in user interface
        /// and builds _versionInformation, then applies all of it to the menus and texts. An
        /// exception shows an error box and leaves the later steps undone, which can leave
        /// _versionInformation null.
        /// </summary>
        private void setCorrectConfig()
        {
            try
            {
                // The stored flag is the opposite of "use PIN pad", so it is negated here.
                // PinPadMenuItem_Click writes the negated value back, and the two must stay in
                // step.
                bool usePinPad = !AppParams.getParamAsBool(StringTable.GetString69(), StringTable.GetString70());
                // Extended view and extended length are read as stored, without inversion.
                bool showExtended = AppParams.getParamAsBool(StringTable.GetString69(), StringTable.GetString71());
                bool useExtendedLength = AppParams.getParamAsBool(StringTable.GetString69(), StringTable.GetString72());
                // When the certificate check setting has never been stored, it is created as true,
                // so the online check defaults to on.
                if (AppParams.hasParam(StringTable.GetString69(), StringTable.GetString73()) == false)
                {
                    AppParams.setBool(StringTable.GetString69(), StringTable.GetString73(), true);
                }
                bool onlineCertCheck = AppParams.getParamAsBool(StringTable.GetString69(), StringTable.GetString73());
                Languages activeLanguage = Languages.english;

                #region handle language settings
                // update from old settings
                if (AppParams.getParamAsBool(StringTable.GetString69(), StringTable.GetString74()) == false)
                {
                    // The copy from the application config repeats at each start until it succeeds
                    // once, because the migration flag is set only when the config held a language
                    // value.
                    if (System.Configuration.ConfigurationManager.AppSettings[StringTable.GetString75()] != null)
                    {
                        AppParams.setString(StringTable.GetString69(), StringTable.GetString75(), System.Configuration.ConfigurationManager.AppSettings[StringTable.GetString75()]);
                        AppParams.setBool(StringTable.GetString69(), StringTable.GetString74(), true);
                    }
                }

                // This must not return null, because Equals is called on it below. An exception
                // here is caught at the end of the method, and setup stops early.
                string active = AppParams.getParam(StringTable.GetString69(), StringTable.GetString75());
                // The order sets precedence. The UI culture picks German first, then a stored
                // value overrides it in either direction. Anything unmatched stays English.
                if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.Equals(StringTable.GetString76()))
                {
                    activeLanguage = Languages.german;
                }

                if (active.Equals(StringTable.GetString76(), StringComparison.OrdinalIgnoreCase))
                {
                    activeLanguage = Languages.german;
                }

                if (active.Equals(StringTable.GetString77(), StringComparison.OrdinalIgnoreCase))
                {
                    activeLanguage = Languages.english;
                }

                // Every branch other than German writes English back, so an unknown stored value
                // is normalised on the next start.
                switch (activeLanguage)
                {
                    // The chosen language is written to both AppParams and the executable's config
                    // on every start.
                    case Languages.english:
                        {
                            AppParams.setString(StringTable.GetString69(), StringTable.GetString75(), StringTable.GetString77());
                            AddOrUpdateAppSettings(StringTable.GetString75(), StringTable.GetString77());
                            break;
                        }

                    case Languages.german:
                        {
                            AppParams.setString(StringTable.GetString69(), StringTable.GetString75(), StringTable.GetString76());
                            AddOrUpdateAppSettings(StringTable.GetString75(), StringTable.GetString76());
                            break;
                        }

                    case Languages.unknown:
                        {
                            AppParams.setString(StringTable.GetString69(), StringTable.GetString75(), StringTable.GetString77());
                            AddOrUpdateAppSettings(StringTable.GetString75(), StringTable.GetString77());
                            break;
                        }

                    default:
                        {
                            AppParams.setString(StringTable.GetString69(), StringTable.GetString75(), StringTable.GetString77());
                            AddOrUpdateAppSettings(StringTable.GetString75(), StringTable.GetString77());
                            break;
                        }
                }
                #endregion

                // StartPosition is set on the wait form current at this point. A plug-in start
                // form assigned below keeps its own setting.
                _windowForm.StartPosition = FormStartPosition.CenterScreen;
                
                if (_userInterface == null)
                {
                    // Once found, the plug-in UI is kept, so later calls do not load it again.
                    _userInterface = plugInHandler.getUserInterface();
                }

                if (_userInterface != null) // if there is a plug in
                {
                    // The PIN pad default comes from the stored setting. The connect path reads it
                    // back later when the reader has a PIN pad.
                    _userInterface.PinPadDefaultUse = usePinPad;
                    if ((_userInterface.getStartForm() != null) && (_windowForm != null))
                    {
                        // A plug-in start form replaces the default progress form, which is closed
                        // first.
                        _windowForm.Close();
                        _windowForm = _userInterface.getStartForm();
                    }

                    // The version information is built only on the first call that has a plug-in.
                    // Later calls keep the existing object and its language, so only the fields
                    // set after this block are refreshed.
                    if (_versionInformation == null)
                    {
                        // The title and version numbers come from the plug-in. PIN pad, extended
                        // view and language come from the settings read above.
                        _versionInformation = new VersionInformation(_userInterface.Title, _userInterface.MajorVersion, _userInterface.MinorVersion);
                        _versionInformation.Versiontype = _userInterface.Versiontype;
                        _versionInformation.UsePinPad = usePinPad;
                        _versionInformation.ExtendedView = showExtended;
                        _versionInformation.Language = activeLanguage;
                        _versionInformation.UseAccessControl = _userInterface.useAccessControl;

                        // The language menu appears only when the plug-in offers more than one
                        // language. The check marks follow the chosen language.
                        if (_userInterface.supportedLanguages.Length > 1)
                        {
                            languageToolStripMenuItem.Visible = true;
                            englishMenuItem.Checked = _versionInformation.Language == Languages.english;
                            germanMenuItem.Checked = !englishMenuItem.Checked;
                        }
                    }
                }
                else // if there is no plug in
                {
                    // Without a plug-in, fixed test-version information is used and the PIN pad is
                    // off.
                    _versionInformation = new VersionInformation("Smart Card Test Manager", 1, 3);
                    // Without a plug-in, the version information's language is fixed to English,
                    // whatever was chosen above. This object is also rebuilt on every call.
                    _versionInformation.Language = Languages.english;
                    _versionInformation.Versiontype = VersionType.Test;
                    _versionInformation.UsePinPad = false;
                }

                // These three fields are refreshed on every call, whichever branch built the
                // object.
                _versionInformation.ExtendedLength = useExtendedLength;
                _versionInformation.OnlineCertCheck = onlineCertCheck;
                _versionInformation.IsElevated = Helper.IsProcessElevated;
                // The paths get a trailing separator, so the help document name can be appended
                // directly.
                _versionInformation.UseElevated = true;
                // The paths are based on the directory of the entry assembly, not on the current
                // directory.
                FileInfo fileInfo = new FileInfo(Assembly.GetEntryAssembly().Location);
                // For a program in C:\App with \ as the separator, this gives C:\App\<folder>\.
                _versionInformation.PathToConfig = fileInfo.DirectoryName + VersionInformation.Separator + StringTable.GetString79() + VersionInformation.Separator;
                _versionInformation.PathToDocumentation = fileInfo.DirectoryName + VersionInformation.Separator + StringTable.GetString80() + VersionInformation.Separator;
                _versionInformation.VersionString = VersionString;
                // The major and minor versions of the card library assembly are recorded for the
                // plug-ins.
                _versionInformation.LibMajorVersion = Assembly.GetAssembly(typeof(libSmartCard.SmartCard)).GetName().Version.Major; 
                _versionInformation.LibMinorVersion = Assembly.GetAssembly(typeof(libSmartCard.SmartCard)).GetName().Version.Minor;

                if (_userInterface != null)
                { 
                    // Plug-ins get the finished version information before the title, start screen
                    // and menu visibility are read from them.
                    _userInterface.setVersionInformation(_versionInformation);
                    this.Text = _userInterface.Title;
                   
                    if(_userInterface.getStartScreen() != null)
                        this.OnUserControlChanged(this, new UserControlChangedArgs(_userInterface.getStartScreen()));
                   
                    // On the first call no reader is set yet, so the support report stays disabled
                    // until a reader connects.
                    writeSupportToolStripMenuItem.Enabled = _OldReader != string.Empty;
                                            
                    // The help menu appears only when the plug-in's help document exists under the
                    // documentation path.
                    helpToolStripMenuItem.Visible = File.Exists(_versionInformation.PathToDocumentation + _userInterface.HelpDocument);
                    supportToolStripMenuItem.Visible = _userInterface.getSupportInfoForm() != null;
                    aboutToolStripMenuItem.Visible = _userInterface.getInfoForm() != null;
                    aGBToolStripMenuItem.Visible = _userInterface.getAGBForm() != null;
                }

                // setTexts(false) relabels everything without a notification. setExtendedView also
                // writes the extended view setting back to AppParams.
                _lang.Language = _versionInformation.Language;
                setTexts(false);
                setExtendedView(_versionInformation.ExtendedView);

                extendedLengthToolStripMenuItem.Checked = _versionInformation.ExtendedLength;
                pinPadMenuItem.Checked = _versionInformation.UsePinPad;
                certCheckMenuItem.Checked = _versionInformation.OnlineCertCheck;

                // The start notification goes through the Notify subscription made in the
                // constructor.
                if (Notify != null)
                {
                    Notify.Invoke(this, new NotifyShowEventArgs(_lang.getOrNot(StringTable.GetString81()), new string[] { _lang.get(StringTable.GetString82()) }, NotifyImages.Image_OK, 2000));
                }

            }
            catch (Exception ex)
            {
                // Errors are shown both in a message box and in the status bar.
                System.Windows.Forms.MessageBox.Show(ex.Message, StringTable.GetString83(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                updateStatusBar(_lang.getOrNot(StringTable.GetString48()) + StringTable.GetString49() + ex.Message);
                HelperClass.DebugMac("setCorrectConfig // Exception: " + ex.Message);

            }
        }


        /// <summary>
        /// This writes to the executable's own config file, which may fail without write access.
        /// Only configuration errors are caught, and other exceptions reach the caller.
        /// </summary>
        public static void AddOrUpdateAppSettings(string key, string value)
        {
            try
            {
                Configuration configFile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                var settings = configFile.AppSettings.Settings;
                // A missing key is added, and an existing one is overwritten.
                if (settings[key] == null)
                {
                    settings.Add(key, value);
                }
                else
                {
                    settings[key].Value = value;
                }
                // Modified mode saves only the settings that changed.
                configFile.Save(ConfigurationSaveMode.Modified);
                // Refreshing the section makes later reads of ConfigurationManager.AppSettings
                // return the new value instead of the cached one.
                ConfigurationManager.RefreshSection(configFile.AppSettings.SectionInformation.Name);
            }
            catch (ConfigurationErrorsException)
            {
                HelperClass.DebugMac("Error writing app settings");
            }
        }

        /// <summary>
        /// This handles control codes from plug-ins and from this form. It does no marshalling
        /// itself, but the wait cursor and window form helpers it calls do. Nothing happens before
        /// the plug-in handler exists.
        /// </summary>
        private void OnGlobalCardControl(object sender, libInterface.GlobalCardControlArgs e)
        {
            if (_plugInHandler == null)
            {
                return;
            }
                
            if (_readerTreeNode.Nodes == null)
            {
                return;
            }
            
            libInterface.ControlCode code = e.Event;
            switch (code)
            {
                case ControlCode.ElevatedRightsAvailableControlCode:
                    // The parameters name the plug-in node and the child key to select after the
                    // plug-in is initialised again.
                    string name = e.Params.Get(StringTable.GetString86());
                    string key = e.Params.Get(StringTable.GetString87());

                    // The plug-in's node is replaced at the same index so the tree order is kept.
                    // If Initialize fails, the node is only removed and nothing is selected.
                    if (_readerTreeNode.Nodes.IndexOfKey(name) < 0)
                    {
                        return;
                    }

                    int index = _readerTreeNode.Nodes.IndexOfKey(name);
                    _readerTreeNode.Nodes.RemoveAt(index);

                    // The plug-in is looked up by the same name that serves as its tree node key.
                    ISmartPlugIn plugIn = _plugInHandler.getPlugInByName(name);
                    if (plugIn != null)
                    {
                        if (plugIn.Initialize(_smartCard, _versionInformation) == true)
                        {
                            _readerTreeNode.Nodes.Insert(index, plugIn.TopNode);
                        }
                    }

                    if (_readerTreeNode.Nodes[name] == null)
                    {
                        return;
                    }
                    // The plug-in node is selected, then its child with the given key if there is
                    // one, and the selected node is expanded. Each selection raises AfterSelect.
                    treeView1.SelectedNode = _readerTreeNode.Nodes[name];

                    if (_readerTreeNode.Nodes[name].Nodes[key] != null)
                    {
                        treeView1.SelectedNode = _readerTreeNode.Nodes[name].Nodes[key];
                    }
                    treeView1.SelectedNode.Expand();

                    return;

                case ControlCode.PlugInChangedConfigurationControlCode:
                    // Each plug-in node is swapped between its disabled node and its top node to
                    // match the activation state. Index and count are unchanged because every
                    // removal is followed by an insert at the same position.
                    for (int i = 0; i < _readerTreeNode.Nodes.Count; i++)
                    {
                        // The node name is also the plug-in name.
                        string plg = _readerTreeNode.Nodes[i].Name;
                        ISmartPlugIn plgin = _plugInHandler.getPlugInByName(plg);
                        int ind = _readerTreeNode.Nodes.IndexOfKey(plg);
                        // A reference comparison tells whether the node now shown is the plug-in's
                        // disabled node.
                        if (plgin.DisabledNode == _readerTreeNode.Nodes[ind])
                        {
                            if (_plugInHandler.isActivated(plgin) == true)
                            {
                                _readerTreeNode.Nodes.RemoveAt(ind);
                                if (plgin.Initialize(_smartCard, _versionInformation) == true)
                                {
                                    _readerTreeNode.Nodes.Insert(ind, plgin.TopNode);
                                }
                            }
                        }
                        else
                        {
                            if (_plugInHandler.isActivated(plgin) == false)
                            {
                                _readerTreeNode.Nodes.RemoveAt(ind);
                                // A deactivated plug-in is told to deactivate before its disabled
                                // node takes the place of its top node.
                                plgin.DeActivate();
                                _readerTreeNode.Nodes.Insert(ind, plgin.DisabledNode);
                            }
                        }
                    }
                    return;

                // Window_Load closes any open wait form and then shows a new one modally, so this
                // call returns only when that form is closed.
                case ControlCode.ResetAllToIntialStateControlCode:
                    Window_Load();
                    return;
                
                case ControlCode.ResetAllControlCode:
                    // This closes the wait form and prepares the next one.
                    Close_WindowForm();
                    return;

                case ControlCode.SelectNodeControlCode:
                    // Plug-ins see the event before the extra forms are closed.
                    foreach (ISmartPlugIn plgin in _plugInHandler.getPlugIns())
                    {
                        plgin.GlobalCardControlEvent(e);
                    }
                    int formsNo;
                    // This runs backwards because closing a form removes it from OpenForms. Forms
                    // whose names match the kept names stay open.
                    for (formsNo = Application.OpenForms.Count - 1; formsNo >= 0; formsNo--)
                    {
                        // Names are compared in two ways: lower-cased against one string table
                        // entry, and exactly against FrmSignedOperationDialog.
                        if (Application.OpenForms[formsNo].Name.ToLower() != StringTable.GetString88() && Application.OpenForms[formsNo].Name != "FrmSignedOperationDialog")
                        { 
                            Application.OpenForms[formsNo].Close();
                        }
                    }
                    return;

                case ControlCode.WaitCursorStartControlCode:
                    waitCursorStart(e);
                    return;
                    
                case ControlCode.WaitCursorStopControlCode:
                    waitCursorStop(e);
                    return;
                    
                default: 
                    // Every other code, including the card removal events this form raises, is
                    // forwarded to all plug-ins.
                    foreach (ISmartPlugIn plgin in _plugInHandler.getPlugIns())
                    {
                        plgin.GlobalCardControlEvent(e);
                    }
                    return;
            }
        }

        /// <summary>
        /// This locks the toolbar, tree and content panel and shows a wait cursor. A non-empty form
        /// entry in the parameters also shows a short wait notification. waitCursorStop undoes each
        /// step.
        /// </summary>
        private void waitCursorStart(GlobalCardControlArgs e)
        {
            if (this.InvokeRequired)
            {
                CardControlHandler wait = new CardControlHandler(waitCursorStart);
                this.Invoke(wait, new object[] { e });
                return;
            }

            // An empty entry, as sent by treeViewCardManager_AfterSelect, shows no notification.
            string OpenForm = e.Params.Get(StringTable.GetString89());
            if (OpenForm != string.Empty)
                Notify.Invoke(this, new NotifyShowEventArgs(_lang.get(StringTable.GetString90()), new string[] { OpenForm }, NotifyImages.Image_Wait, 150));

            this.Cursor = Cursors.WaitCursor;
            toolStrip1.Enabled = false;
            treeView1.Enabled = false;
            panelWindow.Enabled = false;
        }

        /// <summary>
        /// This restores what waitCursorStart locked. It shows the same wait notification when the
        /// parameters carry a form entry.
        /// </summary>
        private void waitCursorStop(GlobalCardControlArgs e)
        {
            if (this.InvokeRequired)
            {
                CardControlHandler wait = new CardControlHandler(waitCursorStop);
                this.Invoke(wait, new object[] { e });
                return;
            }

            string OpenForm = e.Params.Get(StringTable.GetString89());
            if (OpenForm != string.Empty)
                Notify.Invoke(this, new NotifyShowEventArgs(_lang.get(StringTable.GetString90()), new string[] { OpenForm }, NotifyImages.Image_Wait, 150));

            this.Cursor = Cursors.Default;
            toolStrip1.Enabled = true;
            treeView1.Enabled = true;
            panelWindow.Enabled = true;
        }

        /// <summary>
        /// This tears down the card state on the UI thread. It is called by the reader menu, by the
        /// connect path on failure and by the worker when no card is connected, and it ignores both
        /// arguments.
        /// </summary>
        private void _readerSelected(object sender, ReaderChangeArgs e)
        {
            if (this.InvokeRequired)
            {
                ReaderChangedHandler readerSelect = new ReaderChangedHandler(_readerSelected);
                this.Invoke(readerSelect, new object[] { sender, e });
                return;
            }

            // Plug-in toolbar items and the two fixed buttons are removed. triggerEvokeCallback
            // adds the fixed buttons back on the next connect.
            toolStrip1.Items.Clear();
            // The wait form is closed before the card is dropped. The tree is then rebuilt to the
            // empty reader state, and plug-ins get a removal event naming the reader that was
            // active.
            Close_WindowForm();

            // Dropping the cached view gives the next card a fresh details panel.
            _ParamsView = null;
            // A new list is created rather than cleared, so a plug-in holding the old list keeps
            // its contents.
            _versionInformation.Applications = new List<Applications>();
            if (_smartCard != null)
            {
                _smartCard.DisConnect();
                _smartCard = null;
            }

            createDirectoryTree();
            // The removal event reaches every plug-in through the default branch of
            // OnGlobalCardControl. It is sent before _OldReader is cleared, so plug-ins still get
            // the old name.
            this.OnGlobalCardControl(this, GlobalCardControlArgs.CardRemovedControlCode(StringTable.GetString91(), _OldReader));
            _OldReader = string.Empty;
            writeSupportToolStripMenuItem.Enabled = false;

            toolStripStatusLabel1.Enabled = false;

            // Without a card there is no PIN pad, so both the flag and the menu item are turned
            // off.
            _versionInformation.UsePinPad = false;
            pinPadMenuItem.Visible = false;
        }

        private void frmCM_ReaderChanged(object sender, libPCSC.ReaderChangedArgs e)
        {
            if (this.InvokeRequired)
            {
                // The reader list is refreshed on the UI thread. The event arguments are not used.
                this.Invoke(new MethodInvoker(_selectMenu.updateItems));
                return;
            }

            _selectMenu.updateItems();
        }

        /// <summary>
        /// This is the connect path, run on the UI thread. It resets the tree, connects, tries PACE
        /// where the card calls for it, then starts the tree build in the background and waits in
        /// the modal form. The finally block sets the PIN pad state even when connecting failed.
        /// </summary>
        private void _selectMenu_ReaderSelected(object sender, ReaderChangeArgs e)
        {
            HelperClass.DebugMac("_selectMenu_ReaderSelected called");
            
            if (this.InvokeRequired)
            {
                HelperClass.DebugMac("_selectMenu_ReaderSelected invoke required");
                ReaderChangedHandler readerSelect = new ReaderChangedHandler(_selectMenu_ReaderSelected);
                this.Invoke(readerSelect, new object[] { sender, e });
                return;
            }

            try
            {
                // This happens when setup failed at start. initial is run again so there is
                // version information and a plug-in handler to work with.
                if (_versionInformation==null)
                {
                    initial();
                }
                // The reader name becomes both the tree root text and the current reader. A
                // non-empty _OldReader is what enables the support report.
                _OldReader = _readerTreeNode.Text = e.Reader;
                // The old reader's plug-in nodes and application list are dropped before
                // connecting.
                _readerTreeNode.Nodes.Clear();

                treeView1.SelectedNode = null;
                _versionInformation.Applications.Clear();
                _ParamsView = null;

                try
                {
                    // The previous card is disconnected first. Errors are ignored so that a failed
                    // disconnect does not stop the new connection.
                    if (_smartCard != null)
                    {
                        try
                        {
                            HelperClass.DebugMac(StringTable.GetString94());
                            _smartCard.DisConnect();
                        }
                        catch (Exception)
                        {
                        }
                    }

                    HelperClass.DebugMac("_selectMenu_ReaderSelected connecting to reader");
                    // This connection is used for the PIN pad and PACE checks. buildCardDirectory
                    // connects again on the worker.
                    _smartCard = cFactory.Connect(_OldReader);
                    // The PIN pad state is first taken from the reader's verify capability, and
                    // the finally block recomputes it.
                    _versionInformation.UsePinPad = _smartCard.SupportsVerifyPinPad;

                    pinPadToolStripStatusLabel.ToolTipText = (pinPadToolStripStatusLabel.Enabled = _versionInformation.UsePinPad) ? StringTable.GetString57() : StringTable.GetString56();
                    // The PACE icon starts disabled for each new reader.
                    toolStripStatusLabel1.Enabled = false;

                    // On a contactless reader with a version 3.4 or 3.5 card, PACE is attempted
                    // with both parameters set to 6. If it fails or is not supported, the status
                    // icon stays disabled and a warning is shown.
                    if (cFactory.isContactless(_OldReader) == true && _smartCard.getMajorVersion(_OldReader) == 3)
                    {
                        if ((_smartCard.getMinorVersion(_OldReader) == 4) || (_smartCard.getMinorVersion(_OldReader) == 5))
                        {
                            if (_smartCard.SupportsPACE == true)
                            {
                                toolStripStatusLabel1.Enabled = (UIFunctions.doPace(_smartCard, 6, 6) == UIFunctions.LoginReturn.OK);
                            }

                            if (toolStripStatusLabel1.Enabled == false)
                            {
                                // The warning is modal, so the tree build does not start until it
                                // is dismissed.
                                MessageBox.Show(StringTable.GetString96(), StringTable.GetString97(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }

                    if (cFactory.isContactless(_OldReader) == true && _smartCard.getMajorVersion(_OldReader) == 3 && _smartCard.getMinorVersion(_OldReader) == 5)
                    {
                        if (_smartCard.SupportsPACE == true)
                        {
                            toolStripStatusLabel1.Enabled = (UIFunctions.doPace(_smartCard, 6, 6) == UIFunctions.LoginReturn.OK);
                        }

                        if (toolStripStatusLabel1.Enabled ==false)
                        {
                            MessageBox.Show(StringTable.GetString96(), StringTable.GetString97(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }

                    HelperClass.DebugMac("_selectMenu_ReaderSelected about to seach card directory");
                    // The delegate wraps buildCardDirectory so it can be started with BeginInvoke.
                    RefreshHandler action = new RefreshHandler(buildCardDirectory);
                    // buildCardDirectory runs on a thread-pool thread. Window_Load then shows the
                    // wait form modally and blocks here until GlobalEvokeCallback closes it when
                    // the build finishes. Delegate BeginInvoke works only on .NET Framework.
                    action.BeginInvoke(new AsyncCallback(GlobalEvokeCallback), null);
                    Window_Load();
                }
                catch (Exception)
                {
                    // Any failure while connecting or checking PACE is handled like a card
                    // removal. The tree is cleared, plug-ins are told, and the reader is
                    // forgotten.
                    _readerSelected(sender, e);
                }

                // Selecting the root raises AfterSelect. That shows the card details when a card
                // is connected, or the plug-in start screen otherwise.
                treeView1.SelectedNode = _readerTreeNode;
                _readerTreeNode.Expand();
            }
            finally
            {
                // This always runs, and it recomputes the PIN pad state from the connected card.
                // With a PACE tunnel, the PIN pad is used and the menu item stays hidden. With a
                // PIN pad reader, the plug-in decides whether the user can change it, and without
                // a plug-in it defaults to on.
                writeSupportToolStripMenuItem.Enabled = _OldReader != string.Empty;
                pinPadMenuItem.Visible = false;

                _versionInformation.UsePinPad = false;

                if (_smartCard != null)
                {
                    if (_smartCard.PaceTunnel == true)
                    {
                        _versionInformation.UsePinPad = true;
                    }                    
                    else if (_smartCard.SupportsVerifyPinPad == true)
                    {
                        pinPadMenuItem.Visible = true;

                        if (_userInterface != null)
                        {
                            pinPadMenuItem.Visible = _userInterface.PinPadCanEdit;
                            pinPadMenuItem.Checked = _userInterface.PinPadDefaultUse;
                        }
                        else
                        {
                            pinPadMenuItem.Checked = true;
                        }

                        _versionInformation.UsePinPad = pinPadMenuItem.Checked;
                    }
                }
            }
        }
        
        /// <summary>
        /// Called from the worker thread, so this marshals to the UI thread before touching the
        /// tree.
        /// </summary>
        private void addNode(TreeNode value)
        {
            if (this.InvokeRequired)
            {
                TreeNodeHandler submit = new TreeNodeHandler(addNode);
                this.Invoke(submit, new object[] { value });
                return;
            }

            _readerTreeNode.Nodes.Add(value);
        }

        /// <summary>
        /// A plug-in without toolbar items passes null, and that is ignored.
        /// </summary>
        private void addItems(ToolStripItem[] result)
        {
            if (result != null)
            {
                if (this.InvokeRequired)
                {
                    ToolStripItemsHandler submitStrip = new ToolStripItemsHandler(addItems);
                    this.Invoke(submitStrip, new object[] { result });
                    return;
                }
                // Items are appended after the two fixed buttons that triggerEvokeCallback put
                // back.
                toolStrip1.Items.AddRange(result);
            }
        }

        /// <summary>
        /// The worker calls this right after connecting. Invoke waits for the UI thread, so the
        /// toolbar is reset before any plug-in items are added.
        /// </summary>
        private void triggerEvokeCallback()
        {
            if (this.InvokeRequired)
            {
                RefreshHandler callback = new RefreshHandler(triggerEvokeCallback);
                this.Invoke(callback);
                return;
            }
            // The toolbar is reset to the two fixed buttons before plug-ins add their own items.
            toolStrip1.Items.Clear();
            toolStrip1.Items.Add(toolStripButtonInstaller);
            toolStrip1.Items.Add(toolStripButtonWrite);
        }
      
        private bool isElevated()
        {
            return Helper.IsProcessElevated;
        }

        /// <summary>
        /// This is the worker body started by _selectMenu_ReaderSelected. It connects, fills the
        /// application list and version numbers, adds plug-in nodes and toolbar items through the
        /// marshalling helpers, and reports the result by notification. Failures leave _smartCard
        /// null. The completion callback closes the wait form, not this method.
        /// </summary>
        private void buildCardDirectory()
        {
            HelperClass.DebugMac("buildCardDirectory called");
            try
            {
                // This reconnects on the worker thread, replacing the card object set by the
                // caller. Every UI change from here goes through the Invoke-wrapping helpers.
                _smartCard = cFactory.Connect(_OldReader);
                triggerEvokeCallback();

                if ((_smartCard != null) && (_smartCard.Connected == true))
                {
                    HelperClass.DebugMac("buildCardDirectory about to list card content");

                    // Both the card's applications and its additional ones are appended to the
                    // shared list, which the caller emptied or replaced before starting.
                    Applications[] apps = _smartCard.ListApplications();
                    if (apps != null)
                    {
                        _versionInformation.Applications.AddRange(apps);
                    }
                    
                    apps = _smartCard.getAdditionalApplications();
                    if (apps != null)
                    {
                        _versionInformation.Applications.AddRange(apps);
                    }

                    // The version numbers read without a reader name are stored for the plug-ins.
                    // The two log lines compare them with the values read for the reader.
                    _versionInformation.TcosMajorVersion = _smartCard.getMajorVersion();
                    _versionInformation.TcosMinorVersion = _smartCard.getMinorVersion();

                    HelperClass.DebugMac(StringTable.GetString101() + _versionInformation.TcosMajorVersion.ToString() + StringTable.GetString51() + _versionInformation.TcosMinorVersion.ToString());

                    HelperClass.DebugMac(StringTable.GetString101() + _smartCard.getMajorVersion(_OldReader).ToString() + StringTable.GetString51() + _smartCard.getMinorVersion(_OldReader).ToString());

                    // Plug-ins are loaded for every card except a contactless 3.4 card without a
                    // PACE tunnel. In that case only a debug line is written.
                    if ((cFactory.isContactless(_OldReader) == true && _smartCard.getMajorVersion(_OldReader) == 3 && _smartCard.getMinorVersion(_OldReader) == 4) == false || _smartCard.PaceTunnel == true)
                    {
                        HelperClass.DebugMac("buildCardDirectory about to check whether _plugInHandler is null");
                        if (_plugInHandler != null)
                        {
                            HelperClass.DebugMac("buildCardDirectory _plugInHandler is not null");
                            // Plug-ins are visited in the order the handler returns them, and that
                            // becomes the tree order.
                            ISmartPlugIn[] plugIns = _plugInHandler.getPlugIns();
                            if (plugIns != null)
                            {
                                HelperClass.DebugMac("buildCardDirectory plug-ins are inserted");
                                foreach (ISmartPlugIn libraryPlugIn in plugIns)
                                {
                                    // Plug-ins that need elevated rights are left out of the tree
                                    // entirely unless the process is elevated.
                                    if ((libraryPlugIn.NeedsElevatedRights == false) || (this.isElevated() == true))
                                    {
                                        // The disabled node is the default. An activated plug-in
                                        // whose Initialize fails is marked inactive and still
                                        // shows its disabled node.
                                        TreeNode libNode = libraryPlugIn.DisabledNode;
                                        // Only plug-ins that the handler marks as activated are
                                        // initialised with the card and the version information.
                                        if (_plugInHandler.isActivated(libraryPlugIn) == true)
                                        {
                                            if (libraryPlugIn.Initialize(_smartCard, _versionInformation) == true)
                                            {
                                                libNode = libraryPlugIn.TopNode;
                                                // Toolbar items are added only for plug-ins that
                                                // initialised.
                                                addItems(libraryPlugIn.Items);
                                            }
                                            else
                                            {
                                                // The handler records the plug-in as inactive,
                                                // matching the disabled node the tree shows for it.
                                                _plugInHandler.setState(libraryPlugIn, false);
                                            }
                                        }

                                        // A plug-in without a node for its state adds nothing to
                                        // the tree.
                                        if (libNode != null)
                                        {
                                            addNode(libNode);
                                        }
                                    }
                                }

                            }
                        }
                    }
                    else
                    {
                        HelperClass.DebugMac(StringTable.GetString105());
                    }
                  
                    // Success is reported whenever the card was connected, whether or not plug-ins
                    // were loaded.
                    if (Notify != null)
                    {
                        Notify.Invoke(this, new NotifyShowEventArgs(_lang.getOrNot(StringTable.GetString81()), new string[]{_lang.getOrNot(StringTable.GetString106())}, NotifyImages.Image_OK, 2000));
                    }
                }
                else
                {
                    HelperClass.DebugMac("buildCardDirectory for some reason _smartCard is null or not connected");
                    if (Notify != null)
                    {
                        Notify.Invoke(this, new NotifyShowEventArgs(_lang.getOrNot(StringTable.GetString48()),new string[]{ _lang.getOrNot(StringTable.GetString108()) }, NotifyImages.Image_Error, 2000));
                    }
                    // Called from the worker thread with null arguments. _readerSelected marshals
                    // itself to the UI thread and does not read the arguments.
                    _readerSelected(null, null);
                }                    
            }
            catch (Exception ex)
            {
                HelperClass.DebugMac("buildCardDirectory // Exception: " + ex.Message + StringTable.GetString51() + ex.StackTrace);
                updateStatusBar(_lang.getOrNot(StringTable.GetString48()) + StringTable.GetString49() + ex.Message);
                if (Notify != null)
                {
                    Notify.Invoke(this, new NotifyShowEventArgs(_lang.getOrNot(StringTable.GetString48()), new string[] { ex.Message }, NotifyImages.Image_Error, 2000));
                }
                // With _smartCard null, createCardControl and the support report do nothing. Nodes
                // already added stay in the tree.
                _smartCard = null;                
            }
        }

        /// <summary>
        /// This shows the card details panel for the root node. The panel is built once per card
        /// from the card's number, type, chip, ATR, memory and version. Later selections only
        /// update its language.
        /// </summary>
        private void createCardControl()
        {
            try
            {
                if (_smartCard == null)
                {
                    return;
                }

                if (_ParamsView == null)
                {
                    // The view gets its own language object in the current language.
                    _ParamsView = new ucParamsView(StringTable.GetString110(), new mlCardManager(_lang.Language));
                    _ParamsView.addKey(StringTable.GetString111(), _smartCard.getCardNumber());
                    _ParamsView.addKey(StringTable.GetString112(), _smartCard.getCardType());
                    _ParamsView.addKey(StringTable.GetString113(), _smartCard.getChipType());
                    _ParamsView.addKey(StringTable.GetString114(), _smartCard.getATRAsString());
                    if (_smartCard.getMajorVersion() > 2)
                    {
                        // Free and total memory are read only for cards with a major version above
                        // 2.
                        _ParamsView.addKey(StringTable.GetString115(), _smartCard.getFreeMem().ToString() + StringTable.GetString116());
                        _ParamsView.addKey(StringTable.GetString117(), _smartCard.getMemSize().ToString() + StringTable.GetString116());
                    }

                    // Cards not flagged as TCOS get a fixed text instead of version numbers.
                    if (_smartCard.TCOS)
                    {
                        _ParamsView.addKey(StringTable.GetString118(), _smartCard.getMajorVersion().ToString() + StringTable.GetString119() + _smartCard.getMinorVersion().ToString());
                    }
                    else
                    {
                        _ParamsView.addKey(StringTable.GetString118(), StringTable.GetString120());
                    }
                }
                else
                {
                    _ParamsView.updateLanguage(_lang.Language);
                }

                // Showing the view goes through the same path as plug-in screens and replaces
                // whatever the panel held.
                this.OnUserControlChanged(this, new UserControlChangedArgs(_ParamsView));
            }
            catch (Exception x)
            {
                this.updateStatusBar(_lang.getOrNot(StringTable.GetString48()) + StringTable.GetString49() + x.Message);
            }
        }

        /// <summary>
        /// This passes the extended view flag to each control in the content panel that derives
        /// from ucLanguage.
        /// </summary>
        private void setExtended(bool value)
        {
            foreach (System.Windows.Forms.Control control in panelWindow.Controls)
            {
                try
                {
                    Type objType = control.GetType();

                    // This walks up the type chain and stops at the first type whose base is
                    // Control. A control counts as ucLanguage only if some type below that point
                    // derives directly from ucLanguage. A control deriving straight from Control
                    // is skipped. Exceptions are swallowed per control so one failing control does
                    // not stop the rest.
                    while (objType.BaseType != typeof(System.Windows.Forms.Control))
                    {
                        if (objType.BaseType == typeof(ucLanguage))
                        {
                            ((ucLanguage)control).updateExtended(value);
                            break;
                        }
                        objType = objType.BaseType;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// This relabels everything and shows the language-changed notification. It is used when
        /// the user switches language.
        /// </summary>
        private void setTexts()
        {
            setTexts(true);
        }

        /// <summary>
        /// This relabels the menus and dialogs, then the content controls, the plug-ins and the
        /// plug-in UI. It then optionally notifies, adjusts the title and shows the version in the
        /// status bar.
        /// </summary>
        private void setTexts(bool showNotify)
        {
            fileMenu.Text = _lang.get(StringTable.GetString121());
            languageToolStripMenuItem.Text = _lang.get(StringTable.GetString122());
            englishMenuItem.Text = _lang.get(StringTable.GetString123());
            germanMenuItem.Text = _lang.get(StringTable.GetString124());
            pinPadMenuItem.Text = _lang.get(StringTable.GetString125());
            writeSupportToolStripMenuItem.Text = _lang.get(StringTable.GetString126());
            quitMenuItem.Text = _lang.get(StringTable.GetString127());
            helpMenuItem.Text = _lang.get(StringTable.GetString128());
            aboutToolStripMenuItem.Text = _lang.get(StringTable.GetString129());
            installerToolStripMenuItem.Text = _lang.get(StringTable.GetString130());
            supportToolStripMenuItem.Text = _lang.get(StringTable.GetString131());
            aGBToolStripMenuItem.Text = _lang.get(StringTable.GetString132());
            saveDebugFile.Title = _lang.get(StringTable.GetString133());
            showConsoleMenuItem.Text = _lang.get(StringTable.GetString134());
            loadConfigurationMenuItem.Text = _lang.get(StringTable.GetString135());
            multipleCardOperationMenuItem.Text = _lang.get(StringTable.GetString136());
            showExtendedToolStripMenuItem.Text = _lang.get(StringTable.GetString137());
            toolStripButtonWrite.Text = _lang.get(StringTable.GetString138());
            extendedLengthToolStripMenuItem.Text = _lang.get(StringTable.GetString139());
            menuItem6.Text = _lang.get(StringTable.GetString140());
            certCheckMenuItem.Text = _lang.get(StringTable.GetString141());

            // The root node is relabelled only while no reader is connected, because otherwise it
            // shows the reader name.
            if ((treeView1.Nodes["readerNode"] != null) && (_OldReader == string.Empty))
            {
                treeView1.Nodes["readerNode"].Text = _lang.get(StringTable.GetString142());
            }

            // The shared UIlanguage setting is updated before the controls relabel themselves.
            UIlanguage.set(_lang.Language);

            foreach (System.Windows.Forms.Control control in panelWindow.Controls)
            {
                try
                {
                    Type objType = control.GetType();

                    // This uses the same base-type walk as setExtended. Only controls with
                    // ucLanguage in their chain get the new language, and one failure does not
                    // stop the loop.
                    while (objType.BaseType != typeof(System.Windows.Forms.Control))
                    {
                        if (objType.BaseType == typeof(ucLanguage))
                        {
                            ((ucLanguage)control).updateLanguage(_lang.Language);
                            break;
                        }
                        objType = objType.BaseType;
                    }
                }
                catch (Exception)
                {
                }
            }

            // Plug-ins relabel themselves after the form's own texts are set.
            if (_plugInHandler != null)
            {
                foreach (ISmartPlugIn plugIn in _plugInHandler.getPlugIns())
                {
                    plugIn.updateLanguage();
                }
            }

            if (_userInterface != null)
            {
                _userInterface.updateLanguage(_lang.Language);
            }

            if (showNotify == true)
            {
                Notify.Invoke(this, new NotifyShowEventArgs(_lang.getOrNot(StringTable.GetString81()),new string[]{ _lang.get(StringTable.GetString143())}, NotifyImages.Image_OK, 2000));
            }
            
            // A suffix is added to the title unless the version string ends with that separator
            // string. Each call appends it, so callers set the plain title first.
            if (_versionInformation.VersionString.EndsWith(StringTable.GetString119())==false)
            {
                this.Text = this.Text + _lang.getOrNot(StringTable.GetString144());
            }

            // The status label shows a fixed prefix followed by the version string.
            versionToolStripStatusLabel.Text = StringTable.GetString145() + _versionInformation.VersionString;
        }


        /// <summary>
        /// This resets the tree to the no-card state and shows the plug-in start screen, or an
        /// empty panel when there is no plug-in. It marshals itself to the UI thread.
        /// </summary>
        private void createDirectoryTree()
        {
            try
            {
                if (treeView1.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(createDirectoryTree));
                    return;
                }

                // delete tree
                _readerTreeNode.Nodes.Clear();
                // Clearing the selection means the next selection of the root raises AfterSelect
                // again.
                treeView1.SelectedNode = null;
                if (_lang != null)
                {
                    _readerTreeNode.Text = _lang.get(StringTable.GetString142());
                }

                if (_userInterface != null)
                {
                    this.OnUserControlChanged(this, new UserControlChangedArgs(_userInterface.getStartScreen()));
                }
                else
                {
                    // A null argument makes OnUserControlChanged clear the panel and fall back to
                    // the start screen. There is none here, so the panel stays empty.
                    this.OnUserControlChanged(this, null);
                }
            }
            catch (Exception ex)
            {
                this.updateStatusBar(_lang.getOrNot(StringTable.GetString48()) + StringTable.GetString49() + ex.Message);
            }
          }
       
        #endregion
        
        #region events
        /// <summary>
        /// This is the single entry point for replacing the content panel. Plug-ins, the help,
        /// plug-in and details views, and this form all use it.
        /// </summary>
        private void OnUserControlChanged(object sender, UserControlChangedArgs e)
        {
            if (this.InvokeRequired)
            {
                UserControlChangedDelegate count = new UserControlChangedDelegate(OnUserControlChanged);
                this.Invoke(count, new object[] { sender, e });
                return;
            }

            try
            {
                // The panel is emptied first, so only one content control is shown at a time. Null
                // arguments fall back to the plug-in start screen.
                panelWindow.Controls.Clear();
                if (e != null)
                {
                    if (e.NewControl != null)
                    {
                        this.AddUC(e.NewControl);
                    }
                }
                else
                {
                    if (_userInterface != null)
                    {
                        this.OnUserControlChanged(this, new UserControlChangedArgs(_userInterface.getStartScreen()));
                    }
                }
            }
            catch (Exception exception)
            {
                this.updateStatusBar(_lang.getOrNot(StringTable.GetString48()) + StringTable.GetString49() + exception.Message);
            }
        }

        /// <summary>
        /// This places a control in the content panel. The marshalling check is made on the new
        /// control, but the call is sent through this form.
        /// </summary>
        private void AddUC(System.Windows.Forms.UserControl newControl)
        {
            if (newControl != null)
            {
                if (newControl.InvokeRequired)
                {
                    UserControlHandler addControl = new UserControlHandler(AddUC);
                    this.Invoke(addControl, new object[] { newControl });
                    return;
                }

                // Setting Parent adds the control to the panel. Fill docking makes it take the
                // whole content area.
                newControl.Parent = panelWindow;
                newControl.Dock = DockStyle.Fill;
                newControl.Focus();
            }
        }

        /// <summary>
        /// This walks the tree depth first and resets children before their parent.
        /// </summary>
        private void resetColor(TreeNodeCollection tnc)
        {
            foreach (TreeNode tn in tnc)
            {
                if (tn.Nodes.Count > 0)
                {
                    this.resetColor(tn.Nodes);
                }
                // Every node at every depth is reset to black on white before a new selection is
                // handled.
                tn.BackColor = Color.White;
                tn.ForeColor = Color.Black;
            }
        }


        private void treeViewCardManager_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // The wait state is started here and always ended in finally, including on the
                // early return when no reader node exists.
                waitCursorStart(GlobalCardControlArgs.WaitCursorStart(string.Empty));
                
                panelWindow.Controls.Clear();
                if (_readerTreeNode == null)
                {
                    return;
                }

                resetColor(treeView1.Nodes);
                // Only the root node is handled here. It shows the card details when a card is
                // connected, or the start screen when there is none.
                if (e.Node.Name == _readerTreeNode.Name)
                {
                    if (_smartCard == null)
                    {
                        if (_userInterface != null)
                        {
                            OnUserControlChanged(this, new UserControlChangedArgs(_userInterface.getStartScreen()));
                        }
                    }
                    else
                    {
                        createCardControl();
                    }
                }
                
                // Every selected node, the root included, is also passed to the plug-in handler.
                if (_plugInHandler != null)
                {
                    _plugInHandler.NodeSelected(e.Node);
                }

                return;
            }
            catch(Exception ex)
            {
                this.updateStatusBar(_lang.getOrNot(StringTable.GetString48()) + StringTable.GetString49() + ex.Message);
            }
            finally
            {
                waitCursorStop(GlobalCardControlArgs.WaitCursorStop(string.Empty));
            }
        }

        private void onFormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Plug-ins are told the card was removed, with an empty reader name, before the
                // factory is cleaned up and the card disconnected. All failures are ignored so
                // closing is never blocked.
                OnGlobalCardControl(this, GlobalCardControlArgs.CardRemovedControlCode(StringTable.GetString91(), string.Empty)); 
                if (cFactory != null)
                {
                    cFactory.CleanUp();
                }
                if (_smartCard != null)
                {
                    _smartCard.DisConnect();
                }

                Close_WindowForm();
            }
            catch (Exception)
            {
            }         
        }

        /// <summary>
        /// This applies the chosen language to every part that keeps its own copy, stores it in
        /// both settings stores and relabels the form. The language menu is made visible only in
        /// setCorrectConfig's plug-in branch, and that is what puts a plug-in UI behind the
        /// unchecked calls here.
        /// </summary>
        private void switchToLanguage(Languages lang)
        {
            _versionInformation.Language = lang;
            _lang.Language = lang;
            _plugInHandler.SetLanguage(lang);
            _selectMenu.Language = lang;
            MessageBoxes.setLanguage(lang);
           
            if (lang == Languages.german)
            {
                englishMenuItem.Checked = false;
                germanMenuItem.Checked = true;
                AppParams.setString(StringTable.GetString69(), StringTable.GetString75(), StringTable.GetString76());
                AddOrUpdateAppSettings(StringTable.GetString75(), StringTable.GetString76());
            }
            else
            {
                englishMenuItem.Checked = true;
                germanMenuItem.Checked = false;
                AppParams.setString(StringTable.GetString69(), StringTable.GetString75(), StringTable.GetString77());
                AddOrUpdateAppSettings(StringTable.GetString75(), StringTable.GetString77()); 
            }

            // The title is read back from the plug-in after it receives the new language.
            _userInterface.setVersionInformation(_versionInformation);
            this.Text = _userInterface.Title;
            setTexts();
        }

        private void englishMenuItem_Click(object sender, EventArgs e)
        {           
            switchToLanguage(Languages.english);
        }

        private void germanMenuItem_Click(object sender, EventArgs e)
        {
            switchToLanguage(Languages.german);
        }

        /// <summary>
        /// Application.Exit raises FormClosing, so onFormClosing still disconnects the card.
        /// </summary>
        private void quitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// The plug-in's info form is shown modally. The menu item is visible only when the plug-in
        /// has one.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_userInterface != null)
                {
                    Form infoForm = _userInterface.getInfoForm();
                    if (infoForm != null)
                    {
                        infoForm.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                updateStatusBar(_lang.getOrNot(StringTable.GetString48()) + StringTable.GetString49() + ex.Message);
            }
        }

        private void installerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // A new installer view is built on each click and subscribed, so it can switch the
                // content panel itself.
                _ucPlugIn = new ucPlugIn(_plugInHandler, _versionInformation, new mlCardManager(_lang.Language));
                _ucPlugIn.UserControlChanged += new EventHandler<UserControlChangedArgs>(OnUserControlChanged);
                treeView1.SelectedNode = null;
                OnUserControlChanged(this, new UserControlChangedArgs(_ucPlugIn));
            }
            catch (Exception ex)
            {
                updateStatusBar(_lang.getOrNot(StringTable.GetString48()) + StringTable.GetString49() + ex.Message);
            }
        }

        private void writeSupportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Without a card there is nothing to report, so nothing happens.
                if (_smartCard == null)
                {
                    return;
                }

                writeSupportDelegate doIt = new writeSupportDelegate(createDebugXML);
                // createDebugXML runs in the background while the modal wait form is shown. The
                // callback closes that form, so EndInvoke is reached only after the work is done,
                // and any exception it threw is rethrown there.
                IAsyncResult res = doIt.BeginInvoke(new AsyncCallback(GlobalEvokeCallback), null);
                
                Window_Load();

                XmlNode node = doIt.EndInvoke(res);
                if (node == null)
                {
                    if (Notify != null)
                    {
                        Notify.Invoke(this, new NotifyShowEventArgs(_lang.getOrNot(StringTable.GetString48()),new string[]{ _lang.get(StringTable.GetString146())}, NotifyImages.Image_Error, 2000));
                    }
                }
                else
                {
                    string path = showSaveDialog(_lang.get(StringTable.GetString147()));

                    // A cancelled dialog returns an empty path, and then nothing is written.
                    if (path != string.Empty)
                    {
                        // A null encoding makes XmlTextWriter write UTF-8 without an XML
                        // declaration.
                        XmlTextWriter textWriter = new XmlTextWriter(path, null);
                        node.WriteTo(textWriter);
                        textWriter.Close();
                        if (Notify != null)
                        {
                            Notify.Invoke(this, new NotifyShowEventArgs(_lang.getOrNot(StringTable.GetString81()), new string[]{ _lang.get(StringTable.GetString148())}, NotifyImages.Image_OK, 2000));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (Notify != null)
                {
                    Notify.Invoke(this, new NotifyShowEventArgs(_lang.getOrNot(StringTable.GetString48()),new string[]{ ex.Message}, NotifyImages.Image_Error, 2000));
                }

                updateStatusBar(_lang.getOrNot(StringTable.GetString48()) + StringTable.GetString49() + ex.Message); 
            }
        }

        /// <summary>
        /// This runs on the thread-pool thread when the background work ends. Close_WindowForm
        /// marshals to the UI thread, which is inside ShowDialog's message loop and so handles the
        /// call, ending the modal wait. Errors are ignored.
        /// </summary>
        private void GlobalEvokeCallback(System.IAsyncResult ar)
        {
            try
            {
                Close_WindowForm();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This closes the wait form from any thread. Nothing happens while no wait form has been
        /// assigned.
        /// </summary>
        private void Close_WindowForm()
        {
            if(_windowForm != null)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(Close_WindowForm));
                    return;
                }
                Close_WindowForm_thread_save();
            }
        }

        /// <summary>
        /// This closes every open form that has the wait form's name, then prepares the next wait
        /// form. It must run on the UI thread, and Close_WindowForm gets it there.
        /// </summary>
        private void Close_WindowForm_thread_save()
        {
            try
            {
                FormCollection ActiveForms = System.Windows.Forms.Application.OpenForms;
                // This also runs backwards because closing shrinks the collection. Every open form
                // whose name matches the current window form name, compared case-insensitively, is
                // closed.
                for (int formsNo = ActiveForms.Count - 1; formsNo >= 0; formsNo--)
                {
                    Form iterate = ActiveForms[formsNo];
                    if (iterate.Name.ToLower() == _WindowFormName.ToLower())
                    {
                        iterate.Close();
                    }
                }

                // The check is repeated because this method is also called directly from
                // Window_Load and from its catch.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(Close_WindowForm));
                    return;
                }

                // After closing, a fresh window form is prepared for the next Window_Load. The
                // plug-in start form is preferred, otherwise a new progress form in the current
                // language is used. Any exception is swallowed.
                if (_lang != null)
                {
                    if (_userInterface != null && _userInterface.getStartForm() != null)
                    {
                        _windowForm = _userInterface.getStartForm();
                        _WindowFormName = _windowForm.Name;
                    }
                    else
                    {
                        _windowForm = new progressForm(_lang.Language);
                        _WindowFormName = _windowForm.Name;
                    }
                }
                else if (_userInterface != null && _userInterface.getStartForm() != null)
                {
                    _windowForm = _userInterface.getStartForm();
                    _WindowFormName = _windowForm.Name;
                }
                else
                {
                    _windowForm = new progressForm(Languages.english);
                    _WindowFormName = _windowForm.Name;
                }
            }
            catch (Exception)
            {
            }                       
        }        

        /// <summary>
        /// This shows the wait form modally in the current language, closing any earlier one first.
        /// Callers start their background work before calling this, and GlobalEvokeCallback ends
        /// the wait.
        /// </summary>
        private void Window_Load()
        {
            try
            {
                // Closing first also replaces _windowForm with the plug-in start form or a new
                // progress form before it is shown.
                Close_WindowForm_thread_save();

                // English is used when no language object exists.
                Languages lang = Languages.english;
                if (_lang != null)
                {
                    lang = _lang.Language;
                }
 
                // This is an exact type test, so a form derived from progressForm does not get its
                // language updated.
                if(_windowForm.GetType() == typeof(progressForm))
                {
                    ((progressForm)_windowForm).updateLanguage(lang);
                }
                // This is modal and returns only when the form is closed, usually by
                // GlobalEvokeCallback from a background job.
                _windowForm.ShowDialog();
            }
            catch (Exception)
            {
                Close_WindowForm_thread_save();
            }
        }      

        /// <summary>
        /// This runs on the worker for the support report. It walks the card's file tree from file
        /// identifier 3f00, the ISO 7816-4 master file, into a new XML document. A missing card or
        /// any failure gives null, which the caller reports as an error.
        /// </summary>
        private XmlNode createDebugXML()
        {
            try
            {
                if (_smartCard != null)
                {
                    XmlDocument result = new XmlDocument();
                    XmlNode node = new CardParser(_smartCard).getDirectoryNode("3f00", result, new List<string>());
                    return node;
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// This uses the shared save dialog, retitled for each use. A cancelled dialog returns an
        /// empty string.
        /// </summary>
        private string showSaveDialog(string fileDialogTitle)
        {
            saveDebugFile.Title = fileDialogTitle;
                
            if (saveDebugFile.ShowDialog() == DialogResult.OK)
            {
                return saveDebugFile.FileName;
            }
            return string.Empty;
        }

        /// <summary>
        /// This opens the plug-in's help document in a view in the content panel. Nothing happens
        /// if the file is missing.
        /// </summary>
        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if ((_userInterface != null) && (File.Exists(_versionInformation.PathToDocumentation + _userInterface.HelpDocument)))
                {
                    ucDocView help = new ucDocView(_lang.get(StringTable.GetString149()), _lang);
                    help.UserControlChanged += new EventHandler<UserControlChangedArgs>(OnUserControlChanged);
                    help.LoadFile(_versionInformation.PathToDocumentation + _userInterface.HelpDocument);
                    treeView1.SelectedNode = null;
                    OnUserControlChanged(this, new UserControlChangedArgs(help));
                }
            }
            catch (Exception ex)
            {
                updateStatusBar(_lang.getOrNot(StringTable.GetString48()) + StringTable.GetString49() + ex.Message);
            }
        }

        /// <summary>
        /// This shows the plug-in's support info form modally, if it has one.
        /// </summary>
        private void supportToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            try
            {
                if (_userInterface != null)
                {
                    Form infoForm = _userInterface.getSupportInfoForm();
                    if (infoForm != null)
                    {
                        infoForm.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                updateStatusBar(_lang.getOrNot(StringTable.GetString48()) + StringTable.GetString49() + ex.Message);
            }
        }

        private void aGBToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_userInterface != null)
                {
                    Form agbForm = _userInterface.getAGBForm();
                    if (agbForm != null)
                    {
                        agbForm.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                updateStatusBar(_lang.getOrNot(StringTable.GetString48()) + StringTable.GetString49() + ex.Message);
            }
        }

        /// <summary>
        /// This starts a console program from the start directory with no arguments. A missing file
        /// is reported in the status bar.
        /// </summary>
        private void loadConfigurationMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Process proc = new Process();
                proc.StartInfo.FileName = Application.StartupPath + "/SCM-Console-Test.exe";
                proc.StartInfo.WorkingDirectory = Application.StartupPath;
                proc.StartInfo.Arguments = string.Empty;
                proc.Start();
            }
            catch (Exception ex)
            {
                updateStatusBar(_lang.getOrNot(StringTable.GetString48()) + StringTable.GetString49() + ex.Message);
            }
        }        

        /// <summary>
        /// This opens the multi-card viewer as a modal dialog.
        /// </summary>
        private void multipleCardOperationMenuItem_Click(object sender, EventArgs e)
        {
            frmSDViewer viewer = new frmSDViewer();
            viewer.ShowDialog();
        }

        /// <summary>
        /// This applies the extended view flag to the version information, the menu check mark, the
        /// stored setting and the controls in the panel.
        /// </summary>
        private void setExtendedView(bool value)
        {
            if (_versionInformation != null)
            {
                _versionInformation.ExtendedView = value;
            }

            showExtendedToolStripMenuItem.Checked = value;
            AppParams.setBool(StringTable.GetString69(), StringTable.GetString71(), value);
            setExtended(value);
        }

        private void hideExtendedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            setExtendedView(false);
        }

        private void showExtendedViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            setExtendedView(true);
        }

        /// <summary>
        /// This shows frmMacIfdInstaller modally. Its menu item is made visible only on macOS.
        /// </summary>
        private void showConsoleMenuItem_Click(object sender, EventArgs e)
        {
            frmMacIfdInstaller installer = new frmMacIfdInstaller();
            installer.ShowDialog();
        }

        /// <summary>
        /// This appends text to the debug box on the UI thread unless output is paused. It does
        /// nothing under Mono.
        /// </summary>
        private void updateDebugWindow(string info)
        {            
            if (HelperClass.IsRunningOnMono() == false)
            {
                if (debugTextBox.InvokeRequired)
                {
                    debugTextBox.Invoke(new MethodInvoker(() => updateDebugWindow(info)));
                    return;
                }

                if (_debugWindowPaused == false)
                {
                    debugTextBox.Focus();
                    debugTextBox.AppendText(info);
                }
            }
        }

        /// <summary>
        /// This sets the card state icon from a token. One token means a card is present, another
        /// means busy, and any other value means idle. On Windows it is reached from WndProc and
        /// from initial.
        /// </summary>
        private void check_Card(string message)
        {
            if (HelperClass.IsRunningOnMono() == false)
            {
                // The icons are created on first use.
                if (_cardPresentImage == null)
                {
                    _cardPresentImage = createCircleImage(16, 16, Brushes.Yellow);
                }
                if (_busyImage == null)
                {
                    _busyImage = createCircleImage(16, 16, Brushes.Green);
                }
                if (_idleImage == null)
                {
                    _idleImage = createCircleImage(16, 16, Brushes.Transparent);
                }

                // Invoke is decided through the owning strip, because a ToolStripItem has no
                // handle of its own.
                if (cardStateToolStripStatusLabel.GetCurrentParent().InvokeRequired)
                {
                    cardStateToolStripStatusLabel.GetCurrentParent().Invoke(new MethodInvoker(() => check_Card(message)));
                    return;
                }

                // The card-present case leaves the cursor and the label's visibility as they are.
                if (message == StringTable.GetString58())
                {
                    cardStateToolStripStatusLabel.Image = _cardPresentImage;
                    cardStateToolStripStatusLabel.Enabled = true;
                    cardStateToolStripStatusLabel.ToolTipText = StringTable.GetString151();
                }
                else
                {
                    // The busy state shows the app-starting cursor, and idle restores the default
                    // one.
                    if (message == StringTable.GetString152())
                    {
                        this.Cursor = Cursors.AppStarting;
                        cardStateToolStripStatusLabel.Image = _busyImage;
                        cardStateToolStripStatusLabel.ToolTipText = StringTable.GetString153();
                    }
                    else
                    {
                        this.Cursor = Cursors.Default;
                        cardStateToolStripStatusLabel.Image = _idleImage;
                        cardStateToolStripStatusLabel.ToolTipText = StringTable.GetString154();
                    }
                    cardStateToolStripStatusLabel.Visible = true;
                    cardStateToolStripStatusLabel.Enabled = true;
                }

                // These layout values are applied on every call.
                cardStateToolStripStatusLabel.ImageScaling = ToolStripItemImageScaling.SizeToFit;
                cardStateToolStripStatusLabel.ImageAlign = ContentAlignment.MiddleCenter;
                cardStateToolStripStatusLabel.Padding = new Padding(10, 5, 10, 5);
            }
            // This pumps pending messages so the icon repaints at once. It runs on every platform,
            // including Mono.
            Application.DoEvents();
        }

        /// <summary>
        /// This returns a new bitmap that the caller owns. check_Card keeps the three it creates
        /// for the life of the form.
        /// </summary>
        private Bitmap createCircleImage(int width, int height, Brush brush)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                // The circle is inset by 2 pixels on each side. For 16x16, it is a 12x12 ellipse
                // at (2, 2) with a black outline.
                Rectangle circle = new Rectangle(2, 2, width - 4, height - 4);
                graphics.FillEllipse(brush, circle);
                graphics.DrawEllipse(new Pen(Brushes.Black), circle);
            }
            return bitmap;
        }

        #endregion

        /// <summary>
        /// This toggles the debug panel below the content area.
        /// </summary>
        private void showDebugWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            lockControlPanel.Visible = !lockControlPanel.Visible;
        }

        /// <summary>
        /// CheckOnClick has already flipped the check mark, so the new value is passed on and
        /// stored.
        /// </summary>
        private void showExtendedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            setExtendedView(showExtendedToolStripMenuItem.Checked);
        }

        private void extendedLengthToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already toggled the state, so Checked is the new value.
            AppParams.setBool(StringTable.GetString69(), StringTable.GetString72(), extendedLengthToolStripMenuItem.Checked);
            _versionInformation.ExtendedLength = extendedLengthToolStripMenuItem.Checked;
        }

        #region ReaderMenu
        /// <summary>
        /// CheckOnClick has already flipped the item, so Checked holds the new choice. That choice
        /// updates the shared flag and the status icon.
        /// </summary>
        private void PinPadMenuItem_Click(object sender, EventArgs e)
        {
            bool usePinPad = pinPadMenuItem.Checked;
            _versionInformation.UsePinPad = usePinPad;
            pinPadToolStripStatusLabel.Enabled = usePinPad;
            pinPadToolStripStatusLabel.ToolTipText = (pinPadToolStripStatusLabel.Enabled = _versionInformation.UsePinPad) ? StringTable.GetString57() : StringTable.GetString56();
            // This is stored inverted to match the read in setCorrectConfig.
            AppParams.setBool(StringTable.GetString69(), StringTable.GetString70(), !usePinPad);
        }
        #endregion

        /// <summary>
        /// The new check state is stored and passed to the shared version information.
        /// </summary>
        private void certCheckMenuItem_Click(object sender, EventArgs e)
        {
            AppParams.setBool(StringTable.GetString69(), StringTable.GetString73(), certCheckMenuItem.Checked);
            _versionInformation.OnlineCertCheck = certCheckMenuItem.Checked;
        }

        #region DebugWindow
        /// <summary>
        /// A red button background marks the paused state.
        /// </summary>
        private void pauseToolStripButton_Click(object sender, EventArgs e)
        {
            _debugWindowPaused = !_debugWindowPaused;
            if (_debugWindowPaused)
            {
                pauseToolStripButton.BackColor = Color.Red;
                return;
            }
            pauseToolStripButton.BackColor = SystemColors.Control;
        }

        private void clearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            debugTextBox.Clear();
        }

        /// <summary>
        /// This saves the debug text to the chosen file and replaces any existing content.
        /// </summary>
        private void saveToFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                File.WriteAllText(saveFileDialog1.FileName, debugTextBox.Text);
            }
        }
        #endregion

        /// <summary>
        /// This is the standard dispose pattern: the designer components are disposed only when
        /// disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region designer
        /// <summary>
        /// This is the designer setup. It names the root node readerNode, wires Load to
        /// toolStripComboBoxReader_Selected and FormClosing to onFormClosing, and takes most names
        /// and texts from StringTable. Each filter assignment ignores an ArgumentException, which
        /// leaves that dialog's default filter.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode(string.Empty);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCardManager));
            this.listView1 = new System.Windows.Forms.ListView();
            this.dataSet1 = new System.Data.DataSet();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panelWindow = new System.Windows.Forms.Panel();
            this.lockControlPanel = new System.Windows.Forms.Panel();
            this.debugToolStrip = new System.Windows.Forms.ToolStrip();
            this.saveToFileToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.clearToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.pauseToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.debugTextBox = new System.Windows.Forms.RichTextBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.germanMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadConfigurationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.multipleCardOperationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showConsoleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showDebugWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.writeSupportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.quitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.extendedLengthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showExtendedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pinPadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.certCheckMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.installerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.supportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aGBToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.cardStateToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.pinPadToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.versionToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelDebug = new System.Windows.Forms.ToolStripStatusLabel();
            this.saveDebugFile = new System.Windows.Forms.SaveFileDialog();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonInstaller = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonWrite = new System.Windows.Forms.ToolStripButton();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.lockControlPanel.SuspendLayout();
            this.debugToolStrip.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Location = new System.Drawing.Point(504, 327);
            this.listView1.Name = StringTable.GetString155();
            this.listView1.Size = new System.Drawing.Size(142, 103);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.List;
            this.listView1.Visible = false;
            // 
            // dataSet1
            // 
            this.dataSet1.DataSetName = StringTable.GetString156();
            // 
            // treeView1
            // 
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.ItemHeight = 20;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = StringTable.GetString157();
            treeNode1.ForeColor = System.Drawing.Color.Black;
            treeNode1.ImageKey = StringTable.GetString158();
            treeNode1.Name = "readerNode";
            treeNode1.SelectedImageKey = StringTable.GetString158();
            treeNode1.Text = string.Empty;
            this.treeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] { treeNode1 });
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.ShowNodeToolTips = true;
            this.treeView1.Size = new System.Drawing.Size(254, 596);
            this.treeView1.TabIndex = 6;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewCardManager_AfterSelect);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.GetString159())));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, StringTable.GetString160());
            this.imageList1.Images.SetKeyName(1, StringTable.GetString161());
            this.imageList1.Images.SetKeyName(2, StringTable.GetString162());
            this.imageList1.Images.SetKeyName(3, StringTable.GetString163());
            this.imageList1.Images.SetKeyName(4, StringTable.GetString164());
            this.imageList1.Images.SetKeyName(5, StringTable.GetString165());
            this.imageList1.Images.SetKeyName(6, StringTable.GetString166());
            this.imageList1.Images.SetKeyName(7, StringTable.GetString167());
            this.imageList1.Images.SetKeyName(8, StringTable.GetString168());
            this.imageList1.Images.SetKeyName(9, StringTable.GetString169());
            this.imageList1.Images.SetKeyName(10, StringTable.GetString170());
            this.imageList1.Images.SetKeyName(11, StringTable.GetString171());
            this.imageList1.Images.SetKeyName(12, StringTable.GetString172());
            this.imageList1.Images.SetKeyName(13, StringTable.GetString173());
            this.imageList1.Images.SetKeyName(14, StringTable.GetString174());
            this.imageList1.Images.SetKeyName(15, StringTable.GetString175());
            this.imageList1.Images.SetKeyName(16, StringTable.GetString176());
            this.imageList1.Images.SetKeyName(17, StringTable.GetString177());
            this.imageList1.Images.SetKeyName(18, StringTable.GetString178());
            this.imageList1.Images.SetKeyName(19, StringTable.GetString179());
            this.imageList1.Images.SetKeyName(20, StringTable.GetString180());
            this.imageList1.Images.SetKeyName(21, StringTable.GetString181());
            this.imageList1.Images.SetKeyName(22, StringTable.GetString182());
            this.imageList1.Images.SetKeyName(23, StringTable.GetString183());
            this.imageList1.Images.SetKeyName(24, StringTable.GetString184());
            this.imageList1.Images.SetKeyName(25, StringTable.GetString185());
            this.imageList1.Images.SetKeyName(26, StringTable.GetString186());
            this.imageList1.Images.SetKeyName(27, StringTable.GetString187());
            this.imageList1.Images.SetKeyName(28, StringTable.GetString188());
            this.imageList1.Images.SetKeyName(29, StringTable.GetString189());
            this.imageList1.Images.SetKeyName(30, StringTable.GetString190());
            this.imageList1.Images.SetKeyName(31, StringTable.GetString191());
            this.imageList1.Images.SetKeyName(32, StringTable.GetString192());
            this.imageList1.Images.SetKeyName(33, StringTable.GetString193());
            this.imageList1.Images.SetKeyName(34, StringTable.GetString194());
            this.imageList1.Images.SetKeyName(35, StringTable.GetString195());
            this.imageList1.Images.SetKeyName(36, StringTable.GetString196());
            this.imageList1.Images.SetKeyName(37, StringTable.GetString197());
            this.imageList1.Images.SetKeyName(38, StringTable.GetString198());
            this.imageList1.Images.SetKeyName(39, StringTable.GetString199());
            this.imageList1.Images.SetKeyName(40, StringTable.GetString200());
            this.imageList1.Images.SetKeyName(41, StringTable.GetString201());
            this.imageList1.Images.SetKeyName(42, StringTable.GetString202());
            this.imageList1.Images.SetKeyName(43, StringTable.GetString203());
            this.imageList1.Images.SetKeyName(44, StringTable.GetString204());
            this.imageList1.Images.SetKeyName(45, StringTable.GetString205());
            this.imageList1.Images.SetKeyName(46, StringTable.GetString206());
            this.imageList1.Images.SetKeyName(47, StringTable.GetString207());
            this.imageList1.Images.SetKeyName(48, StringTable.GetString208());
            this.imageList1.Images.SetKeyName(49, StringTable.GetString158());
            this.imageList1.Images.SetKeyName(50, StringTable.GetString209());
            this.imageList1.Images.SetKeyName(51, StringTable.GetString210());
            this.imageList1.Images.SetKeyName(52, StringTable.GetString211());
            this.imageList1.Images.SetKeyName(53, StringTable.GetString212());
            this.imageList1.Images.SetKeyName(54, StringTable.GetString213());
            this.imageList1.Images.SetKeyName(55, StringTable.GetString214());
            this.imageList1.Images.SetKeyName(56, StringTable.GetString215());
            this.imageList1.Images.SetKeyName(57, StringTable.GetString216());
            this.imageList1.Images.SetKeyName(58, StringTable.GetString217());
            this.imageList1.Images.SetKeyName(59, StringTable.GetString218());
            this.imageList1.Images.SetKeyName(60, StringTable.GetString219());
            this.imageList1.Images.SetKeyName(61, StringTable.GetString220());
            this.imageList1.Images.SetKeyName(62, StringTable.GetString221());
            this.imageList1.Images.SetKeyName(63, StringTable.GetString222());
            this.imageList1.Images.SetKeyName(64, StringTable.GetString223());
            this.imageList1.Images.SetKeyName(65, StringTable.GetString224());
            this.imageList1.Images.SetKeyName(66, StringTable.GetString225());
            this.imageList1.Images.SetKeyName(67, StringTable.GetString226());
            this.imageList1.Images.SetKeyName(68, StringTable.GetString227());
            this.imageList1.Images.SetKeyName(69, StringTable.GetString228());
            this.imageList1.Images.SetKeyName(70, StringTable.GetString229());
            this.imageList1.Images.SetKeyName(71, StringTable.GetString230());
            this.imageList1.Images.SetKeyName(72, StringTable.GetString231());
            this.imageList1.Images.SetKeyName(73, StringTable.GetString232());
            this.imageList1.Images.SetKeyName(74, StringTable.GetString233());
            this.imageList1.Images.SetKeyName(75, StringTable.GetString234());
            this.imageList1.Images.SetKeyName(76, StringTable.GetString235());
            this.imageList1.Images.SetKeyName(77, StringTable.GetString236());
            this.imageList1.Images.SetKeyName(78, StringTable.GetString237());
            this.imageList1.Images.SetKeyName(79, StringTable.GetString238());
            this.imageList1.Images.SetKeyName(80, StringTable.GetString239());
            this.imageList1.Images.SetKeyName(81, StringTable.GetString240());
            this.imageList1.Images.SetKeyName(82, StringTable.GetString241());
            this.imageList1.Images.SetKeyName(83, StringTable.GetString242());
            this.imageList1.Images.SetKeyName(84, StringTable.GetString243());
            this.imageList1.Images.SetKeyName(85, StringTable.GetString244());
            this.imageList1.Images.SetKeyName(86, StringTable.GetString245());
            this.imageList1.Images.SetKeyName(87, StringTable.GetString246());
            this.imageList1.Images.SetKeyName(88, StringTable.GetString247());
            this.imageList1.Images.SetKeyName(89, StringTable.GetString248());
            this.imageList1.Images.SetKeyName(90, StringTable.GetString249());
            this.imageList1.Images.SetKeyName(91, StringTable.GetString250());
            this.imageList1.Images.SetKeyName(92, StringTable.GetString251());
            this.imageList1.Images.SetKeyName(93, StringTable.GetString252());
            this.imageList1.Images.SetKeyName(94, StringTable.GetString253());
            this.imageList1.Images.SetKeyName(95, StringTable.GetString254());
            this.imageList1.Images.SetKeyName(96, StringTable.GetString255());
            this.imageList1.Images.SetKeyName(97, StringTable.GetString256());
            this.imageList1.Images.SetKeyName(98, StringTable.GetString257());
            this.imageList1.Images.SetKeyName(99, StringTable.GetString258());
            this.imageList1.Images.SetKeyName(100, StringTable.GetString259());
            this.imageList1.Images.SetKeyName(101, StringTable.GetString260());
            this.imageList1.Images.SetKeyName(102, StringTable.GetString261());
            this.imageList1.Images.SetKeyName(103, StringTable.GetString262());
            this.imageList1.Images.SetKeyName(104, StringTable.GetString263());
            this.imageList1.Images.SetKeyName(105, StringTable.GetString264());
            this.imageList1.Images.SetKeyName(106, StringTable.GetString265());
            this.imageList1.Images.SetKeyName(107, StringTable.GetString266());
            this.imageList1.Images.SetKeyName(108, StringTable.GetString267());
            this.imageList1.Images.SetKeyName(109, StringTable.GetString268());
            this.imageList1.Images.SetKeyName(110, StringTable.GetString269());
            this.imageList1.Images.SetKeyName(111, StringTable.GetString270());
            this.imageList1.Images.SetKeyName(112, StringTable.GetString271());
            this.imageList1.Images.SetKeyName(113, StringTable.GetString272());
            this.imageList1.Images.SetKeyName(114, StringTable.GetString273());
            this.imageList1.Images.SetKeyName(115, StringTable.GetString274());
            this.imageList1.Images.SetKeyName(116, StringTable.GetString275());
            this.imageList1.Images.SetKeyName(117, StringTable.GetString276());
            this.imageList1.Images.SetKeyName(118, StringTable.GetString277());
            this.imageList1.Images.SetKeyName(119, StringTable.GetString278());
            this.imageList1.Images.SetKeyName(120, StringTable.GetString279());
            this.imageList1.Images.SetKeyName(121, StringTable.GetString280());
            this.imageList1.Images.SetKeyName(122, StringTable.GetString281());
            this.imageList1.Images.SetKeyName(123, StringTable.GetString282());
            this.imageList1.Images.SetKeyName(124, StringTable.GetString283());
            this.imageList1.Images.SetKeyName(125, StringTable.GetString284());
            this.imageList1.Images.SetKeyName(126, StringTable.GetString285());
            this.imageList1.Images.SetKeyName(127, StringTable.GetString286());
            this.imageList1.Images.SetKeyName(128, StringTable.GetString287());
            this.imageList1.Images.SetKeyName(129, StringTable.GetString288());
            this.imageList1.Images.SetKeyName(130, StringTable.GetString289());
            this.imageList1.Images.SetKeyName(131, StringTable.GetString290());
            this.imageList1.Images.SetKeyName(132, StringTable.GetString291());
            this.imageList1.Images.SetKeyName(133, StringTable.GetString292());
            this.imageList1.Images.SetKeyName(134, StringTable.GetString293());
            this.imageList1.Images.SetKeyName(135, StringTable.GetString294());
            this.imageList1.Images.SetKeyName(136, StringTable.GetString295());
            this.imageList1.Images.SetKeyName(137, StringTable.GetString296());
            this.imageList1.Images.SetKeyName(138, StringTable.GetString297());
            this.imageList1.Images.SetKeyName(139, StringTable.GetString298());
            this.imageList1.Images.SetKeyName(140, StringTable.GetString299());
            this.imageList1.Images.SetKeyName(141, StringTable.GetString300());
            this.imageList1.Images.SetKeyName(142, StringTable.GetString301());
            this.imageList1.Images.SetKeyName(143, StringTable.GetString302());
            this.imageList1.Images.SetKeyName(144, StringTable.GetString303());
            this.imageList1.Images.SetKeyName(145, StringTable.GetString304());
            this.imageList1.Images.SetKeyName(146, StringTable.GetString305());
            this.imageList1.Images.SetKeyName(147, StringTable.GetString306());
            this.imageList1.Images.SetKeyName(148, StringTable.GetString307());
            this.imageList1.Images.SetKeyName(149, StringTable.GetString308());
            this.imageList1.Images.SetKeyName(150, StringTable.GetString309());
            this.imageList1.Images.SetKeyName(151, StringTable.GetString310());
            this.imageList1.Images.SetKeyName(152, StringTable.GetString311());
            this.imageList1.Images.SetKeyName(153, StringTable.GetString312());
            this.imageList1.Images.SetKeyName(154, StringTable.GetString313());
            this.imageList1.Images.SetKeyName(155, StringTable.GetString314());
            this.imageList1.Images.SetKeyName(156, StringTable.GetString315());
            this.imageList1.Images.SetKeyName(157, StringTable.GetString316());
            this.imageList1.Images.SetKeyName(158, StringTable.GetString317());
            this.imageList1.Images.SetKeyName(159, StringTable.GetString318());
            this.imageList1.Images.SetKeyName(160, StringTable.GetString319());
            this.imageList1.Images.SetKeyName(161, StringTable.GetString320());
            this.imageList1.Images.SetKeyName(162, StringTable.GetString321());
            this.imageList1.Images.SetKeyName(163, StringTable.GetString322());
            this.imageList1.Images.SetKeyName(164, StringTable.GetString323());
            this.imageList1.Images.SetKeyName(165, StringTable.GetString324());
            this.imageList1.Images.SetKeyName(166, StringTable.GetString325());
            this.imageList1.Images.SetKeyName(167, StringTable.GetString326());
            this.imageList1.Images.SetKeyName(168, StringTable.GetString327());
            this.imageList1.Images.SetKeyName(169, StringTable.GetString328());
            this.imageList1.Images.SetKeyName(170, StringTable.GetString329());
            this.imageList1.Images.SetKeyName(171, StringTable.GetString330());
            this.imageList1.Images.SetKeyName(172, StringTable.GetString331());
            this.imageList1.Images.SetKeyName(173, StringTable.GetString332());
            this.imageList1.Images.SetKeyName(174, StringTable.GetString333());
            this.imageList1.Images.SetKeyName(175, StringTable.GetString334());
            this.imageList1.Images.SetKeyName(176, StringTable.GetString335());
            this.imageList1.Images.SetKeyName(177, StringTable.GetString336());
            this.imageList1.Images.SetKeyName(178, StringTable.GetString337());
            this.imageList1.Images.SetKeyName(179, StringTable.GetString338());
            this.imageList1.Images.SetKeyName(180, StringTable.GetString339());
            this.imageList1.Images.SetKeyName(181, StringTable.GetString340());
            this.imageList1.Images.SetKeyName(182, StringTable.GetString341());
            this.imageList1.Images.SetKeyName(183, StringTable.GetString342());
            this.imageList1.Images.SetKeyName(184, StringTable.GetString343());
            this.imageList1.Images.SetKeyName(185, StringTable.GetString344());
            this.imageList1.Images.SetKeyName(186, StringTable.GetString345());
            this.imageList1.Images.SetKeyName(187, StringTable.GetString346());
            this.imageList1.Images.SetKeyName(188, StringTable.GetString347());
            this.imageList1.Images.SetKeyName(189, StringTable.GetString348());
            this.imageList1.Images.SetKeyName(190, StringTable.GetString349());
            this.imageList1.Images.SetKeyName(191, StringTable.GetString350());
            this.imageList1.Images.SetKeyName(192, StringTable.GetString351());
            this.imageList1.Images.SetKeyName(193, StringTable.GetString352());
            this.imageList1.Images.SetKeyName(194, StringTable.GetString353());
            this.imageList1.Images.SetKeyName(195, StringTable.GetString354());
            this.imageList1.Images.SetKeyName(196, StringTable.GetString355());
            this.imageList1.Images.SetKeyName(197, StringTable.GetString356());
            this.imageList1.Images.SetKeyName(198, StringTable.GetString357());
            this.imageList1.Images.SetKeyName(199, StringTable.GetString358());
            this.imageList1.Images.SetKeyName(200, StringTable.GetString359());
            this.imageList1.Images.SetKeyName(201, StringTable.GetString360());
            this.imageList1.Images.SetKeyName(202, StringTable.GetString361());
            this.imageList1.Images.SetKeyName(203, StringTable.GetString362());
            this.imageList1.Images.SetKeyName(204, StringTable.GetString363());
            this.imageList1.Images.SetKeyName(205, StringTable.GetString364());
            this.imageList1.Images.SetKeyName(206, StringTable.GetString365());
            this.imageList1.Images.SetKeyName(207, StringTable.GetString366());
            this.imageList1.Images.SetKeyName(208, StringTable.GetString367());
            this.imageList1.Images.SetKeyName(209, StringTable.GetString368());
            this.imageList1.Images.SetKeyName(210, StringTable.GetString369());
            this.imageList1.Images.SetKeyName(211, StringTable.GetString370());
            this.imageList1.Images.SetKeyName(212, StringTable.GetString371());
            this.imageList1.Images.SetKeyName(213, StringTable.GetString372());
            this.imageList1.Images.SetKeyName(214, StringTable.GetString373());
            this.imageList1.Images.SetKeyName(215, StringTable.GetString374());
            this.imageList1.Images.SetKeyName(216, StringTable.GetString375());
            this.imageList1.Images.SetKeyName(217, StringTable.GetString376());
            this.imageList1.Images.SetKeyName(218, StringTable.GetString377());
            this.imageList1.Images.SetKeyName(219, StringTable.GetString378());
            // 
            // splitContainer1
            // 
            this.splitContainer1.AllowDrop = true;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 78);
            this.splitContainer1.Name = StringTable.GetString379();
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            this.splitContainer1.Panel2.AllowDrop = true;
            this.splitContainer1.Panel2.Controls.Add(this.panelWindow);
            this.splitContainer1.Panel2.Controls.Add(this.lockControlPanel);
            this.splitContainer1.Size = new System.Drawing.Size(1100, 596);
            this.splitContainer1.SplitterDistance = 254;
            this.splitContainer1.TabIndex = 7;
            // 
            // panelWindow
            // 
            this.panelWindow.AllowDrop = true;
            this.panelWindow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelWindow.Location = new System.Drawing.Point(0, 0);
            this.panelWindow.Name = StringTable.GetString380();
            this.panelWindow.Size = new System.Drawing.Size(842, 417);
            this.panelWindow.TabIndex = 0;
            // 
            // lockControlPanel
            // 
            this.lockControlPanel.Controls.Add(this.debugTextBox);
            this.lockControlPanel.Controls.Add(this.debugToolStrip);
            this.lockControlPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lockControlPanel.Location = new System.Drawing.Point(0, 417);
            this.lockControlPanel.Name = StringTable.GetString381();
            this.lockControlPanel.Size = new System.Drawing.Size(842, 179);
            this.lockControlPanel.TabIndex = 8;
            this.lockControlPanel.Visible = false;
            // 
            // debugToolStrip
            // 
            this.debugToolStrip.Dock = System.Windows.Forms.DockStyle.Left;
            this.debugToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.debugToolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.debugToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveToFileToolStripButton,
            this.clearToolStripButton,
            this.pauseToolStripButton});
            this.debugToolStrip.Location = new System.Drawing.Point(0, 0);
            this.debugToolStrip.Name = StringTable.GetString382();
            this.debugToolStrip.Size = new System.Drawing.Size(29, 179);
            this.debugToolStrip.TabIndex = 2;
            this.debugToolStrip.Text = StringTable.GetString382();
            // 
            // saveToFileToolStripButton
            // 
            this.saveToFileToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.saveToFileToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString383())));
            this.saveToFileToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveToFileToolStripButton.Margin = new System.Windows.Forms.Padding(0);
            this.saveToFileToolStripButton.Name = StringTable.GetString384();
            this.saveToFileToolStripButton.Size = new System.Drawing.Size(26, 28);
            this.saveToFileToolStripButton.Text = StringTable.GetString384();
            this.saveToFileToolStripButton.Click += new System.EventHandler(this.saveToFileToolStripMenuItem_Click);
            // 
            // clearToolStripButton
            // 
            this.clearToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.clearToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString385())));
            this.clearToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.clearToolStripButton.Margin = new System.Windows.Forms.Padding(0);
            this.clearToolStripButton.Name = StringTable.GetString386();
            this.clearToolStripButton.Size = new System.Drawing.Size(26, 28);
            this.clearToolStripButton.Text = StringTable.GetString386();
            this.clearToolStripButton.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // pauseToolStripButton
            // 
            this.pauseToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pauseToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString387())));
            this.pauseToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.pauseToolStripButton.Margin = new System.Windows.Forms.Padding(0);
            this.pauseToolStripButton.Name = StringTable.GetString388();
            this.pauseToolStripButton.Size = new System.Drawing.Size(26, 28);
            this.pauseToolStripButton.Text = StringTable.GetString388();
            this.pauseToolStripButton.Click += new System.EventHandler(this.pauseToolStripButton_Click);
            // 
            // debugTextBox
            // 
            this.debugTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.debugTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.debugTextBox.Location = new System.Drawing.Point(29, 0);
            this.debugTextBox.Name = StringTable.GetString389();
            this.debugTextBox.Size = new System.Drawing.Size(813, 179);
            this.debugTextBox.TabIndex = 1;
            this.debugTextBox.Text = string.Empty;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.menuItem6,
            this.helpMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = StringTable.GetString390();
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStrip1.Size = new System.Drawing.Size(1100, 24);
            this.menuStrip1.TabIndex = 9;
            this.menuStrip1.Text = StringTable.GetString391();
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.languageToolStripMenuItem,
            this.toolsMenuItem,
            this.showDebugWindowToolStripMenuItem,
            this.writeSupportToolStripMenuItem,
            this.toolStripSeparator1,
            this.quitMenuItem});
            this.fileMenu.Name = StringTable.GetString392();
            this.fileMenu.Size = new System.Drawing.Size(46, 20);
            this.fileMenu.Text = StringTable.GetString393();
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.englishMenuItem,
            this.germanMenuItem});
            this.languageToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString394())));
            this.languageToolStripMenuItem.Name = StringTable.GetString395();
            this.languageToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.languageToolStripMenuItem.Text = StringTable.GetString396();
            this.languageToolStripMenuItem.Visible = false;
            // 
            // englishMenuItem
            // 
            this.englishMenuItem.Name = StringTable.GetString397();
            this.englishMenuItem.Size = new System.Drawing.Size(118, 22);
            this.englishMenuItem.Text = StringTable.GetString398();
            this.englishMenuItem.Click += new System.EventHandler(this.englishMenuItem_Click);
            // 
            // germanMenuItem
            // 
            this.germanMenuItem.Name = StringTable.GetString399();
            this.germanMenuItem.Size = new System.Drawing.Size(118, 22);
            this.germanMenuItem.Text = StringTable.GetString400();
            this.germanMenuItem.Click += new System.EventHandler(this.germanMenuItem_Click);
            // 
            // toolsMenuItem
            // 
            this.toolsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadConfigurationMenuItem,
            this.multipleCardOperationMenuItem,
            this.showConsoleMenuItem});
            this.toolsMenuItem.Name = StringTable.GetString401();
            this.toolsMenuItem.Size = new System.Drawing.Size(211, 22);
            this.toolsMenuItem.Text = StringTable.GetString402();
            // 
            // loadConfigurationMenuItem
            // 
            this.loadConfigurationMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString403())));
            this.loadConfigurationMenuItem.Name = StringTable.GetString404();
            this.loadConfigurationMenuItem.Size = new System.Drawing.Size(204, 22);
            this.loadConfigurationMenuItem.Text = StringTable.GetString405();
            this.loadConfigurationMenuItem.Click += new System.EventHandler(this.loadConfigurationMenuItem_Click);
            // 
            // multipleCardOperationMenuItem
            // 
            this.multipleCardOperationMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString406())));
            this.multipleCardOperationMenuItem.Name = StringTable.GetString407();
            this.multipleCardOperationMenuItem.Size = new System.Drawing.Size(204, 22);
            this.multipleCardOperationMenuItem.Text = StringTable.GetString408();
            this.multipleCardOperationMenuItem.Click += new System.EventHandler(this.multipleCardOperationMenuItem_Click);
            // 
            // showConsoleMenuItem
            // 
            this.showConsoleMenuItem.Name = StringTable.GetString409();
            this.showConsoleMenuItem.Size = new System.Drawing.Size(204, 22);
            this.showConsoleMenuItem.Text = StringTable.GetString410();
            this.showConsoleMenuItem.Click += new System.EventHandler(this.showConsoleMenuItem_Click);
            // 
            // showDebugWindowToolStripMenuItem
            // 
            this.showDebugWindowToolStripMenuItem.Name = StringTable.GetString411();
            this.showDebugWindowToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.showDebugWindowToolStripMenuItem.Text = StringTable.GetString412();
            this.showDebugWindowToolStripMenuItem.Click += new System.EventHandler(this.showDebugWindowToolStripMenuItem_Click);
            // 
            // writeSupportToolStripMenuItem
            // 
            this.writeSupportToolStripMenuItem.Enabled = false;
            this.writeSupportToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString413())));
            this.writeSupportToolStripMenuItem.Name = StringTable.GetString414();
            this.writeSupportToolStripMenuItem.Size = new System.Drawing.Size(211, 22);
            this.writeSupportToolStripMenuItem.Text = StringTable.GetString415();
            this.writeSupportToolStripMenuItem.Click += new System.EventHandler(this.writeSupportToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = StringTable.GetString35();
            this.toolStripSeparator1.Size = new System.Drawing.Size(208, 6);
            // 
            // quitMenuItem
            // 
            this.quitMenuItem.Name = StringTable.GetString416();
            this.quitMenuItem.Size = new System.Drawing.Size(211, 22);
            this.quitMenuItem.Text = StringTable.GetString417();
            this.quitMenuItem.Click += new System.EventHandler(this.quitToolStripMenuItem_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.extendedLengthToolStripMenuItem,
            this.showExtendedToolStripMenuItem,
            this.pinPadMenuItem,
            this.certCheckMenuItem});
            this.menuItem6.Name = StringTable.GetString140();
            this.menuItem6.Size = new System.Drawing.Size(90, 20);
            this.menuItem6.Text = StringTable.GetString418();
            // 
            // extendedLengthToolStripMenuItem
            // 
            this.extendedLengthToolStripMenuItem.Checked = true;
            this.extendedLengthToolStripMenuItem.CheckOnClick = true;
            this.extendedLengthToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.extendedLengthToolStripMenuItem.Name = StringTable.GetString139();
            this.extendedLengthToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.extendedLengthToolStripMenuItem.Text = StringTable.GetString419();
            this.extendedLengthToolStripMenuItem.Click += new System.EventHandler(this.extendedLengthToolStripMenuItem_Click);
            // 
            // showExtendedToolStripMenuItem
            // 
            this.showExtendedToolStripMenuItem.CheckOnClick = true;
            this.showExtendedToolStripMenuItem.Name = StringTable.GetString420();
            this.showExtendedToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.showExtendedToolStripMenuItem.Text = StringTable.GetString421();
            this.showExtendedToolStripMenuItem.Click += new System.EventHandler(this.showExtendedToolStripMenuItem_Click);
            // 
            // pinPadMenuItem
            // 
            this.pinPadMenuItem.CheckOnClick = true;
            this.pinPadMenuItem.Name = StringTable.GetString422();
            this.pinPadMenuItem.Size = new System.Drawing.Size(207, 22);
            this.pinPadMenuItem.Text = StringTable.GetString423();
            this.pinPadMenuItem.Click += new System.EventHandler(this.PinPadMenuItem_Click);
            // 
            // certCheckMenuItem
            // 
            this.certCheckMenuItem.Checked = true;
            this.certCheckMenuItem.CheckOnClick = true;
            this.certCheckMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.certCheckMenuItem.Name = StringTable.GetString141();
            this.certCheckMenuItem.Size = new System.Drawing.Size(207, 22);
            this.certCheckMenuItem.Text = StringTable.GetString424();
            this.certCheckMenuItem.Click += new System.EventHandler(this.certCheckMenuItem_Click);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem,
            this.installerToolStripMenuItem,
            this.supportToolStripMenuItem,
            this.aGBToolStripMenuItem});
            this.helpMenuItem.Name = StringTable.GetString425();
            this.helpMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpMenuItem.Text = StringTable.GetString426();
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString427())));
            this.aboutToolStripMenuItem.Name = StringTable.GetString428();
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.aboutToolStripMenuItem.Text = StringTable.GetString429();
            this.aboutToolStripMenuItem.Visible = false;
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // installerToolStripMenuItem
            // 
            this.installerToolStripMenuItem.Name = StringTable.GetString430();
            this.installerToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.installerToolStripMenuItem.Text = StringTable.GetString431();
            this.installerToolStripMenuItem.Click += new System.EventHandler(this.installerToolStripMenuItem_Click);
            // 
            // supportToolStripMenuItem
            // 
            this.supportToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString432())));
            this.supportToolStripMenuItem.Name = StringTable.GetString433();
            this.supportToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.supportToolStripMenuItem.Text = StringTable.GetString434();
            this.supportToolStripMenuItem.Visible = false;
            this.supportToolStripMenuItem.Click += new System.EventHandler(this.supportToolStripMenuItem_Click_1);
            // 
            // aGBToolStripMenuItem
            // 
            this.aGBToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString435())));
            this.aGBToolStripMenuItem.Name = StringTable.GetString436();
            this.aGBToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.aGBToolStripMenuItem.Text = StringTable.GetString437();
            this.aGBToolStripMenuItem.Visible = false;
            this.aGBToolStripMenuItem.Click += new System.EventHandler(this.aGBToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Name = StringTable.GetString438();
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(24, 20);
            this.helpToolStripMenuItem.Text = StringTable.GetString439();
            this.helpToolStripMenuItem.Visible = false;
            this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.AutoSize = false;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cardStateToolStripStatusLabel,
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel3,
            this.pinPadToolStripStatusLabel,
            this.versionToolStripStatusLabel,
            this.toolStripStatusLabelDebug});
            this.statusStrip1.Location = new System.Drawing.Point(0, 674);
            this.statusStrip1.Name = StringTable.GetString440();
            this.statusStrip1.ShowItemToolTips = true;
            this.statusStrip1.Size = new System.Drawing.Size(1100, 26);
            this.statusStrip1.TabIndex = 10;
            this.statusStrip1.Text = StringTable.GetString440();
            // 
            // cardStateToolStripStatusLabel
            // 
            this.cardStateToolStripStatusLabel.AutoSize = false;
            this.cardStateToolStripStatusLabel.BorderStyle = System.Windows.Forms.Border3DStyle.Bump;
            this.cardStateToolStripStatusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.cardStateToolStripStatusLabel.Enabled = false;
            this.cardStateToolStripStatusLabel.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString441())));
            this.cardStateToolStripStatusLabel.Margin = new System.Windows.Forms.Padding(0, 1, 0, 1);
            this.cardStateToolStripStatusLabel.Name = StringTable.GetString442();
            this.cardStateToolStripStatusLabel.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.cardStateToolStripStatusLabel.Size = new System.Drawing.Size(36, 24);
            this.cardStateToolStripStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cardStateToolStripStatusLabel.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripStatusLabel1.Enabled = false;
            this.toolStripStatusLabel1.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString443())));
            this.toolStripStatusLabel1.Name = StringTable.GetString444();
            this.toolStripStatusLabel1.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(36, 21);
            this.toolStripStatusLabel1.Text = StringTable.GetString445();
            this.toolStripStatusLabel1.ToolTipText = StringTable.GetString446();
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripStatusLabel3.Enabled = false;
            this.toolStripStatusLabel3.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString447())));
            this.toolStripStatusLabel3.Name = StringTable.GetString448();
            this.toolStripStatusLabel3.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.toolStripStatusLabel3.Size = new System.Drawing.Size(36, 21);
            this.toolStripStatusLabel3.Text = StringTable.GetString445();
            this.toolStripStatusLabel3.ToolTipText = StringTable.GetString449();
            // 
            // pinPadToolStripStatusLabel
            // 
            this.pinPadToolStripStatusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pinPadToolStripStatusLabel.Enabled = false;
            this.pinPadToolStripStatusLabel.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString450())));
            this.pinPadToolStripStatusLabel.Name = StringTable.GetString451();
            this.pinPadToolStripStatusLabel.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.pinPadToolStripStatusLabel.Size = new System.Drawing.Size(36, 21);
            this.pinPadToolStripStatusLabel.Text = StringTable.GetString445();
            this.pinPadToolStripStatusLabel.ToolTipText = StringTable.GetString423();
            // 
            // versionToolStripStatusLabel
            // 
            this.versionToolStripStatusLabel.Name = StringTable.GetString452();
            this.versionToolStripStatusLabel.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.versionToolStripStatusLabel.Size = new System.Drawing.Size(65, 21);
            this.versionToolStripStatusLabel.Text = StringTable.GetString453();
            // 
            // toolStripStatusLabelDebug
            // 
            this.toolStripStatusLabelDebug.Name = StringTable.GetString454();
            this.toolStripStatusLabelDebug.Padding = new System.Windows.Forms.Padding(10, 5, 10, 5);
            this.toolStripStatusLabelDebug.Size = new System.Drawing.Size(138, 21);
            this.toolStripStatusLabelDebug.Text = StringTable.GetString445();
            // 
            // saveDebugFile
            // 
            this.saveDebugFile.DefaultExt = StringTable.GetString38();
            this.saveDebugFile.FileName = StringTable.GetString455();
            try { this.saveDebugFile.Filter = StringTable.GetString456(); } catch (ArgumentException) { }
            // 
            // toolStrip1
            // 
            this.toolStrip1.AllowItemReorder = true;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonInstaller,
            this.toolStripButtonWrite});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = StringTable.GetString457();
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(5, 0, 1, 0);
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(1100, 54);
            this.toolStrip1.TabIndex = 11;
            this.toolStrip1.Text = StringTable.GetString382();
            // 
            // toolStripButtonInstaller
            // 
            this.toolStripButtonInstaller.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString458())));
            this.toolStripButtonInstaller.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonInstaller.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonInstaller.Name = StringTable.GetString459();
            this.toolStripButtonInstaller.Size = new System.Drawing.Size(50, 51);
            this.toolStripButtonInstaller.Text = StringTable.GetString460();
            this.toolStripButtonInstaller.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonInstaller.Click += new System.EventHandler(this.installerToolStripMenuItem_Click);
            // 
            // toolStripButtonWrite
            // 
            this.toolStripButtonWrite.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.GetString461())));
            this.toolStripButtonWrite.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonWrite.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonWrite.Name = StringTable.GetString138();
            this.toolStripButtonWrite.Size = new System.Drawing.Size(101, 51);
            this.toolStripButtonWrite.Text = StringTable.GetString462();
            this.toolStripButtonWrite.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonWrite.Click += new System.EventHandler(this.writeSupportToolStripMenuItem_Click);
            // 
            // imageList2
            // 
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringTable.GetString463())));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList2.Images.SetKeyName(0, StringTable.GetString162());
            this.imageList2.Images.SetKeyName(1, StringTable.GetString161());
            this.imageList2.Images.SetKeyName(2, StringTable.GetString164());
            this.imageList2.Images.SetKeyName(3, StringTable.GetString165());
            this.imageList2.Images.SetKeyName(4, StringTable.GetString163());
            this.imageList2.Images.SetKeyName(5, StringTable.GetString166());
            this.imageList2.Images.SetKeyName(6, StringTable.GetString167());
            this.imageList2.Images.SetKeyName(7, StringTable.GetString168());
            this.imageList2.Images.SetKeyName(8, StringTable.GetString169());
            this.imageList2.Images.SetKeyName(9, StringTable.GetString170());
            this.imageList2.Images.SetKeyName(10, StringTable.GetString172());
            this.imageList2.Images.SetKeyName(11, StringTable.GetString171());
            this.imageList2.Images.SetKeyName(12, StringTable.GetString173());
            this.imageList2.Images.SetKeyName(13, StringTable.GetString174());
            this.imageList2.Images.SetKeyName(14, StringTable.GetString175());
            this.imageList2.Images.SetKeyName(15, StringTable.GetString177());
            this.imageList2.Images.SetKeyName(16, StringTable.GetString176());
            this.imageList2.Images.SetKeyName(17, StringTable.GetString178());
            this.imageList2.Images.SetKeyName(18, StringTable.GetString179());
            this.imageList2.Images.SetKeyName(19, StringTable.GetString180());
            this.imageList2.Images.SetKeyName(20, StringTable.GetString181());
            this.imageList2.Images.SetKeyName(21, StringTable.GetString182());
            this.imageList2.Images.SetKeyName(22, StringTable.GetString183());
            this.imageList2.Images.SetKeyName(23, StringTable.GetString184());
            this.imageList2.Images.SetKeyName(24, StringTable.GetString185());
            this.imageList2.Images.SetKeyName(25, StringTable.GetString186());
            this.imageList2.Images.SetKeyName(26, StringTable.GetString187());
            this.imageList2.Images.SetKeyName(27, StringTable.GetString188());
            this.imageList2.Images.SetKeyName(28, StringTable.GetString189());
            this.imageList2.Images.SetKeyName(29, StringTable.GetString190());
            this.imageList2.Images.SetKeyName(30, StringTable.GetString192());
            this.imageList2.Images.SetKeyName(31, StringTable.GetString191());
            this.imageList2.Images.SetKeyName(32, StringTable.GetString193());
            this.imageList2.Images.SetKeyName(33, StringTable.GetString194());
            this.imageList2.Images.SetKeyName(34, StringTable.GetString195());
            this.imageList2.Images.SetKeyName(35, StringTable.GetString197());
            this.imageList2.Images.SetKeyName(36, StringTable.GetString196());
            this.imageList2.Images.SetKeyName(37, StringTable.GetString198());
            this.imageList2.Images.SetKeyName(38, StringTable.GetString199());
            this.imageList2.Images.SetKeyName(39, StringTable.GetString201());
            this.imageList2.Images.SetKeyName(40, StringTable.GetString202());
            this.imageList2.Images.SetKeyName(41, StringTable.GetString200());
            this.imageList2.Images.SetKeyName(42, StringTable.GetString203());
            this.imageList2.Images.SetKeyName(43, StringTable.GetString204());
            this.imageList2.Images.SetKeyName(44, StringTable.GetString205());
            this.imageList2.Images.SetKeyName(45, StringTable.GetString206());
            this.imageList2.Images.SetKeyName(46, StringTable.GetString208());
            this.imageList2.Images.SetKeyName(47, StringTable.GetString207());
            this.imageList2.Images.SetKeyName(48, StringTable.GetString158());
            this.imageList2.Images.SetKeyName(49, StringTable.GetString209());
            this.imageList2.Images.SetKeyName(50, StringTable.GetString210());
            this.imageList2.Images.SetKeyName(51, StringTable.GetString211());
            this.imageList2.Images.SetKeyName(52, StringTable.GetString212());
            this.imageList2.Images.SetKeyName(53, StringTable.GetString213());
            this.imageList2.Images.SetKeyName(54, StringTable.GetString214());
            this.imageList2.Images.SetKeyName(55, StringTable.GetString215());
            this.imageList2.Images.SetKeyName(56, StringTable.GetString216());
            this.imageList2.Images.SetKeyName(57, StringTable.GetString217());
            this.imageList2.Images.SetKeyName(58, StringTable.GetString219());
            this.imageList2.Images.SetKeyName(59, StringTable.GetString220());
            this.imageList2.Images.SetKeyName(60, StringTable.GetString218());
            this.imageList2.Images.SetKeyName(61, StringTable.GetString222());
            this.imageList2.Images.SetKeyName(62, StringTable.GetString221());
            this.imageList2.Images.SetKeyName(63, StringTable.GetString223());
            this.imageList2.Images.SetKeyName(64, StringTable.GetString224());
            this.imageList2.Images.SetKeyName(65, StringTable.GetString225());
            this.imageList2.Images.SetKeyName(66, StringTable.GetString226());
            this.imageList2.Images.SetKeyName(67, StringTable.GetString227());
            this.imageList2.Images.SetKeyName(68, StringTable.GetString228());
            this.imageList2.Images.SetKeyName(69, StringTable.GetString229());
            this.imageList2.Images.SetKeyName(70, StringTable.GetString230());
            this.imageList2.Images.SetKeyName(71, StringTable.GetString231());
            this.imageList2.Images.SetKeyName(72, StringTable.GetString232());
            this.imageList2.Images.SetKeyName(73, StringTable.GetString233());
            this.imageList2.Images.SetKeyName(74, StringTable.GetString234());
            this.imageList2.Images.SetKeyName(75, StringTable.GetString235());
            this.imageList2.Images.SetKeyName(76, StringTable.GetString236());
            this.imageList2.Images.SetKeyName(77, StringTable.GetString237());
            this.imageList2.Images.SetKeyName(78, StringTable.GetString238());
            this.imageList2.Images.SetKeyName(79, StringTable.GetString240());
            this.imageList2.Images.SetKeyName(80, StringTable.GetString241());
            this.imageList2.Images.SetKeyName(81, StringTable.GetString242());
            this.imageList2.Images.SetKeyName(82, StringTable.GetString243());
            this.imageList2.Images.SetKeyName(83, StringTable.GetString239());
            this.imageList2.Images.SetKeyName(84, StringTable.GetString244());
            this.imageList2.Images.SetKeyName(85, StringTable.GetString245());
            this.imageList2.Images.SetKeyName(86, StringTable.GetString246());
            this.imageList2.Images.SetKeyName(87, StringTable.GetString247());
            this.imageList2.Images.SetKeyName(88, StringTable.GetString249());
            this.imageList2.Images.SetKeyName(89, StringTable.GetString250());
            this.imageList2.Images.SetKeyName(90, StringTable.GetString248());
            this.imageList2.Images.SetKeyName(91, StringTable.GetString251());
            this.imageList2.Images.SetKeyName(92, StringTable.GetString252());
            this.imageList2.Images.SetKeyName(93, StringTable.GetString253());
            this.imageList2.Images.SetKeyName(94, StringTable.GetString254());
            this.imageList2.Images.SetKeyName(95, StringTable.GetString255());
            this.imageList2.Images.SetKeyName(96, StringTable.GetString256());
            this.imageList2.Images.SetKeyName(97, StringTable.GetString257());
            this.imageList2.Images.SetKeyName(98, StringTable.GetString258());
            this.imageList2.Images.SetKeyName(99, StringTable.GetString259());
            this.imageList2.Images.SetKeyName(100, StringTable.GetString260());
            this.imageList2.Images.SetKeyName(101, StringTable.GetString261());
            this.imageList2.Images.SetKeyName(102, StringTable.GetString262());
            this.imageList2.Images.SetKeyName(103, StringTable.GetString263());
            this.imageList2.Images.SetKeyName(104, StringTable.GetString264());
            this.imageList2.Images.SetKeyName(105, StringTable.GetString265());
            this.imageList2.Images.SetKeyName(106, StringTable.GetString266());
            this.imageList2.Images.SetKeyName(107, StringTable.GetString267());
            this.imageList2.Images.SetKeyName(108, StringTable.GetString268());
            this.imageList2.Images.SetKeyName(109, StringTable.GetString269());
            this.imageList2.Images.SetKeyName(110, StringTable.GetString270());
            this.imageList2.Images.SetKeyName(111, StringTable.GetString271());
            this.imageList2.Images.SetKeyName(112, StringTable.GetString273());
            this.imageList2.Images.SetKeyName(113, StringTable.GetString272());
            this.imageList2.Images.SetKeyName(114, StringTable.GetString274());
            this.imageList2.Images.SetKeyName(115, StringTable.GetString275());
            this.imageList2.Images.SetKeyName(116, StringTable.GetString276());
            this.imageList2.Images.SetKeyName(117, StringTable.GetString277());
            this.imageList2.Images.SetKeyName(118, StringTable.GetString279());
            this.imageList2.Images.SetKeyName(119, StringTable.GetString280());
            this.imageList2.Images.SetKeyName(120, StringTable.GetString278());
            this.imageList2.Images.SetKeyName(121, StringTable.GetString281());
            this.imageList2.Images.SetKeyName(122, StringTable.GetString283());
            this.imageList2.Images.SetKeyName(123, StringTable.GetString284());
            this.imageList2.Images.SetKeyName(124, StringTable.GetString285());
            this.imageList2.Images.SetKeyName(125, StringTable.GetString286());
            this.imageList2.Images.SetKeyName(126, StringTable.GetString287());
            this.imageList2.Images.SetKeyName(127, StringTable.GetString282());
            this.imageList2.Images.SetKeyName(128, StringTable.GetString288());
            this.imageList2.Images.SetKeyName(129, StringTable.GetString289());
            this.imageList2.Images.SetKeyName(130, StringTable.GetString290());
            this.imageList2.Images.SetKeyName(131, StringTable.GetString291());
            this.imageList2.Images.SetKeyName(132, StringTable.GetString292());
            this.imageList2.Images.SetKeyName(133, StringTable.GetString293());
            this.imageList2.Images.SetKeyName(134, StringTable.GetString294());
            this.imageList2.Images.SetKeyName(135, StringTable.GetString296());
            this.imageList2.Images.SetKeyName(136, StringTable.GetString295());
            this.imageList2.Images.SetKeyName(137, StringTable.GetString297());
            this.imageList2.Images.SetKeyName(138, StringTable.GetString298());
            this.imageList2.Images.SetKeyName(139, StringTable.GetString299());
            this.imageList2.Images.SetKeyName(140, StringTable.GetString300());
            this.imageList2.Images.SetKeyName(141, StringTable.GetString301());
            this.imageList2.Images.SetKeyName(142, StringTable.GetString302());
            this.imageList2.Images.SetKeyName(143, StringTable.GetString303());
            this.imageList2.Images.SetKeyName(144, StringTable.GetString304());
            this.imageList2.Images.SetKeyName(145, StringTable.GetString305());
            this.imageList2.Images.SetKeyName(146, StringTable.GetString306());
            this.imageList2.Images.SetKeyName(147, StringTable.GetString308());
            this.imageList2.Images.SetKeyName(148, StringTable.GetString307());
            this.imageList2.Images.SetKeyName(149, StringTable.GetString309());
            this.imageList2.Images.SetKeyName(150, StringTable.GetString310());
            this.imageList2.Images.SetKeyName(151, StringTable.GetString311());
            this.imageList2.Images.SetKeyName(152, StringTable.GetString312());
            this.imageList2.Images.SetKeyName(153, StringTable.GetString313());
            this.imageList2.Images.SetKeyName(154, StringTable.GetString315());
            this.imageList2.Images.SetKeyName(155, StringTable.GetString314());
            this.imageList2.Images.SetKeyName(156, StringTable.GetString316());
            this.imageList2.Images.SetKeyName(157, StringTable.GetString317());
            this.imageList2.Images.SetKeyName(158, StringTable.GetString318());
            this.imageList2.Images.SetKeyName(159, StringTable.GetString319());
            this.imageList2.Images.SetKeyName(160, StringTable.GetString320());
            this.imageList2.Images.SetKeyName(161, StringTable.GetString321());
            this.imageList2.Images.SetKeyName(162, StringTable.GetString322());
            this.imageList2.Images.SetKeyName(163, StringTable.GetString323());
            this.imageList2.Images.SetKeyName(164, StringTable.GetString324());
            this.imageList2.Images.SetKeyName(165, StringTable.GetString325());
            this.imageList2.Images.SetKeyName(166, StringTable.GetString326());
            this.imageList2.Images.SetKeyName(167, StringTable.GetString327());
            this.imageList2.Images.SetKeyName(168, StringTable.GetString328());
            this.imageList2.Images.SetKeyName(169, StringTable.GetString329());
            this.imageList2.Images.SetKeyName(170, StringTable.GetString330());
            this.imageList2.Images.SetKeyName(171, StringTable.GetString331());
            this.imageList2.Images.SetKeyName(172, StringTable.GetString333());
            this.imageList2.Images.SetKeyName(173, StringTable.GetString334());
            this.imageList2.Images.SetKeyName(174, StringTable.GetString332());
            this.imageList2.Images.SetKeyName(175, StringTable.GetString336());
            this.imageList2.Images.SetKeyName(176, StringTable.GetString337());
            this.imageList2.Images.SetKeyName(177, StringTable.GetString338());
            this.imageList2.Images.SetKeyName(178, StringTable.GetString335());
            this.imageList2.Images.SetKeyName(179, StringTable.GetString339());
            this.imageList2.Images.SetKeyName(180, StringTable.GetString340());
            this.imageList2.Images.SetKeyName(181, StringTable.GetString341());
            this.imageList2.Images.SetKeyName(182, StringTable.GetString342());
            this.imageList2.Images.SetKeyName(183, StringTable.GetString343());
            this.imageList2.Images.SetKeyName(184, StringTable.GetString344());
            this.imageList2.Images.SetKeyName(185, StringTable.GetString345());
            this.imageList2.Images.SetKeyName(186, StringTable.GetString346());
            this.imageList2.Images.SetKeyName(187, StringTable.GetString347());
            this.imageList2.Images.SetKeyName(188, StringTable.GetString348());
            this.imageList2.Images.SetKeyName(189, StringTable.GetString349());
            this.imageList2.Images.SetKeyName(190, StringTable.GetString350());
            this.imageList2.Images.SetKeyName(191, StringTable.GetString352());
            this.imageList2.Images.SetKeyName(192, StringTable.GetString351());
            this.imageList2.Images.SetKeyName(193, StringTable.GetString353());
            this.imageList2.Images.SetKeyName(194, StringTable.GetString354());
            this.imageList2.Images.SetKeyName(195, StringTable.GetString355());
            this.imageList2.Images.SetKeyName(196, StringTable.GetString356());
            this.imageList2.Images.SetKeyName(197, StringTable.GetString357());
            this.imageList2.Images.SetKeyName(198, StringTable.GetString358());
            this.imageList2.Images.SetKeyName(199, StringTable.GetString359());
            this.imageList2.Images.SetKeyName(200, StringTable.GetString362());
            this.imageList2.Images.SetKeyName(201, StringTable.GetString361());
            this.imageList2.Images.SetKeyName(202, StringTable.GetString363());
            this.imageList2.Images.SetKeyName(203, StringTable.GetString364());
            this.imageList2.Images.SetKeyName(204, StringTable.GetString360());
            this.imageList2.Images.SetKeyName(205, StringTable.GetString365());
            this.imageList2.Images.SetKeyName(206, StringTable.GetString366());
            this.imageList2.Images.SetKeyName(207, StringTable.GetString367());
            this.imageList2.Images.SetKeyName(208, StringTable.GetString368());
            this.imageList2.Images.SetKeyName(209, StringTable.GetString369());
            this.imageList2.Images.SetKeyName(210, StringTable.GetString370());
            this.imageList2.Images.SetKeyName(211, StringTable.GetString372());
            this.imageList2.Images.SetKeyName(212, StringTable.GetString371());
            this.imageList2.Images.SetKeyName(213, StringTable.GetString373());
            this.imageList2.Images.SetKeyName(214, StringTable.GetString374());
            this.imageList2.Images.SetKeyName(215, StringTable.GetString375());
            this.imageList2.Images.SetKeyName(216, StringTable.GetString377());
            this.imageList2.Images.SetKeyName(217, StringTable.GetString378());
            this.imageList2.Images.SetKeyName(218, StringTable.GetString376());
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = StringTable.GetString38();
            this.saveFileDialog1.FileName = StringTable.GetString464();
            try { this.saveFileDialog1.Filter = StringTable.GetString465(); } catch (ArgumentException) { }
            // 
            // frmCardManager
            // 
            this.AllowDrop = true;
            this.ClientSize = new System.Drawing.Size(1100, 700);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.listView1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.GetString466())));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = StringTable.GetString467();
            this.Text = StringTable.GetString468();
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.onFormClosing);
            this.Load += new System.EventHandler(this.toolStripComboBoxReader_Selected);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.lockControlPanel.ResumeLayout(false);
            this.lockControlPanel.PerformLayout();
            this.debugToolStrip.ResumeLayout(false);
            this.debugToolStrip.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
