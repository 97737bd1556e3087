/*
 * Builds and maintains a tree of the card's PINs and challenge-response keys for a smart-card
 * plugin, and opens an editor control when one of them is chosen. Initialize creates the top node
 * and calls RefreshData. RefreshData reads a PIN configuration from an XML file into a GlobalPins
 * instance (myGlobals), queries each PIN's status on the card inside one card transaction, and
 * adds a node per found PIN with an image keyed by its state. NodeSelected and the toolbar buttons
 * look entries up in myGlobals by node text or button name and raise a user-control change.
 * PinChanged and GlobalCardControlEvent send PIN state changes out as global events and apply
 * incoming ones to node images.
 */
namespace libPinHandling {
    using System;
    using System.Data;
    using System.Windows.Forms;

    using libInterface;
    using libSmartCard;
    using libSmartCard.Utility;
    using libSmartCard.UI;

    using Exception = System.Exception;

    /// <summary>
    /// Pin Handling to test Cards on their Pins
    /// </summary>
    public class PinHandling : PlugInBase {
        /// <summary>
        /// These image keys are shared by RefreshData and GlobalCardControlEvent, so an image set
        /// at load and one set by a later event name the same entries; changing a value here
        /// changes both paths.
        /// </summary>
        private static string PinOkImageKey = CardStrings.Cz();
        private static string PinNullImageKey = CardStrings.cA();
        private static string PinLockedImageKey = CardStrings.ca();

        /// <summary>
        /// Returns the Type of the PlugIn
        /// </summary>
        public override Type getType() {
            return typeof(PinHandling);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PinHandling()
            : base(CardStrings.A(), CardStrings.b(), CardStrings.D(), CardStrings.E(), 100, CardStrings.CT(), new mlPinHandling(Languages.DE)) {
        }

        /// <summary>
        /// Deactivates the Plugin
        /// </summary>
        public override void DeActivate() {
            base.DeActivate();
            // With the loaded configuration dropped, getPinInfoByName returns null until
            // RefreshData runs again.
            myGlobals = null;
        }

        /// <summary>
        /// Initializes the Plugin (Don't forget to call base.Initialize() and pass your UserControlChanged Delegate
        /// </summary>
        public override bool Initialize(SmartCard s, VersionInformation ver) {
            // Both return paths below send the matching WaitCursorStop for this start.
            this.throwGlobalCardControl(this, GlobalCardControlArgs.WaitCursorStart(Name));

            // If base initialisation fails, the method returns before the tree is built and before
            // initialized is set, after the matching WaitCursorStop.
            if (!base.Initialize(s, ver)) {
                this.throwGlobalCardControl(this, GlobalCardControlArgs.WaitCursorStop(Name));
                return false;
            }

            // The top node must exist before RefreshData, which returns at once while myTopNode is
            // null. RefreshData also runs here while initialized is still false, which is the only
            // time it adds toolbar buttons to myItems.
            this.createStandardTopNode();
            this.RefreshData();
            this.updateLanguage();
            this.throwGlobalCardControl(this, GlobalCardControlArgs.WaitCursorStop(Name));
            return this.initialized = true;
        }

        /// <summary>
        /// The button's Name was set to the PIN name in RefreshData, so it serves as the lookup
        /// key; an unknown name leaves the current control unchanged.
        /// </summary>
        private void myTsb_Click(object sender, EventArgs e) {
            ucPinHandling myU = new ucPinHandling(this);

            PinInfo myInfo = myGlobals.getPinInfoByPinName(((ToolStripButton)sender).Name);

            if (myInfo != null) {
                myU.LoadData(myInfo, this.myCard);

                this.throwUserControlChanged(this, new UserControlChangedArgs(myU));
            }
        }

        /// <summary>
        /// Reloads the Pins and so on
        /// </summary>
        public override void RefreshData() {
            // When called before the top node exists, nothing is built; after the clear, a missing
            // card leaves the tree empty under the top node.
            if (myTopNode == null) {
                return;
            }

            myTopNode.Nodes.Clear();

            if (this.myCard == null) {
                return;
            }

            try { // ReSharper disable LocalizableElement
                System.Data.DataSet myDataSet = new DataSet();
                // The file name from Ct() is appended to v.PathToConfig; if reading fails, the
                // catch below clears the tree and shows the message.
                myDataSet.ReadXml(v.PathToConfig + CardStrings.Ct());
                // Besides the data set, GlobalPins receives v's application list and major and
                // minor version, so which pins it yields depends on those values as well as on the
                // file.
                myGlobals = new GlobalPins(myDataSet, v.Applications.ToArray(),
                                           v.TcosMajorVersion, v.TcosMinorVersion);
                // All status queries below run inside this one card transaction, which the finally
                // block ends on success and failure alike.
                this.myCard.BeginTransaction();
                string mainAppName = CardStrings.CU();

                // ReSharper restore LocalizableElement
                if (myGlobals != null) {
                    foreach (PinInfo myInfo in myGlobals.Pins) {
                        // Non-global PINs always pass. A global PIN passes while mainAppName still
                        // holds its starting CU() value, or when its AppName matches the one
                        // recorded from the first global PIN handled, so global PINs of a later,
                        // different application are skipped. Example: global PINs of applications
                        // X, X, Y in that order give X and X shown, Y skipped.
                        if (!myInfo.GlobalPin || mainAppName == CardStrings.CU() || mainAppName == myInfo.AppName) {
                            TreeNode myNode = this.myTopNode;
                            PinStatus myPinStatus = null;

                            // A non-global PIN has its application selected by AID before the
                            // status query and goes under an application node, found by name or
                            // created once and reused for later PINs of that application; global
                            // PINs go straight under the top node without a selection.
                            if (!myInfo.GlobalPin) {
                                this.myCard.SelectApplicationbyAppID(myInfo.AID);

                                if (this.myTopNode.Nodes[myInfo.AppName] != null) {
                                    myNode = this.myTopNode.Nodes[myInfo.AppName];
                                }
                                else {
                                    TreeNode myAppNode = new TreeNode(myInfo.AppName);
                                    myAppNode.Name = myInfo.AppName;
                                    myAppNode.Tag = this.Name;

                                    // ReSharper disable LocalizableElement
                                    myAppNode.SelectedImageKey = myAppNode.ImageKey = CardStrings.Cu();

                                    // ReSharper restore LocalizableElement
                                    myNode = myAppNode;
                                    this.myTopNode.Nodes.Add(myAppNode);
                                }
                            }
                            else {
                                mainAppName = myInfo.AppName;
                            }

                            // A null status adds nothing and also skips the reset-by check; a
                            // status that is not Found adds no node but still runs the reset-by
                            // check.
                            myPinStatus = this.myCard.getPinStatus(myInfo.IDAsByte);

                            if (myPinStatus != null) {
                                if (myPinStatus.Found) {
                                    TreeNode myPNode = new TreeNode(myInfo.Name);
                                    myPNode.Name = myInfo.Name;

                                    // NullPin is tested before Locked, so a PIN reporting both
                                    // gets the null image.
                                    if (myPinStatus.NullPin) {
                                        myPNode.SelectedImageKey = myPNode.ImageKey = PinNullImageKey;
                                    }
                                    else if (myPinStatus.Locked) {
                                        myPNode.SelectedImageKey = myPNode.ImageKey = PinLockedImageKey;
                                    }
                                    else {
                                        myPNode.SelectedImageKey = myPNode.ImageKey = PinOkImageKey;
                                    }

                                    myNode.Nodes.Add(myPNode);

                                    // Only global PINs get a toolbar button; it is named after the
                                    // PIN so myTsb_Click can find it, and it shows its tree node's
                                    // image key as of this load.
                                    if (myInfo.GlobalPin) {
                                        ToolStripButton myTsb = new ToolStripButton(myInfo.Name, null, this.myTsb_Click,
                                            myInfo.Name);
                                        myTsb.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                                        myTsb.TextImageRelation = TextImageRelation.ImageAboveText;
                                        myTsb.ImageScaling = ToolStripItemImageScaling.None;
                                        myTsb.ImageKey = myPNode.ImageKey;
                                        myTsb.Padding = new Padding(10, 0, 0, 0);

                                        // Buttons are collected only during the first load from
                                        // Initialize; later refreshes leave myItems as it was, so
                                        // the toolbar is not filled twice.
                                        if (!this.initialized) {
                                            this.myItems.Add(myTsb);
                                        }
                                    }
                                }

                                // When the configuration names a resetting PIN that the card
                                // reports as not found, or for which it returns no status, ResetBy
                                // and ResetbyName of this PinInfo are set back to the CU() value.
                                // This changes the PinInfo object that later lookups in myGlobals
                                // return.
                                if (myInfo.ResetBy != CardStrings.CU()) {
                                    PinStatus myResetByStatus = this.myCard.getPinStatus(myInfo.ResetByAsByte);

                                    if (myResetByStatus == null || !myResetByStatus.Found) {
                                        myInfo.ResetBy = CardStrings.CU();
                                        myInfo.ResetbyName = CardStrings.CU();
                                    }
                                }
                            }
                        }
                    }

                    // CR-Keys
                    if (myGlobals.GlobalCRKeys != null) {
                        // Challenge-response keys become leaves of the top node named by the key;
                        // NodeSelected treats top-level leaves whose text lacks the PIN prefixes
                        // as such keys.
                        foreach (CRKeyInfo myInfo in myGlobals.GlobalCRKeys) {
                            this.addChildNode(myInfo.Name, myInfo.Name, CardStrings.CV());
                        }
                    }
                }
            }
            catch (Exception ex) {
                // A failure part-way leaves no partial tree: the nodes are cleared, the message is
                // shown, and the card is reconnected before the finally block ends the
                // transaction.
                myTopNode.Nodes.Clear();

                MessageBox.Show(ex.Message, this.Name + CardStrings.Cv(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                myCard.Reconnect();
            }
            finally {
                this.myCard.EndTransaction();
            }
        }

        /// <summary>
        /// Notify the Plugin about a Changed Pin and let him throw a Global Update
        /// </summary>
        /// <param name="p"></param>
        /// <param name="c"></param>
        public void PinChanged(PinInfo p, ControlCode c) {
            // Every exception here, card errors included, is swallowed, so a failed notification
            // never reaches the caller.
            try {
                if (myCard == null) {
                    return;
                }

                // A login only forwards the event; nothing is read from the card.
                if (c == ControlCode.PinLogin) {
                    this.throwGlobalCardControl(this, GlobalCardControlArgs.PinLogin(this.Name, myCard.Reader, p.AppName, p.ID, p.Name, p.GlobalPin));
                }
                else if (c == ControlCode.PinWrongTry) {
                    // After a wrong try the status is read again, so the outgoing event tells
                    // whether that try locked the PIN. As in RefreshData, the application is
                    // selected first for non-global PINs.
                    if (!p.GlobalPin) {
                        myCard.SelectApplicationbyAppID(p.AID);
                    }

                    PinStatus myPStatus = this.myCard.getPinStatus(p.IDAsByte);

                    if (myPStatus.Locked) {
                        this.throwGlobalCardControl(this, GlobalCardControlArgs.PinLocked(this.Name, myCard.Reader, p.AppName, p.ID, p.Name, p.GlobalPin));
                    }
                    else {
                        this.throwGlobalCardControl(this, GlobalCardControlArgs.PinWrongTry(Name, this.myCard.Reader, p.AppName, p.ID, p.Name, p.GlobalPin));
                    }
                }
                else if (c == ControlCode.PinUnLocked) {
                    this.throwGlobalCardControl(this, GlobalCardControlArgs.PinUnLocked(Name, this.myCard.Reader, p.AppName, p.ID, p.Name, p.GlobalPin));
                }
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Reacts on a Global Card Control Event
        /// </summary>
        /// <param name="args">A GlobalCardControlArgs with all the parameters needed</param>
        public override void GlobalCardControlEvent(GlobalCardControlArgs args) {
            // Locked maps to the locked image; unlocked and wrong-try both map to the OK image,
            // since PinChanged sends PinLocked instead of PinWrongTry when the try locked the PIN.
            // Any other event returns at once, without touching the tree or calling Update.
            string myKey = PinOkImageKey;
            bool handled = false;

            switch (args.Event) {
                case ControlCode.PinLocked:
                    myKey = PinLockedImageKey;
                    handled = true;

                    break;

                case ControlCode.PinUnLocked:
                    myKey = PinOkImageKey;
                    handled = true;

                    break;

                case ControlCode.PinWrongTry:
                    myKey = PinOkImageKey;
                    handled = true;

                    break;

                default:
                    myKey = PinOkImageKey;

                    return;
            }

            if (handled) {
                string appName = args.Params.Get(CardStrings.CW());
                string pinName = args.Params.Get(CardStrings.Cw());

                // ReSharper disable LocalizableElement
                if (args.Params.Get(CardStrings.CX()).ToUpper() == CardStrings.Cx()) {
                    if (myTopNode.Nodes[pinName] != null) {
                        myTopNode.Nodes[pinName].ImageKey = myTopNode.Nodes[pinName].SelectedImageKey = myKey;
                        myTopNode.TreeView.SelectedNode = myTopNode.Nodes[pinName];
                    }
                }
                else {
                    // ReSharper restore LocalizableElement
                    if (myTopNode.Nodes[appName] != null) {
                        if (myTopNode.Nodes[appName].Nodes[pinName] != null) {
                            myTopNode.Nodes[appName].Nodes[pinName].ImageKey =
                                myTopNode.Nodes[appName].Nodes[pinName].SelectedImageKey = myKey;
                            myTopNode.TreeView.SelectedNode = myTopNode.Nodes[appName].Nodes[pinName];
                        }
                    }
                }
            }

            myTopNode.TreeView.Update();
        }

        /// <summary>
        /// Returns the PinInfo of the Pin with the given name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public PinInfo getPinInfoByName(string name) {
            // Returns null until RefreshData has built myGlobals, and again after DeActivate.
            if (myGlobals != null) {
                return myGlobals.getPinInfoByPinName(name);
            }

            return null;
        }

        public override bool NodeSelected(TreeNode t) {
            // The base class is asked first, and a true from it ends handling here.
            if (base.NodeSelected(t)) {
                return true;
            }

            if (myCard == null) {
                return false;
            }

            if (t.Parent == null) {
                return false;
            }

            // These are direct children of a node named like the plugin. Application nodes have
            // children and are skipped; leaves whose text starts with one of the three prefixes
            // open as PINs, and other leaves open as CR keys. A name with no matching entry falls
            // through to false.
            if (t.Parent.Name == this.Name) {
                if ((t.Nodes.Count <= 0)) {
                    if (t.Text.StartsWith(CardStrings.CY()) || t.Text.StartsWith(CardStrings.Cy())
                        || t.Text.StartsWith(CardStrings.CZ())) {
                        ucPinHandling myControl = new ucPinHandling(this);
                        PinInfo myInfo = myGlobals.getPinInfoByPinName(t.Text);

                        if (myInfo != null) {
                            myControl.LoadData(myInfo, this.myCard);

                            this.throwUserControlChanged(this, new UserControlChangedArgs(myControl));

                            return true;
                        }
                    }
                    else {
                        ucCRKeyHandling myControl = new ucCRKeyHandling(this);
                        CRKeyInfo myInfo = myGlobals.getCRKeyInfoByKeyName(t.Text);

                        if (myInfo != null) {
                            myControl.LoadData(myInfo, this.myCard);

                            this.throwUserControlChanged(this, new UserControlChangedArgs(myControl));

                            return true;
                        }
                    }
                }
            }
            else if (t.Parent.Parent != null && t.Parent.Parent.Name == this.Name) {
                ucPinHandling myControl = new ucPinHandling(this);
                PinInfo myInfo = myGlobals.getPinInfoByPinName(t.Text);

                if (myInfo != null) {
                    myControl.LoadData(myInfo, this.myCard);

                    this.throwUserControlChanged(this, new UserControlChangedArgs(myControl));

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The plugin reports itself compatible and installed in every case, and it installs and
        /// removes no card application.
        /// </summary>
        public override bool isCompatible() {
            return true;
        }

        public override bool isInstalled() {
            return true;
        }

        public override bool InstallApp() {
            return false;
        }

        public override bool UnInstallApp() {
            return false;
        }
    }
}
