/*
 * Adds a maintenance plug-in to the card tree: a top node with a reset child (left out under Mono)
 * and a certificate-view child, each of which opens its own user control when selected. Initialize
 * must run first, because it creates the top node and the CertificateManager that the later steps
 * depend on. When the certificate child is selected, container data is read from the card first.
 * The key list is then built by joining the app.xml tables with the card's applications, and each
 * entry is checked against the card through the CertificateManager. RefreshData rebuilds the child
 * nodes and can reselect a remembered node.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using libSmartCard;
using libSmartCard.Utility;
using libInterface;
using libSmartCard.UI;
using System.IO;
using System.Data;
using App.Text;

namespace libMaintenance
{
    public class Maintenance : PlugInPin
    {
        /// <summary>
        /// Created only in Initialize. If readKeyList runs before that, the null reference is
        /// caught there, readKeyList returns false, and NodeSelected throws a SmartCardException.
        /// </summary>
        private CertificateManager cm;
        public override Type getType()
        {
            return typeof(Maintenance);
        }

        /// <summary>
        /// Replaced by each selection of the certificate node with whatever readContainerInfo
        /// returns.
        /// </summary>
        private List<ContainerInfo> ci = new List<ContainerInfo>();
        /// <summary>
        /// readKeyList rebuilds this list from scratch on every call.
        /// </summary>
        private List<onCardCertificate> keys = new List<onCardCertificate>();
        /// <summary>
        /// Sentinel meaning that no node should be reselected. RefreshData compares against this
        /// exact string, and RefreshData(string) overwrites it.
        /// </summary>
        private string SelectTreeNode = "____none";
        /// <summary>
        /// The language table built here is handed to the base class, which reads its entries
        /// through get and getOrNot.
        /// </summary>
        public Maintenance()
            : base(StringStore.GetString26(), StringStore.GetString189(), 
            StringStore.GetString190(), StringStore.GetString101(), 110, StringStore.GetString191(), new mlMaintenance( Languages.STANDARD )) 
        { 
        }

        #region Populate Nodes

        /// <summary>
        /// Does nothing until Initialize has created the top node. After that, it discards all
        /// child nodes and adds them again from the current language. If a node name is remembered,
        /// that node is also selected, expanded and kept highlighted.
        /// </summary>
        public override void RefreshData()
        {
            if (myTopNode == null)
            {
                return;
            }

            myTopNode.Nodes.Clear();

            // Runs before the children are added so that their labels come from the current
            // language.
            updateLanguage();

            // Under Mono the reset child is never added, so NodeSelected can never receive the
            // GetString75 name there.
            if (!Helper.IsRunningOnMono())
            {
                // The second argument is the same StringStore entry that NodeSelected compares
                // with t.Name to choose a control.
                addChildNode(myLanguage.get(StringStore.GetString93()), StringStore.GetString75(), "Reset.ico");
            }
            addChildNode(myLanguage.get(StringStore.GetString96()), StringStore.GetString72(), "img/img-certman.gif");
            // Only a name stored through RefreshData(string) gets past this check. The name stays
            // stored, so every later refresh reselects it.
            if (SelectTreeNode != "____none")
            {
                foreach (System.Windows.Forms.TreeNode tn in myTopNode.Nodes)
                {
                    if (tn.Name == SelectTreeNode)
                    {
                        // Assigns only when a different node, or none, is selected. The
                        // null-conditional turns "nothing selected" into a mismatch.
                        if (tn.TreeView.SelectedNode?.Name != tn.Name)
                        {
                            tn.TreeView.SelectedNode = tn;
                        }
                        tn.TreeView.Update();
                        // SelectedNode is tn at this point, so tn is the node that gets expanded.
                        tn.TreeView.SelectedNode.Expand();
                        // Keeps the selection highlighted when the tree loses focus. The return
                        // stops at the first child whose name matches.
                        tn.TreeView.HideSelection = false;
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Stores the name before refreshing. Later calls to RefreshData() without an argument keep
        /// reselecting this node.
        /// </summary>
        public void RefreshData(string SelectNode)
        {
            SelectTreeNode = SelectNode;
            RefreshData();
        }

        #endregion
        #region Implemented Methods

        /// <summary>
        /// Every return path pairs the WaitCursorStart with a WaitCursorStop. If base.Initialize
        /// fails, the method returns false without changing initialized. createStandardTopNode must
        /// come before RefreshData, which would otherwise return early.
        /// </summary>
        public override bool Initialize(SmartCard s, VersionInformation ver)
        {
            // Under Mono this returns before base.Initialize, after the matching WaitCursorStop.
            throwGlobalCardControl(this, GlobalCardControlArgs.WaitCursorStart(Name));
            if (Helper.IsRunningOnMono())
            {
                initialized = false;
                throwGlobalCardControl(this, GlobalCardControlArgs.WaitCursorStop(Name));
                return false;
            }
            if (!base.Initialize(s, ver))
            {
                throwGlobalCardControl(this, GlobalCardControlArgs.WaitCursorStop(Name));
                return false;
            }

            createStandardTopNode();
            // The CertificateManager is bound to this card and to the language active at
            // initialization.
            cm = new CertificateManager(s, this.myLanguage.Language, null);

            RefreshData();


            throwGlobalCardControl(this, GlobalCardControlArgs.WaitCursorStop(Name));
            return initialized = true;
        }

        /// <summary>
        /// The base class gets the first chance to handle the node, and only direct children of the
        /// top node are handled here. A direct child that matches neither name still returns true.
        /// </summary>
        public override bool NodeSelected(TreeNode t)
        {
            if (base.NodeSelected(t))
                return true;
            if (!isDirectChild(t)) return false;

            if (t.Name == StringStore.GetString75())
            {
                ucCSPConfig ucc = new ucCSPConfig(this, myCard, v);
                throwUserControlChanged(this, new UserControlChangedArgs(ucc));
                throwOKNotify(this, myLanguage.get(StringStore.GetString75()), myLanguage.get(StringStore.GetString60()));
            }
            if (t.Name == StringStore.GetString72())
            {
                // The control is shown before any data is read, so it stays visible even when the
                // later steps fail.
                ucMapFileView ucCert = new ucMapFileView(v, this);
                throwUserControlChanged(this, new UserControlChangedArgs(ucCert));
                // A null result returns false after the control has already been shown. A failed
                // key read throws instead.
                ci = ContainerInfo.readContainerInfo(myCard);
                if (ci == null) return false;
                throwOKNotify(this, myLanguage.get(StringStore.GetString66()), myLanguage.get(StringStore.GetString60()));
                if (!readKeyList())
                {
                    throw new SmartCardException(StringStore.GetString194(), StringStore.GetString195());
                }
                throwOKNotify(this, myLanguage.get(StringStore.GetString69()), myLanguage.get(StringStore.GetString60()));
                // Both lists are passed as arrays together with the node name. Later changes to ci
                // or keys therefore do not touch the arrays already passed.
                ucCert.LoadData(ci.ToArray(), keys.ToArray(), myCard, t.Name);
                throwOKNotify(this, myLanguage.get(StringStore.GetString72()), myLanguage.get(StringStore.GetString60()));
            }
            return true;
        }

        /// <summary>
        /// Reads app.xml from the configuration path into a DataSet. For each "app" row, it finds
        /// the first application of v whose AID equals the row's aid, and then the first
        /// "keyconfig" row with the same id value. That yields at most one key per app row. Zero
        /// matches still returns true. Any exception returns false, leaving whatever entries were
        /// added before it.
        /// </summary>
        private bool readKeyList()
        {
            keys = new List<onCardCertificate>();
            try
            {
                // Checked before touching the file, so a missing application list fails without
                // any I/O.
                if (v.Applications == null)
                    return false;
                DataSet ds = new DataSet();
                // FileShare.ReadWrite allows opening the file while another handle holds it open
                // for writing. The path is joined with a backslash.
                FileStream fs = new FileStream(
                    v.PathToConfig + "\\app.xml",
                    FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                using (fs)
                {
                    if (!fs.CanRead) return false;
                    ds.BeginInit();
                    ds.ReadXml(fs);
                    ds.EndInit();
                    fs.Close();
                }
                // Requires exactly nine columns. A missing "keyconfig" or "app" table throws
                // instead, and the catch turns that into false.
                if (ds.Tables["keyconfig"].Columns.Count != 9) return false;
                foreach (DataRow dr in ds.Tables["app"].Rows)
                {
                    // The unboxing cast succeeds only if the column holds an Int32. Any other type
                    // throws and ends the whole read with false.
                    int id = (int)dr[StringStore.GetString198()];
                    foreach (Applications aId in v.Applications)
                    {
                        // Exact, case-sensitive string comparison of the AIDs.
                        if ((string)dr["aid"] == aId.AID)
                        {
                            foreach (DataRow dr2 in ds.Tables["keyconfig"].Rows)
                            {
                                if ((int)dr2[StringStore.GetString198()] == id)
                                {
                                    onCardCertificate c = new onCardCertificate();
                                    c.Aid = (string)dr["aid"];
                                    c.AppName = (string)dr["name"];
                                    c.ShortAppName = (string)dr["shortname"];
                                    // "internal" and "deletable" count as true for any casing of
                                    // TRUE; every other value is false.
                                    c.Internal = ((string)dr["internal"]).ToUpper() == "TRUE";
                                    c.Keyid = (string)dr2["keyid"];
                                    c.Deletable = ((string)dr2["deletable"]).ToUpper() == "TRUE";
                                    c.Fileid = (string)dr2["fileid"];
                                    c.FileidPublic = (string)dr2["fileid-public"];
                                    c.FileIdPrivate = (string)dr2["fileid-private"];
                                    c.Name = (string)dr2["name"];
                                    c.PintoUse = (string)dr2["pin-to-use"];
                                    // Unlike the flags above, readable is an exact match against a
                                    // one-character string, with no case folding.
                                    c.Readable = (string)dr2["readable"] == "\x01";
                                    // Found and Valid are set together, and only when the card
                                    // returns a certificate for this AID and file id. Otherwise
                                    // both keep their defaults.
                                    if (cm.LoadCert(c.Aid, c.Fileid) != null)
                                    {
                                        c.Found = true;
                                        c.Valid = true;
                                    }
                                    keys.Add(c);
                                    // Stops at the first matching keyconfig row. The break after
                                    // the loop stops at the first matching application.
                                    break;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The top-node check lets this run before Initialize. getOrNot supplies the text of the
        /// top node.
        /// </summary>
        public override void updateLanguage()
        {
            base.updateLanguage();
            if (myTopNode != null)
                myTopNode.Text = myLanguage.getOrNot(StringStore.GetString25());
        }

        /// <summary>
        /// Fixed answers: the plug-in always reports itself as compatible and installed, and
        /// install and uninstall always return false.
        /// </summary>
        public override bool isCompatible()
        {
            return true;
        }
        public override bool isInstalled()
        {
            return true;
        }
        public override bool InstallApp()
        {
            return false;
        }
        public override bool UnInstallApp()
        {
            return false;
        }
        #endregion
    }
}
