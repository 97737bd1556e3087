using System;
using System.Windows.Forms;
using libSmartCard;
using libSmartCard.UI;

namespace libInterface
{
    /// <summary>
    /// A plug-in of the card manager: a tree of nodes under the card, pages for them and toolbar
    /// items. The host finds it in a DLL beside the program and creates it with a parameterless
    /// constructor.
    /// </summary>
    public interface ISmartPlugIn
    {
        string Name { get; }
        string VersionString { get; }
        string Description { get; }
        /// <summary>
        /// File name of the documentation, relative to VersionInformation.PathToDocumentation.
        /// </summary>
        string Documentation { get; }
        int Ranking { get; }
        bool NeedsElevatedRights { get; }
        bool RunsElevated { get; }
        bool UseAccessControl { get; }
        Languages Language { get; set; }
        /// <summary>
        /// The plug-in's tree when it is active; its Name is the plug-in's Name.
        /// </summary>
        TreeNode TopNode { get; }
        /// <summary>
        /// The node shown when the plug-in is deactivated; its Name is the plug-in's Name.
        /// </summary>
        TreeNode DisabledNode { get; }
        ToolStripItem[] Items { get; }

        bool Initialize(SmartCard card, VersionInformation version);
        void DeActivate();
        /// <summary>
        /// True when the node belongs to this plug-in and was handled.
        /// </summary>
        bool NodeSelected(TreeNode node);
        void GlobalCardControlEvent(GlobalCardControlArgs args);
        void updateLanguage();
        void throwShowNotify(object sender, NotifyShowEventArgs e);

        event EventHandler<UserControlChangedArgs> UserControlChanged;
        event EventHandler<GlobalCardControlArgs> GlobalCardControl;
        event EventHandler<NotifyShowEventArgs> ShowNotify;
    }

    /// <summary>
    /// The custom user interface the host programs load from a DLL beside them: product title and
    /// version, start form and screen, info, support and terms forms, and its defaults.
    /// </summary>
    public interface ICustomUI
    {
        string Title { get; }
        string TitleNotifier { get; }
        int MajorVersion { get; }
        int MinorVersion { get; }
        VersionType Versiontype { get; }
        bool useAccessControl { get; }
        Languages[] supportedLanguages { get; }
        bool PinPadDefaultUse { get; set; }
        bool PinPadCanEdit { get; }
        /// <summary>
        /// File name of the help document, relative to VersionInformation.PathToDocumentation.
        /// </summary>
        string HelpDocument { get; }

        Form getStartForm();
        UserControl getStartScreen();
        Form getInfoForm();
        Form getNotifierInfoForm();
        Form getSupportInfoForm();
        Form getAGBForm();
        void setVersionInformation(VersionInformation version);
        void updateLanguage(Languages language);
    }
}
