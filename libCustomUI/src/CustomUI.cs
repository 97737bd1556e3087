using System.Reflection;
using System.Windows.Forms;
using libInterface;
using libSmartCard.UI;

namespace libCustomUI
{
    /// <summary>
    /// The custom user interface the card manager and the notifier load from this assembly: the
    /// forms of this assembly in the language of its text table, with the version information the
    /// host hands over; title and version are this assembly's own.
    /// </summary>
    public class CustomUI : ICustomUI
    {
        private readonly mlPritazo ml = new mlPritazo(Languages.german);
        private VersionInformation version;
        private frmStarter startForm;

        public string Title { get { return typeof(CustomUI).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product; } }
        public string TitleNotifier { get { return Title; } }
        public int MajorVersion { get { return typeof(CustomUI).Assembly.GetName().Version.Major; } }
        public int MinorVersion { get { return typeof(CustomUI).Assembly.GetName().Version.Minor; } }
        public VersionType Versiontype { get { return VersionType.Public; } }
        public bool useAccessControl { get { return false; } }

        /// <summary>
        /// The languages of the text table's two text columns.
        /// </summary>
        public Languages[] supportedLanguages { get { return new[] { Languages.german, Languages.english }; } }

        public bool PinPadDefaultUse { get; set; }
        public bool PinPadCanEdit { get { return true; } }

        /// <summary>
        /// The help document, doc/libCustomUI.txt, which the build places in the host's documentation
        /// folder (bin/GetString80/).
        /// </summary>
        public string HelpDocument { get { return "libCustomUI.txt"; } }

        /// <summary>
        /// The host asks for the start form more than once per showing and closes it by name, so
        /// one instance serves every showing.
        /// </summary>
        public Form getStartForm()
        {
            if (startForm == null || startForm.IsDisposed)
            {
                startForm = new frmStarter();
            }
            return startForm;
        }

        public UserControl getStartScreen()
        {
            return null;
        }

        public Form getInfoForm()
        {
            return new frmInfo(version, ml);
        }

        public Form getNotifierInfoForm()
        {
            return getInfoForm();
        }

        public Form getSupportInfoForm()
        {
            return new frmSupport(ml);
        }

        public Form getAGBForm()
        {
            return new frmAGB(ml);
        }

        public void setVersionInformation(VersionInformation version)
        {
            this.version = version;
        }

        public void updateLanguage(Languages language)
        {
            ml.Language = language;
        }
    }
}
