/*
 * Shows and edits one challenge-response key of the card inside the plugin's view. LoadData stores
 * the card and key description and calls ReloadInternalData, which reads the key's record from the
 * card and rebuilds a parameter view in the panel. updateLanguage and both toolbar handlers call
 * ReloadInternalData again afterwards. The toolbar lets the user authenticate with a hex key typed
 * into a dialog. After authenticating with the current key, it can also write a new key into
 * record 1 of the key file.
 */
namespace libPinHandling {
    using System;
    using System.Windows.Forms;

    using System.Collections.Generic;    using libInterface;    using libSmartCard;    using libSmartCard.Types;
    using libSmartCard.UI;    using libSmartCard.Utility;

    /// <summary>
    /// A User Control to handle CR-Keys!
    /// </summary>
    public partial class ucCRKeyHandling : ucLanguage {
        /// <summary>
        /// myCard and myInfo stay null until LoadData, and every reload returns early while either
        /// of them is null.
        /// </summary>
        private SmartCard myCard;

        private CRKeyInfo myInfo;

        private ISmartPlugIn myPlugIn;

        /// <summary>
        /// Initializes a new instance of the <see cref="ucCRKeyHandling"/> class.
        /// </summary>
        /// <param name="daParent">Das UI Control, welches diesem seine Parameter übergibt</param>
        public ucCRKeyHandling(PinHandling daParent) : base(new mlPinHandling(daParent.Language)) {
            this.InitializeComponent();
            // ReloadInternalData runs from here before LoadData, so it returns at its null check
            // and never reaches myPlugIn, which is assigned only afterwards.
            this.updateLanguage(this.myLanguage.Language);
            this.myPlugIn = daParent;
        }

        public void LoadData(CRKeyInfo Info, SmartCard Card) {
            this.myCard = Card;
            this.myInfo = Info;

            this.ReloadInternalData();
        }

        /// <summary>
        /// Interne Texte ändern
        /// </summary>
        /// <param name="l"></param>
        public override void updateLanguage(Languages l) {
            base.updateLanguage(l);
            this.myTsbAuthenticate.Text = this.myLanguage.get(CardStrings.Z());
            this.myTsbChange.Text = this.myLanguage.get(CardStrings.aa());
            this.ReloadInternalData();
        }

        /// <summary>
        /// Daten wurden angezeigt!
        /// </summary>
        public void ReloadInternalData() {
            if ((myCard == null) || (myInfo == null)) {
                return;
            }

            KeyDRecord myRecord = null;

            try {
                // Any exception from the card read is dropped and treated like a missing record.
                // The method then returns, and the panel and button visibility from the last
                // successful load stay as they were.
                myRecord = this.myCard.getGlobalKeyStatus(this.myInfo.IDAsByte, this.myInfo.KeyDFileAsShort);
            }
            catch { }

            if (myRecord == null) {
                return;
            }
            
            ucParamsView daPar = new ucParamsView(CardStrings.x(), new mlPinHandling(this.myLanguage.Language));
            daPar.addKey(this.myLanguage.get(CardStrings.bs()), this.myInfo.Name);
            
            // A global key shows a fixed label pair instead of an application ID.
            if (!myInfo.GlobalKey) {
                daPar.addKey(this.myLanguage.get(CardStrings.bt()), this.myInfo.AID);
            }
            else {
                daPar.addKey(this.myLanguage.get(CardStrings.CQ()), this.myLanguage.get(CardStrings.Cr()));
            }
            
            daPar.addKey(this.myLanguage.get(CardStrings.Ck()), this.myInfo.ID);
            // The KeyD file and key file are shown with the cB() prefix in front of the stored
            // value.
            daPar.addKey(this.myLanguage.get(CardStrings.CM()), CardStrings.cB() + myInfo.KeyDFile);
            daPar.addKey(this.myLanguage.get(CardStrings.CN()), CardStrings.cB() + myInfo.KeyFile);
            daPar.addKey(this.myLanguage.get(CardStrings.Co()), this.myInfo.Keylen);

            // The FBZ entry is added only when the record carries that field.
            if (myRecord.FBZ != null) {
                daPar.addKey(this.myLanguage.get(CardStrings.CC()), Convert.ToString(myRecord.FBZAsInt));
            }
            
            while (myPnlCrKeyDRecord.Controls.Count > 0) myPnlCrKeyDRecord.Controls[0].Dispose();
            // The loop above disposes the old views, because Clear alone removes controls without
            // disposing them; Clear then acts on an already empty collection.
            myPnlCrKeyDRecord.Controls.Clear();
            daPar.Parent = myPnlCrKeyDRecord;
            daPar.Dock = DockStyle.Fill;

            // Both buttons show when the plugin runs elevated or does not use access control, and
            // are hidden otherwise.
            if (myPlugIn.RunsElevated || !this.myPlugIn.UseAccessControl) {
                this.myTsbChange.Visible = true;
                this.myTsbAuthenticate.Visible = true;
            }
            else {
                this.myTsbChange.Visible = false;
                this.myTsbAuthenticate.Visible = false;
            }
        }

        /// <summary>
        /// Mit dem CR-Key authentifizieren
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void myTsbAuthenticate_Click(object sender, EventArgs e) { 
            // The using statement covers the whole if, so the dialog is disposed after the card
            // call; a cancelled dialog only triggers the reload.
            using (CRKeyEnter daDialog = new CRKeyEnter(this.myLanguage.get(CardStrings.bi())))
            if (daDialog.ShowDialog() == DialogResult.OK) {
                // The entered text is converted from hex into bytes and sent as the key for this
                // key's ID; the notification shows the key name with a success or failure text.
                if (this.myCard.AuthenticateCR(this.myInfo.IDAsByte, SBConvert.HexStringToByte(daDialog.MyKey)).Success) {
                    this.myPlugIn.throwShowNotify(this, new NotifyShowEventArgs(this.myInfo.Name, 
                        new string[] { this.myLanguage.get(CardStrings.bl()) }, 
                        NotifyImages.Success_key, 2000));
                }
                else {
                    this.myPlugIn.throwShowNotify(this, new NotifyShowEventArgs(this.myInfo.Name, 
                        new string[] { this.myLanguage.get(CardStrings.bN()) }, 
                        NotifyImages.Fail, 2000));
                }
            }
            
            this.ReloadInternalData();
        }

        /// <summary>
        /// Den CR-Key ändern
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void myTsbChange_Click(object sender, EventArgs e) {
            using (CRKeyEnter daDialog = new CRKeyEnter(this.myLanguage.get(CardStrings.bi())))
            if (daDialog.ShowDialog() == DialogResult.OK) {
                // The current key must authenticate before the new-key dialog opens; on failure
                // the bp() text is shown and nothing is written.
                if (this.myCard.AuthenticateCR(this.myInfo.IDAsByte, SBConvert.HexStringToByte(daDialog.MyKey)).Success) {
                    using (CRKeyChange daDialog2 = new CRKeyChange(this.myLanguage.get(CardStrings.bK())))
                    if (daDialog2.ShowDialog() == DialogResult.OK) {
                        // The master file is selected first, so the key file is then selected by
                        // its ID; if that selection fails, the message is shown and the method
                        // returns without the reload below.
                        this.myCard.SelectMF();
                        
                        if (!this.myCard.SelectFilebyID(SBConvert.HexStringToByte(myInfo.KeyFile)).Success) {
                            MessageBox.Show(this.myLanguage.get(CardStrings.K()));
                            
                            return;
                        }
                        
                        byte[] myKey = SBConvert.HexStringToByte(daDialog2.MyKey);
                        // The new key bytes replace record 1 of the selected key file. A failure
                        // returns before the reload; a success shows the aL() text.
                        CardResponse myResult = this.myCard.updateRecord(1, myKey);
                        
                        if (!myResult.Success) {
                            MessageBox.Show(this.myLanguage.get(CardStrings.K()));
                            
                            return;
                        }
                        
                        MessageBox.Show(this.myLanguage.get(CardStrings.aL()));
                    }
                }
                else {
                    MessageBox.Show(this.myLanguage.get(CardStrings.bp()));
                }
            }
            
            this.ReloadInternalData();
        }
    }
}
