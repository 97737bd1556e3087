/*
 * Entry point that lets only one instance of the tray notifier run. It holds a named mutex, builds
 * frmMain, installs a MessageFilter bound to it and runs the message loop until the form exits. A
 * second instance only shows an error box. The generated resource and settings classes give lazy
 * access to the assembly's resources and to a synchronized settings instance.
 */
using System;
using System.Windows.Forms;

namespace TrayHost
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Every exception, including the one frmMain rethrows when the card factory fails, is
            // swallowed here, so the process ends without further notice.
            try
            {
                bool createdNew;
                // The mutex name is the product name, so any second start of the same product sees
                // createdNew false; initiallyOwned true makes this thread the owner.
                System.Threading.Mutex mutex = new System.Threading.Mutex(true, Application.ProductName, out createdNew);


                if (createdNew)
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    // The form is fully constructed, including the stdin thread and the card
                    // factory, before the filter is installed.
                    SmartNotifier.frmMain frm = new SmartNotifier.frmMain();
                    // A message filter sees every message the loop takes from this thread's queue,
                    // so a posted registered message reaches showNotify even before it is
                    // dispatched to a window.
                    Application.AddMessageFilter(new SmartNotifier.MessageFilter(frm));
                    Application.Run(frm);
                    // Released on the same thread that acquired it, which Mutex requires; it is
                    // reached only after Run returns normally.
                    mutex.ReleaseMutex();
                }
                else
                {
                    MessageBox.Show("smartcard notifier is already running!", "SmartNotifier", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch(Exception ) { }
        }

    }

    /// <summary>
    /// Strongly typed accessor for the TrayHost.NotifierResources resources of this assembly.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class NotifierResources
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal NotifierResources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // Created on first access and then reused.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TrayHost.NotifierResources", typeof(NotifierResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                // When null, lookups use the current thread's UI culture.
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.6.0.0")]
    internal sealed class AppSettings : global::System.Configuration.ApplicationSettingsBase
    {
        public static AppSettings Default
        {
            get { return defaultInstance; }
        }

        public AppSettings()
        {
        }
        /// <summary>
        /// Synchronized wraps the settings so that Default can be used from several threads.
        /// </summary>
        private static AppSettings defaultInstance = (AppSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new AppSettings()));
    }
}
