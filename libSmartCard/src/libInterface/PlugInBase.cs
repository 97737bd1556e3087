using System;
using System.Collections.Generic;
using System.Windows.Forms;
using libSmartCard;
using libSmartCard.UI;
using libSmartCard.Utility;

namespace libInterface
{
    /// <summary>
    /// Base of the card manager's plug-ins: holds the card, the version information, the text
    /// table, the plug-in's tree and toolbar items, and raises the plug-in events.
    /// </summary>
    public abstract class PlugInBase : ISmartPlugIn
    {
        protected TreeNode myTopNode;
        private TreeNode myDisabledNode;
        protected SmartCard myCard;
        public VersionInformation v;
        protected mL myLanguage;
        protected bool initialized;
        protected List<ToolStripItem> myItems = new List<ToolStripItem>();
        protected GlobalPins myGlobals;

        private readonly string name, description, version, disabledText, documentation;
        private readonly int ranking;

        /// <param name="name">the plug-in's name, key of its nodes and text key of its top node</param>
        /// <param name="description">text key of the description</param>
        /// <param name="version">the version text</param>
        /// <param name="disabledText">text key of the node shown while deactivated</param>
        /// <param name="ranking">position among the plug-ins</param>
        /// <param name="documentation">file name of the documentation</param>
        /// <param name="language">the plug-in's text table</param>
        protected PlugInBase(string name, string description, string version, string disabledText, int ranking, string documentation, mL language)
        {
            this.name = name;
            this.description = description;
            this.version = version;
            this.disabledText = disabledText;
            this.ranking = ranking;
            this.documentation = documentation;
            myLanguage = language;
        }

        public abstract Type getType();
        public abstract bool isCompatible();
        public abstract bool isInstalled();
        public abstract bool InstallApp();
        public abstract bool UnInstallApp();

        public string Name { get { return name; } }
        public string Description { get { return myLanguage.getOrNot(description); } }
        public string VersionString { get { return version; } }
        public string Documentation { get { return documentation; } }
        public int Ranking { get { return ranking; } }
        public virtual bool NeedsElevatedRights { get { return false; } }
        public bool RunsElevated { get { return Helper.IsProcessElevated; } }
        public bool UseAccessControl { get { return v != null && v.UseAccessControl; } }

        public Languages Language
        {
            get { return myLanguage.Language; }
            set { myLanguage.Language = value; }
        }

        public TreeNode TopNode { get { return myTopNode; } }

        public TreeNode DisabledNode
        {
            get
            {
                if (myDisabledNode == null) myDisabledNode = new TreeNode { Name = Name, ForeColor = System.Drawing.SystemColors.GrayText };
                myDisabledNode.Text = myLanguage.getOrNot(disabledText);
                return myDisabledNode;
            }
        }

        public ToolStripItem[] Items { get { return myItems.Count == 0 ? null : myItems.ToArray(); } }

        public event EventHandler<UserControlChangedArgs> UserControlChanged;
        public event EventHandler<GlobalCardControlArgs> GlobalCardControl;
        public event EventHandler<NotifyShowEventArgs> ShowNotify;

        /// <summary>
        /// Takes the card and the version information; the plug-in then builds its tree.
        /// </summary>
        public virtual bool Initialize(SmartCard card, VersionInformation version)
        {
            if (card == null || version == null) return false;
            myCard = card;
            v = version;
            myLanguage.Language = version.Language;
            initialized = false;
            myItems.Clear();
            return true;
        }

        public virtual void DeActivate()
        {
            initialized = false;
            myItems.Clear();
            if (myTopNode != null) myTopNode.Nodes.Clear();
            myCard = null;
        }

        public virtual void RefreshData()
        {
        }

        /// <summary>
        /// True for the plug-in's own top node; the derived plug-in handles its children.
        /// </summary>
        public virtual bool NodeSelected(TreeNode t)
        {
            return t != null && (t == myTopNode || t == myDisabledNode);
        }

        public virtual void GlobalCardControlEvent(GlobalCardControlArgs args)
        {
        }

        public virtual void updateLanguage()
        {
            if (myTopNode != null) myTopNode.Text = myLanguage.getOrNot(Name);
        }

        protected void createStandardTopNode()
        {
            myTopNode = new TreeNode(myLanguage.getOrNot(Name)) { Name = Name, Tag = this };
        }

        protected TreeNode addChildNode(string text, string name, string imageKey)
        {
            TreeNode node = new TreeNode(text) { Name = name, ImageKey = imageKey, SelectedImageKey = imageKey };
            myTopNode.Nodes.Add(node);
            return node;
        }

        protected bool isDirectChild(TreeNode t)
        {
            return t != null && myTopNode != null && t.Parent == myTopNode;
        }

        public void throwGlobalCardControl(object sender, GlobalCardControlArgs e)
        {
            EventHandler<GlobalCardControlArgs> handler = GlobalCardControl;
            if (handler != null) handler(sender, e);
        }

        public void throwUserControlChanged(object sender, UserControlChangedArgs e)
        {
            EventHandler<UserControlChangedArgs> handler = UserControlChanged;
            if (handler != null) handler(sender, e);
        }

        public void throwShowNotify(object sender, NotifyShowEventArgs e)
        {
            EventHandler<NotifyShowEventArgs> handler = ShowNotify;
            if (handler != null) handler(sender, e);
        }

        public void throwOKNotify(object sender, string title, string text)
        {
            throwShowNotify(sender, new NotifyShowEventArgs(title, new string[] { text }, NotifyImages.Image_OK, 2000));
        }
    }

    /// <summary>
    /// A plug-in whose pages use the card's PIN: makes sure it is verified before card writes.
    /// </summary>
    public abstract class PlugInPin : PlugInBase
    {
        protected PlugInPin(string name, string description, string version, string disabledText, int ranking, string documentation, mL language)
            : base(name, description, version, disabledText, ranking, documentation, language)
        {
        }

        /// <summary>
        /// Makes sure the card's default PIN is verified, asking for it unless it was verified on
        /// this connection (or always, when forced); false when cancelled or refused.
        /// </summary>
        public bool PinEnterIfNeeded(bool force)
        {
            if (myCard == null) return false;
            if (!force && myCard.IsVerified(0)) return true;
            PinRuleReturnValue rule;
            return UIFunctions.doPinLogin(0, Name, myCard, 6, 18, v.UsePinPad, v.PathToConfig, false, out rule) == UIFunctions.LoginReturn.Login;
        }
    }
}
