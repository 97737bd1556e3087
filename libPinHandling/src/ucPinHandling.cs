/*
 * Shows one smart-card PIN's settings and status, and runs PIN actions against the card: verify,
 * change, reset, initialize and unblock, plus reading out or deleting the PUK file for PUK
 * entries. LoadData stores the PIN description and the card, then updateLanguage relabels the
 * toolbar and ReloadInternalData reads the PIN status from the card, rebuilds the parameter grid,
 * fills the unblock menu and enables or hides each button. Most action handlers check the cached
 * status, ask for SigG consent and select the PIN's application unless it is global. They then run
 * a UIFunctions routine, either directly or, with a pin pad, in the background behind a modal wait
 * dialog. Each outcome is mapped to a message and a ControlCode for the parent's PinChanged,
 * followed by a reload. myNullPin, myPukFileExists and myPadDialog are the state shared between
 * the reload and the handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using libInterface;
using libSmartCard;
using libSmartCard.Utility;
using libSmartCard.UI;
using UI = libSmartCard.UI;

namespace libPinHandling
{
    /// <summary>
    /// User control hosted by PinHandling for one PIN at a time. It talks to the card through
    /// mySmartCard and reports results back through myParent's throwShowNotify and PinChanged.
    /// </summary>
    public class ucPinHandling : ucLanguage
    {
        /// <summary>
        /// Card the PIN lives on. LoadData sets it and every card call uses it, so no handler or
        /// reload may run before LoadData.
        /// </summary>
        private SmartCard mySmartCard;
        /// <summary>
        /// Card reference of the PIN, taken from the hex ID string. It is passed to every
        /// UIFunctions routine as the PIN to act on.
        /// </summary>
        private byte myPinByte;
        /// <summary>
        /// Description of the PIN as passed to LoadData: name, AID, lengths, reset sources and PUK
        /// settings. It is read here but never changed.
        /// </summary>
        private PinInfo myPinInfo;
        /// <summary>
        /// Whether the PUK file exists under the master file. ReloadInternalData recomputes it only
        /// for PUK entries; for other PINs it keeps its previous value, which is false until first
        /// set. It drives the Show/Delete PUK buttons and the changePin success text.
        /// </summary>
        private bool myPukFileExists;
        /// <summary>
        /// Owning component. It supplies the language and the view settings (v.UsePinPad,
        /// v.PathToConfig, v.ExtendedView) and looks up other PINs by name. It also receives
        /// notifications and PinChanged calls.
        /// </summary>
        private PinHandling myParent;
        /// <summary>
        /// Wait dialog of the current pin-pad operation. Each action creates a new one, and
        /// callBackMethod closes whichever one is stored here, so only one pin-pad action can be in
        /// flight at a time.
        /// </summary>
        private PinEnterPinPad myPadDialog;
        private IContainer components;
        /// <summary>
        /// Toolbar holding the seven action items. ReloadInternalData sets their visibility and
        /// enabled state.
        /// </summary>
        private ToolStrip tsMain;
        private ToolStripButton tsbVerifyPIN;
        private ToolStripButton tsbChangePIN;
        private ToolStripButton tsbInitPIN;
        private Panel panMain;
        private ToolStripButton tsbResetPIN;
        /// <summary>
        /// Drop-down whose items are rebuilt on every reload, one per configured unblock route.
        /// Each item is tagged with the string that unblockPin dispatches on.
        /// </summary>
        private ToolStripDropDownButton mnuUnblock;
        /// <summary>
        /// Shown only for PUK entries whose file exists; runs decryptPUKFile.
        /// </summary>
        private ToolStripButton tsbShowPUK;
        /// <summary>
        /// Runs deletePUKFile. It follows the same visibility rule as tsbShowPUK and is also hidden
        /// directly after a successful delete.
        /// </summary>
        private ToolStripButton tsbDelPUK;
        /// <summary>
        /// Null-PIN state from the last card read. It starts true, so the PIN counts as unset until
        /// ReloadInternalData has read the status. verifyPin, changePin, resetPin and initPin test
        /// it before acting.
        /// </summary>
        private bool myNullPin = true;


        /// <summary>
        /// Passes the base class a language table for the parent's current language and the
        /// parent's extended-view flag. The constructor only builds the controls; the card is first
        /// queried in LoadData.
        /// </summary>
        public ucPinHandling(PinHandling daParent)
            : base(new mlPinHandling(daParent.Language), daParent.v.ExtendedView)
        {
            // Builds the controls before anything touches them. myParent is assigned only
            // afterwards, so nothing in InitializeComponent may reach the parent.
            InitializeComponent();
            myParent = daParent;
            myLanguage.Language = myParent.Language;
        }

        /// <summary>
        /// Binds the control to one PIN and card. Info.ID must be a hex string of at least one
        /// byte, or the indexer fails. The method ends with updateLanguage, which runs
        /// ReloadInternalData, so the card is read right away and must be reachable.
        /// </summary>
        public void LoadData(PinInfo Info, SmartCard Card)
        {
            // Only the first byte of the parsed ID is kept, so an ID of "81" gives 0x81.
            myPinByte = SBConvert.HexStringToByte(Info.ID)[0];
            mySmartCard = Card;
            myPinInfo = Info;
            updateLanguage(myParent.Language);
        }

        /// <summary>
        /// Relabels the toolbar from the language table and then reloads the view, so a language
        /// switch also triggers a fresh status read from the card. LoadData must have run first,
        /// because ReloadInternalData dereferences myPinInfo and mySmartCard.
        /// </summary>
        public override void updateLanguage(Languages l)
        {
            base.updateLanguage(l);
            // Button labels come from the language table; the texts set in InitializeComponent are
            // only the initial ones.
            tsbVerifyPIN.Text = myLanguage.get("TsbVerifyPIN");
            tsbChangePIN.Text = myLanguage.get("TsbChangePIN");
            tsbResetPIN.Text = myLanguage.get("TsbResetPIN");
            tsbInitPIN.Text = myLanguage.get("TsbInitPIN");
            mnuUnblock.Text = myLanguage.get("TsbDefaultPIN");
            tsbShowPUK.Text = myLanguage.get("TsbShowPUK");
            tsbDelPUK.Text = myLanguage.get("TsbDeletePUK");
            ReloadInternalData();
        }

        /// <summary>
        /// Reads the PIN status from the card and rebuilds the whole view from it: the parameter
        /// grid, the unblock menu and the state of each button. It runs after load, on a language
        /// change and after each action, so the retry counter and lock state shown stay current.
        /// </summary>
        public void ReloadInternalData()
        {
            // Keeps the language table in step with the parent, since the grid rows below are
            // labelled through it.
            myLanguage.Language = myParent.Language;
            // For application PINs, the application named by the AID is selected before the status
            // query; global PINs skip this step.
            if (!myPinInfo.GlobalPin)
            {
                mySmartCard.SelectApplicationbyAppID(myPinInfo.AID);
            }
            PinStatus myPinStatus = mySmartCard.getPinStatus(myPinByte);
            // Cached for the handlers, which test it without reading the card again.
            myNullPin = myPinStatus.NullPin;

            // A fresh grid is built on every reload and replaces the previous one further down.
            ucParamsView myPar = new ucParamsView(@"PinInfo", new mlPinHandling(myLanguage.Language));
            myPar.addKey(myLanguage.get("Name"), myPinInfo.Name);
            if (myPinInfo.GlobalPin)
            {
                myPar.addKey(myLanguage.get("AID"), myLanguage.get("GlobalPIN"));
            }
            else
            {
                myPar.addKey(myLanguage.get("AID"), myPinInfo.AID);
            }
            // On isERPCard cards only IDs 0x02 and 0x82 get a PIN ID row, shown one lower: 0x82
            // appears as "81" and 0x02 as "01". Any other ID on such a card gets no PIN ID row,
            // while other cards show the ID string unchanged.
            if (isERPCard())
            {
                if ((myPinInfo.IDAsByte == 0x02) || (myPinInfo.IDAsByte == 0x82))
                {
                    myPar.addKey(myLanguage.get("PINID"), (myPinInfo.IDAsByte - 0x01).ToString(@"X2"));
                }
            }
            else
            {
                myPar.addKey(myLanguage.get("PINID"), myPinInfo.ID);
            }
            // CU marks that no resetting PIN or key is configured, so the row is left out.
            if (myPinInfo.ResetbyName != CardStrings.CU())
            {
                myPar.addKey(myLanguage.get("ResetBy"), myPinInfo.ResetbyName);
            }
            // The same rule applies to the reset-by-CR-key source.
            if (myPinInfo.ResetbyCRName != CardStrings.CU())
            {
                myPar.addKey(myLanguage.get("UnblockByCR"), myPinInfo.ResetbyCRName);
            }
            myPar.addKey(myLanguage.get("MinLength"), myPinInfo.MinLenAsString);
            myPar.addKey(myLanguage.get("MaxLength"), myPinInfo.MaxLenAsString);
            // The retry counter is shown only for a set PIN; for a null PIN the row is left out.
            if (!myPinStatus.NullPin)
            {
                myPar.addKey(myLanguage.get("RetryCounter"), Convert.ToString(myPinStatus.RetryCount));
            }
            // For PUK entries the PUK file row is added and the file's existence is checked under
            // the master file. This leaves the master file selected, and the action handlers
            // select the PIN's application themselves before acting.
            if (myPinInfo.isPuk)
            {
                myPar.addKey(myLanguage.get("PukFile"), myPinInfo.PukFile);
                mySmartCard.SelectMF();
                myPukFileExists = mySmartCard.FileExists(myPinInfo.PukFile);
            }
            else
            {
                // For non-PUK entries, a null PIN adds a row under Type on other cards and under
                // Activated on isERPCard cards, with the NullPin flag as the value. A set PIN adds
                // neither row.
                if (myPinStatus.NullPin && !isERPCard())
                {
                    myPar.addKey(myLanguage.get("Type"), myPinStatus.NullPin);
                }
                else
                {
                    if (myPinStatus.NullPin && isERPCard())
                    {
                        myPar.addKey(myLanguage.get("Activated"), myPinStatus.NullPin);
                    }
                }
            }
            while (panMain.Controls.Count > 0) panMain.Controls[0].Dispose();
            // The loop above disposes the previous grid. Disposing a child removes it from
            // panMain.Controls, which is what lets the loop end.
            panMain.Controls.Clear();
            // Setting Parent adds the new grid to panMain, and Dock Fill makes it take the whole
            // panel.
            myPar.Parent = panMain;
            myPar.Dock = DockStyle.Fill;

            // The unblock menu is rebuilt from scratch so routes do not pile up over repeated
            // reloads. Each item's Tag selects a branch in unblockPin: SecretOBO for a reset
            // through another PIN, ResetByCRKey for a key-based reset, and Static or
            // StaticHBARuleChange for the static PUK routes.
            mnuUnblock.DropDownItems.Clear();
            // This route is offered when ResetBy holds a source, and the item is labelled with
            // ResetbyName.
            if (myPinInfo.ResetBy != CardStrings.CU())
            {
                ToolStripMenuItem tmpItem = new ToolStripMenuItem();
                tmpItem.Text = myLanguage.get("ResetByItem") + myPinInfo.ResetbyName;
                tmpItem.Click += new EventHandler(unblockPin);
                tmpItem.Tag = @"SecretOBO";
                mnuUnblock.DropDownItems.Add(tmpItem);
            }
            // Offered when ResetByCR names a key; unblockPin later uses the first byte of its hex
            // value as the key reference.
            if (myPinInfo.ResetByCR != CardStrings.CU())
            {
                ToolStripMenuItem tmpItem = new ToolStripMenuItem();
                tmpItem.Text = myLanguage.get("ResetByItem") + myPinInfo.ResetbyCRName;
                tmpItem.Click += new EventHandler(unblockPin);
                tmpItem.Tag = @"ResetByCRKey";
                mnuUnblock.DropDownItems.Add(tmpItem);
            }
            // A static reset PUK adds two items. unblockPin runs Static with admin personalization
            // on and StaticHBARuleChange with it off.
            if (myPinInfo.StaticResetPUK)
            {
                ToolStripMenuItem tmpItem = new ToolStripMenuItem();
                tmpItem.Text = myLanguage.get("ResetByItem") + @"Static";
                tmpItem.Click += new EventHandler(unblockPin);
                tmpItem.Tag = @"Static";
                mnuUnblock.DropDownItems.Add(tmpItem);
                tmpItem = new ToolStripMenuItem();
                tmpItem.Text = myLanguage.get("ResetByItem") + @"Static" + myLanguage.get("HBA");
                tmpItem.Click += new EventHandler(unblockPin);
                tmpItem.Tag = @"StaticHBARuleChange";
                mnuUnblock.DropDownItems.Add(tmpItem);
            }
            // PUK actions need both a PUK entry and an existing file; if either is missing, both
            // buttons are hidden.
            tsbShowPUK.Visible = myPinInfo.isPuk && myPukFileExists;
            tsbDelPUK.Visible = myPinInfo.isPuk && myPukFileExists;

            // Initialize is hidden for PUK entries and clickable only while the PIN is null;
            // initPin repeats the null check itself.
            tsbInitPIN.Visible = !myPinInfo.isPuk;
            tsbInitPIN.Enabled = myPinStatus.NullPin;

            // Verify, change and reset need a set PIN that is not locked. For example, a set PIN
            // that is Locked has all three disabled and can only be handled through the unblock
            // menu.
            tsbVerifyPIN.Enabled = !myPinStatus.NullPin && !myPinStatus.Locked;
            tsbChangePIN.Enabled = !myPinStatus.NullPin && !myPinStatus.Locked;
            tsbResetPIN.Enabled = !myPinStatus.NullPin && !myPinStatus.Locked;
            // On isERPCard cards, unblock is offered only for a locked, set PIN. On other cards,
            // any set PIN with at least one route enables it, locked or not, and a null PIN
            // disables it on both.
            if (isERPCard())
            {
                mnuUnblock.Enabled = mnuUnblock.DropDownItems.Count > 0 && myPinStatus.Locked && !myPinStatus.NullPin;
            }
            else
            {
                mnuUnblock.Enabled = mnuUnblock.DropDownItems.Count > 0 && !myPinStatus.NullPin;
            }
        }

        /// <summary>
        /// Returns true without asking when the PIN is not a SigG PIN or a pin pad is in use.
        /// Otherwise it shows the WarnSigG warning and returns true only if the user presses OK;
        /// handlers stop silently on false.
        /// </summary>
        private bool checkSigG()
        {
            if (!myPinInfo.isSigG || myParent.v.UsePinPad)
            {
                return true;
            }
            else
            {
                return (MessageBox.Show(myLanguage.get("WarnSigG"), @"SigG", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK);
            }
        }

        /// <summary>
        /// Compares the card type reported by mySmartCard against a fixed list of eight names and
        /// returns true on an exact, case-sensitive match. The result decides which PIN ID row is
        /// shown and when unblock is enabled. It also changes how verify, change and init behave.
        /// </summary>
        private bool isERPCard()
        {
            if (mySmartCard.getCardType() == @"GemSIMboP2P15") { return true; }
            if (mySmartCard.getCardType() == @"GemSIMboSigG") { return true; }
            if (mySmartCard.getCardType() == @"GemSIMboP2P_AchtAchtNeunAcht") { return true; }
            if (mySmartCard.getCardType() == @"GemSIMboSigG_AchtAchtNeunAcht") { return true; }
            if (mySmartCard.getCardType() == @"GemSIMboP2P_ZweiSiebenNeunZwei") { return true; }
            if (mySmartCard.getCardType() == @"GemSIMboSigG_ZweiSiebenNeunZwei") { return true; }
            if (mySmartCard.getCardType() == @"GemSIMboP2P_VierNeunNeunAchtEins") { return true; }
            if (mySmartCard.getCardType() == @"GemSIMboSigG_VierNeunNeunAchtEins") { return true; }
            return false;
        }

        /// <summary>
        /// Runs a login for PIN reference 0 with an empty name and lengths 6 to 18, and returns
        /// true only on LoginReturn.Login. The PUK file actions call it inside their card
        /// transaction, and the rule result is not evaluated.
        /// </summary>
        private bool doPinLogin()
        {
            UI.UIFunctions.LoginReturn Ret;
            PinRuleReturnValue rule = null;
            // With a pin pad, the login runs on a thread-pool thread through BeginInvoke while the
            // modal wait dialog keeps the UI thread busy. callBackMethod closes the dialog when
            // the call finishes, and EndInvoke then collects the result and the out parameter. The
            // call is started when the dialog is shown, because ShowDialog does not return until
            // the dialog is closed, and a call that ended before then would find no dialog to close.
            if (myParent.v.UsePinPad)
            {
                PinLoginDelegate d = new PinLoginDelegate(UI.UIFunctions.doPinLogin);
                myPadDialog = new UI.PinEnterPinPad(myLanguage.get("DoLogin"));
                IAsyncResult Dummy = null;
                myPadDialog.Shown += delegate { Dummy = d.BeginInvoke(0, @"", mySmartCard, 6, 18, myParent.v.UsePinPad, myParent.v.PathToConfig, false, out rule, callBackMethod, null); };
                myPadDialog.ShowDialog();
                // EndInvoke waits if the call is still running, rethrows any exception from the
                // worker thread, and fills the out rule. Dummy was set in the Shown handler, which
                // has run by the time ShowDialog returns.
                Ret = d.EndInvoke(out rule, Dummy);
            }
            else
            {
                // Without a pin pad, the login runs directly on the UI thread and blocks it until
                // the routine returns.
                Ret = UI.UIFunctions.doPinLogin(0, @"", mySmartCard, 6, 18, myParent.v.UsePinPad, myParent.v.PathToConfig, false, out rule);
            }
            // Every other LoginReturn, including a cancel, counts as a failed login.
            return Ret == UI.UIFunctions.LoginReturn.Login;
        }

        /// <summary>
        /// Handler for Verify PIN. It checks the cached null-PIN state, asks for SigG consent and
        /// selects the PIN's application if needed. It then runs the login, reports the result as a
        /// notification, tells the parent and reloads so the retry counter is refreshed.
        /// </summary>
        private void verifyPin(object sender, EventArgs e)
        {
            PinRuleReturnValue rule = null;
            // Uses the status from the last reload instead of reading the card again.
            if (myNullPin)
            {
                MessageBox.Show(myLanguage.get("PinZero"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (checkSigG())
            {
                if (!myPinInfo.GlobalPin)
                {
                    mySmartCard.SelectApplicationbyAppID(myPinInfo.AID);
                }
                UI.UIFunctions.LoginReturn Ret;
                // The pin-pad path is used only when a pin pad is configured and the card is not
                // an isERPCard card. On such a card the direct call below runs with usePinPad
                // false, so the PIN is typed on the keyboard even with a pin pad set up.
                if (myParent.v.UsePinPad && !isERPCard())
                {
                    PinLoginDelegate d = new PinLoginDelegate(UI.UIFunctions.doPinLogin);
                    myPadDialog = new UI.PinEnterPinPad(myLanguage.get("DoLogin"));
                    IAsyncResult Dummy = null;
                    // Same background pattern as doPinLogin, but with the PIN's own reference,
                    // name and length limits.
                    myPadDialog.Shown += delegate { Dummy = d.BeginInvoke(myPinByte, myPinInfo.Name, mySmartCard, myPinInfo.MinLen, myPinInfo.MaxLen, myParent.v.UsePinPad, myParent.v.PathToConfig, false, out rule, callBackMethod, null); };
                    myPadDialog.ShowDialog();
                    Ret = d.EndInvoke(out rule, Dummy);
                }
                else
                {
                    Ret = UI.UIFunctions.doPinLogin(myPinByte, myPinInfo.Name, mySmartCard, myPinInfo.MinLen, myPinInfo.MaxLen, !isERPCard() && myParent.v.UsePinPad, myParent.v.PathToConfig, false, out rule);
                }
                // A cancel, an unsupported feature or a lost card connection ends the handler with
                // no message, no PinChanged call and no reload.
                if ((Ret != UI.UIFunctions.LoginReturn.CancelPressed) && (Ret != UI.UIFunctions.LoginReturn.FeatureNotSupported) && mySmartCard.Connected)
                {
                    NotifyImages eNot = NotifyImages.password;
                    ControlCode eType;
                    if (Ret == UI.UIFunctions.LoginReturn.Login)
                    {
                        eType = ControlCode.PinVerifyOK;
                        myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("VerifyOK") }, eNot, 2000));
                    }
                    else
                    {
                        // PinError carries the card's verdict in rule. If there is no rule object,
                        // the handler returns before PinChanged and the reload.
                        if (Ret == UI.UIFunctions.LoginReturn.PinError)
                        {
                            eType = ControlCode.PinChangeError;
                            if (rule == null)
                            {
                                return;
                            }
                            PinVerifyReturn retVal = rule.Value;
                            // Maps the result to a message key. OkAlgo, OkPinEmpty and NOkOther
                            // show VerifyError; NOkNotAllowed, NOkBlocked and Err show
                            // PINNOKerror; Ok and unlisted values show nothing. The event code
                            // stays PinChangeError in every case.
                            switch (retVal)
                            {
                                case PinVerifyReturn.Ok:
                                    break;
                                case PinVerifyReturn.OkAlgo:
                                    myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("VerifyError") }, NotifyImages.bad, 2000));
                                    break;
                                case PinVerifyReturn.OkPinEmpty:
                                    myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("VerifyError") }, NotifyImages.bad, 2000));
                                    break;
                                case PinVerifyReturn.NOk:
                                    {
                                        string pinRuleDesc = myLanguage.get("PINRuleDesc");
                                        pinRuleDesc += Environment.NewLine;
                                        // NOk describes the PIN rule: a heading line, followed by
                                        // a numeric hint for rule id 1 or a hex hint for id 2. A
                                        // rule of type None, or any other id, leaves only the
                                        // heading. The text is then split at the newline
                                        // characters into the lines of the notification.
                                        if (rule.Rule.RuleType != PinRuleType.None)
                                        {
                                            switch (rule.Rule.Id)
                                            {
                                                case 1:
                                                    pinRuleDesc += myLanguage.get("PINEnterNumeric");
                                                    break;
                                                case 2:
                                                    pinRuleDesc += myLanguage.get("PINEnterHex");
                                                    break;
                                            }
                                        }

                                        myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, pinRuleDesc.Split(Environment.NewLine.ToCharArray()), NotifyImages.bad, 2000));
                                        break;
                                    }
                                case PinVerifyReturn.NOkNotAllowed:
                                    myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("PINNOKerror") }, NotifyImages.bad, 2000));
                                    break;
                                case PinVerifyReturn.NOkBlocked:
                                    myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("PINNOKerror") }, NotifyImages.bad, 2000));
                                    break;
                                case PinVerifyReturn.NOkOther:
                                    myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("VerifyError") }, NotifyImages.bad, 2000));
                                    break;
                                case PinVerifyReturn.Err:
                                    myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("PINNOKerror") }, NotifyImages.bad, 2000));
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // Any other return value is reported as ActionFailed.
                            eType = ControlCode.PinChangeError;
                            myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("ActionFailed") }, NotifyImages.bad, 2000));
                        }
                    }
                    // The parent gets the outcome code for this PIN, and the reload then shows the
                    // new retry counter and lock state.
                    myParent.PinChanged(myPinInfo, eType);
                    ReloadInternalData();
                }
            }
        }

        /// <summary>
        /// Completion callback of the pin-pad operations, run on the worker thread when the card
        /// routine returns. Close must run on the dialog's thread, so it is marshalled with Invoke
        /// when needed. Closing the dialog lets ShowDialog return in the handler, which then
        /// collects the result through EndInvoke.
        /// </summary>
        private void callBackMethod(IAsyncResult result)
        {
            // Closes the dialog most recently stored by a handler.
            if (myPadDialog != null)
            {
                if (myPadDialog.InvokeRequired)
                {
                    myPadDialog.Invoke(new MethodInvoker(myPadDialog.Close));
                }
                else
                {
                    myPadDialog.Close();
                }
            }
        }

        /// <summary>
        /// Handler for Change PIN. It follows the verify flow but runs doPinChange and reports
        /// ChangeOK or ChangeOKPUKExists on success. A null PIN is refused on other cards but
        /// allowed on isERPCard cards, which is the path initPin takes for them.
        /// </summary>
        private void changePin(object sender, EventArgs e)
        {
            short Status;
            PinRuleReturnValue rule = null;
            if (myNullPin && !isERPCard())
            {
                myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("PinZero") }, NotifyImages.bad, 2000));
                return;
            }

            if (checkSigG())
            {
                if (!myPinInfo.GlobalPin)
                {
                    mySmartCard.SelectApplicationbyAppID(myPinInfo.AID);
                }
                UI.UIFunctions.LoginReturn Ret;
                // The pin-pad path is taken whenever a pin pad is configured, including on
                // isERPCard cards and for a null PIN. The prompt lists three entries joined by
                // SBConvert.NewLine.
                if (myParent.v.UsePinPad)
                {
                    PinLoginDelegate d = new PinLoginDelegate(UI.UIFunctions.doPinChange);
                    myPadDialog = new UI.PinEnterPinPad(@"Alte " + myLanguage.get("DoLogin") + SBConvert.NewLine + myLanguage.get("EnterPIC") + SBConvert.NewLine + myLanguage.get("EnterPinNew"));
                    IAsyncResult Dummy = null;
                    myPadDialog.Shown += delegate { Dummy = d.BeginInvoke(myPinByte, myPinInfo.Name, mySmartCard, myPinInfo.MinLen, myPinInfo.MaxLen, myParent.v.UsePinPad, myParent.v.PathToConfig, false, out rule, callBackMethod, null); };
                    myPadDialog.ShowDialog();
                    Ret = d.EndInvoke(out rule, Dummy);
                }
                else if (isERPCard() && myNullPin)
                {
                    // Without a pin pad, a null PIN on an isERPCard card uses the doPinChange
                    // overload that takes an extra string, passed here as "000000". All other
                    // cases use the shorter overload.
                    Ret = UI.UIFunctions.doPinChange(myPinByte, myPinInfo.Name, mySmartCard, myPinInfo.MinLen, myPinInfo.MaxLen, myParent.v.UsePinPad, @"000000", myParent.v.PathToConfig, false, out rule, out Status);
                }
                else
                {
                    Ret = UI.UIFunctions.doPinChange(myPinByte, myPinInfo.Name, mySmartCard, myPinInfo.MinLen, myPinInfo.MaxLen, myParent.v.UsePinPad, myParent.v.PathToConfig, out rule, out Status);
                }
                // Unlike verifyPin, only a cancel or a lost connection ends the handler quietly;
                // FeatureNotSupported falls through to ActionFailed.
                if ((Ret != UI.UIFunctions.LoginReturn.CancelPressed) && mySmartCard.Connected)
                {
                    NotifyImages eNot = NotifyImages.password;
                    ControlCode eType;
                    if (Ret == UI.UIFunctions.LoginReturn.Login)
                    {
                        eType = ControlCode.PinChangeOK;
                        // The success text depends on myPukFileExists, which is refreshed only for
                        // PUK entries.
                        if (myPukFileExists)
                        {
                            myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("ChangeOKPUKExists") }, eNot, 2000));
                        }
                        else
                        {
                            myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("ChangeOK") }, eNot, 2000));
                        }
                    }
                    else
                    {
                        if (Ret == UI.UIFunctions.LoginReturn.PinError)
                        {
                            eType = ControlCode.PinChangeError;
                            if (rule == null)
                            {
                                return;
                            }
                            PinVerifyReturn retVal = rule.Value;
                            // Same mapping as in verifyPin, with ChangeError in place of
                            // VerifyError.
                            switch (retVal)
                            {
                                case PinVerifyReturn.Ok:
                                    break;
                                case PinVerifyReturn.OkAlgo:
                                    myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("ChangeError") }, NotifyImages.bad, 2000));
                                    break;
                                case PinVerifyReturn.OkPinEmpty:
                                    myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("ChangeError") }, NotifyImages.bad, 2000));
                                    break;
                                case PinVerifyReturn.NOk:
                                    {
                                        string pinRuleDesc = myLanguage.get("PINRuleDesc");
                                        pinRuleDesc += Environment.NewLine;
                                        if (rule.Rule.RuleType != PinRuleType.None)
                                        {
                                            switch (rule.Rule.Id)
                                            {
                                                case 1:
                                                    pinRuleDesc += myLanguage.get("PINEnterNumeric");
                                                    break;
                                                case 2:
                                                    pinRuleDesc += myLanguage.get("PINEnterHex");
                                                    break;
                                            }
                                        }

                                        myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, pinRuleDesc.Split(Environment.NewLine.ToCharArray()), NotifyImages.bad, 2000));
                                        break;
                                    }
                                case PinVerifyReturn.NOkNotAllowed:
                                    myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("PINNOKerror") }, NotifyImages.bad, 2000));
                                    break;
                                case PinVerifyReturn.NOkBlocked:
                                    myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("PINNOKerror") }, NotifyImages.bad, 2000));
                                    break;
                                case PinVerifyReturn.NOkOther:
                                    myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("ChangeError") }, NotifyImages.bad, 2000));
                                    break;
                                case PinVerifyReturn.Err:
                                    myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("PINNOKerror") }, NotifyImages.bad, 2000));
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            eType = ControlCode.PinChangeError;
                            myParent.throwShowNotify(this, new NotifyShowEventArgs(myPinInfo.Name, new string[] { myLanguage.get("ActionFailed") }, NotifyImages.bad, 2000));
                        }
                    }
                    myParent.PinChanged(myPinInfo, eType);
                    ReloadInternalData();
                }
            }
        }

        /// <summary>
        /// Handler for Initialize PIN, which requires the cached state to be a null PIN. On other
        /// cards it runs doPinInit with the PIN's NullPin value and reports through message boxes.
        /// On isERPCard cards it hands over to changePin.
        /// </summary>
        private void initPin(object sender, EventArgs e)
        {
            PinRuleReturnValue rule = null;
            if (!myNullPin)
            {
                MessageBox.Show(myLanguage.get("NoInit"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // The && short-circuits, so isERPCard cards never see the SigG prompt here and go to
            // the else branch, where changePin asks for consent itself. On other cards a declined
            // prompt also lands in the else branch, where nothing happens.
            if (!isERPCard() && checkSigG())
            {
                if (!myPinInfo.GlobalPin)
                {
                    mySmartCard.SelectApplicationbyAppID(myPinInfo.AID);
                }
                UI.UIFunctions.LoginReturn Ret;

                if (myParent.v.UsePinPad)
                {
                    PinInitDelegate d = new PinInitDelegate(UI.UIFunctions.doPinInit);
                    // Same pin-pad pattern through PinInitDelegate, whose extra argument is the
                    // PIN's NullPin string.
                    myPadDialog = new UI.PinEnterPinPad(@"Alte " + myLanguage.get("DoLogin") + SBConvert.NewLine + myLanguage.get("EnterPIC") + SBConvert.NewLine + myLanguage.get("EnterPinNew"));
                    IAsyncResult Dummy = null;
                    myPadDialog.Shown += delegate { Dummy = d.BeginInvoke(myPinByte, myPinInfo.Name, myPinInfo.NullPin, mySmartCard, myPinInfo.MinLen, myPinInfo.MaxLen, myParent.v.UsePinPad, myParent.v.PathToConfig, out rule, callBackMethod, null); };
                    myPadDialog.ShowDialog();
                    Ret = d.EndInvoke(out rule, Dummy);
                }
                else
                {
                    Ret = UI.UIFunctions.doPinInit(myPinByte, myPinInfo.Name, myPinInfo.NullPin, mySmartCard, myPinInfo.MinLen, myPinInfo.MaxLen, myParent.v.UsePinPad, myParent.v.PathToConfig, out rule);
                }

                // Result handling matches verifyPin, except that all messages are modal message
                // boxes and success raises PinInitOK and shows InitOK.
                if ((Ret != UI.UIFunctions.LoginReturn.CancelPressed) && mySmartCard.Connected)
                {
                    ControlCode eType;
                    if (Ret == UI.UIFunctions.LoginReturn.Login)
                    {
                        eType = ControlCode.PinInitOK;
                        MessageBox.Show(myLanguage.get("InitOK"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        if (Ret == UI.UIFunctions.LoginReturn.PinError)
                        {
                            eType = ControlCode.PinChangeError;
                            if (rule == null)
                            {
                                return;
                            }
                            PinVerifyReturn retVal = rule.Value;
                            // OkAlgo, OkPinEmpty and NOkOther show ChangeError; NOkNotAllowed,
                            // NOkBlocked and Err show PINNOKerror.
                            switch (retVal)
                            {
                                case PinVerifyReturn.Ok:
                                    break;
                                case PinVerifyReturn.OkAlgo:
                                    MessageBox.Show(myLanguage.get("ChangeError"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    break;
                                case PinVerifyReturn.OkPinEmpty:
                                    MessageBox.Show(myLanguage.get("ChangeError"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    break;
                                case PinVerifyReturn.NOk:
                                    {
                                        string pinRuleDesc = myLanguage.get("PINRuleDesc");
                                        pinRuleDesc += Environment.NewLine;
                                        if (rule.Rule.RuleType != PinRuleType.None)
                                        {
                                            switch (rule.Rule.Id)
                                            {
                                                case 1:
                                                    pinRuleDesc += myLanguage.get("PINEnterNumeric");
                                                    break;
                                                case 2:
                                                    pinRuleDesc += myLanguage.get("PINEnterHex");
                                                    break;
                                            }
                                        }
                                        // Here the rule text goes into one message box with its
                                        // line breaks kept, instead of being split into
                                        // notification lines.
                                        MessageBox.Show(pinRuleDesc, myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    }
                                    break;
                                case PinVerifyReturn.NOkNotAllowed:
                                    MessageBox.Show(myLanguage.get("PINNOKerror"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    break;
                                case PinVerifyReturn.NOkBlocked:
                                    MessageBox.Show(myLanguage.get("PINNOKerror"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    break;
                                case PinVerifyReturn.NOkOther:
                                    MessageBox.Show(myLanguage.get("ChangeError"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    break;
                                case PinVerifyReturn.Err:
                                    MessageBox.Show(myLanguage.get("PINNOKerror"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // Failures other than PinError show InitFailed.
                            eType = ControlCode.PinChangeError;
                            MessageBox.Show(myLanguage.get("InitFailed"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                    myParent.PinChanged(myPinInfo, eType);
                    ReloadInternalData();
                }
            }
            else
            {
                if (isERPCard())
                {
                    // Passes this control as the sender. changePin does not look at the sender;
                    // for a null PIN on an isERPCard card without a pin pad, it takes its "000000"
                    // change path.
                    changePin(this, e);
                }
            }
        }

        /// <summary>
        /// Handler for every item of the unblock menu, where the item's Tag picks the route. After
        /// any route, including a cancelled dialog, the view is reloaded as long as the card is
        /// still connected.
        /// </summary>
        private void unblockPin(object sender, EventArgs e)
        {
            PinRuleReturnValue rule = null;
            // GetType().Equals makes this an exact type test: only a ToolStripMenuItem itself
            // passes, not a derived type or another sender such as a button.
            if (!sender.GetType().Equals(typeof(ToolStripMenuItem)))
            {
                return;
            }
            // Key-based route: ask for the key, authenticate with it, then ask for the new PIN and
            // reset. This route has no SigG prompt and no application selection.
            if ((string)((ToolStripMenuItem)sender).Tag == @"ResetByCRKey")
            {
                CRKeyEnter myDlg = new CRKeyEnter(myLanguage.get("EnterCRKey") + SBConvert.NewLine + myPinInfo.ResetbyCRName);
                if (myDlg.ShowDialog() == DialogResult.OK)
                {
                    // The key reference is the first byte of the hex ResetByCR string, and the key
                    // is the bytes parsed from the dialog's hex input; a ResetByCR of "10" gives
                    // reference 0x10. A failed authentication shows CRKeyFalse and skips
                    // PinChanged.
                    if (mySmartCard.AuthenticateCR(SBConvert.HexStringToByte(myPinInfo.ResetByCR)[0], SBConvert.HexStringToByte(myDlg.MyKey)).Success)
                    {
                        PinChange myChg = new PinChange(myLanguage.get("EnterPinNew"));
                        if (myChg.ShowDialog() == DialogResult.OK)
                        {
                            // Resets the PIN given by the first byte of its hex ID, with null as
                            // the second argument and the new PIN from the dialog. Success raises
                            // PinInitOK and failure raises PinChangeError.
                            if (mySmartCard.resetPin(SBConvert.HexStringToByte(myPinInfo.ID)[0], null, myChg.MyNewPin).Success)
                            {
                                MessageBox.Show(myLanguage.get("UnblockOK"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                myParent.PinChanged(myPinInfo, ControlCode.PinInitOK);
                            }
                            else
                            {
                                MessageBox.Show(myLanguage.get("UnblockFailed"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                myParent.PinChanged(myPinInfo, ControlCode.PinChangeError);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(myLanguage.get("CRKeyFalse"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
            else if ((string)((ToolStripMenuItem)sender).Tag == @"SecretOBO")
            {
                // Route through another PIN: asks for SigG consent, selects the application and
                // runs doPinReset, which takes the lengths of both the resetting PIN and the
                // target PIN.
                if (checkSigG())
                {
                    if (!myPinInfo.GlobalPin)
                    {
                        mySmartCard.SelectApplicationbyAppID(myPinInfo.AID);
                    }
                    // The resetting PIN's length limits come from the parent's lookup by name; if
                    // it finds none, 6 to 24 is used.
                    PinInfo tmpPinInfo = myParent.getPinInfoByName(myPinInfo.ResetbyName);
                    int resetMinLen = 6;
                    int resetMaxLen = 24;
                    if (tmpPinInfo != null)
                    {
                        resetMinLen = tmpPinInfo.MinLen;
                        resetMaxLen = tmpPinInfo.MaxLen;
                    }
                    UI.UIFunctions.LoginReturn Ret;

                    if (myParent.v.UsePinPad)
                    {
                        PinResetDelegate d = new PinResetDelegate(UI.UIFunctions.doPinReset);
                        // The pin-pad prompt names the resetting PIN, the right to reset and the
                        // target PIN.
                        myPadDialog = new UI.PinEnterPinPad(myLanguage.get("DoResetBy") + myPinInfo.ResetbyName + SBConvert.NewLine + myLanguage.get("RightToReset") + myPinInfo.Name + SBConvert.NewLine + myLanguage.get("FollowingFor") + myPinInfo.Name);
                        IAsyncResult Dummy = null;
                        myPadDialog.Shown += delegate { Dummy = d.BeginInvoke(myPinByte, myPinInfo.Name, myPinInfo.ResetbyName, mySmartCard, resetMinLen, resetMaxLen, myPinInfo.MinLen, myPinInfo.MaxLen, myParent.v.UsePinPad, myParent.v.PathToConfig, out rule, callBackMethod, null); };
                        myPadDialog.ShowDialog();
                        Ret = d.EndInvoke(out rule, Dummy);
                    }
                    else
                    {
                        Ret = UI.UIFunctions.doPinReset(myPinByte, myPinInfo.Name, myPinInfo.ResetbyName, mySmartCard, resetMinLen, resetMaxLen, myPinInfo.MinLen, myPinInfo.MaxLen, myParent.v.UsePinPad, myParent.v.PathToConfig, out rule);
                    }

                    // Success raises PinInitOK. Other results are mapped as in initPin, with
                    // UnblockFailed where initPin shows ChangeError, and a PinError without a rule
                    // returns before the reload at the end of this method.
                    if ((Ret != UI.UIFunctions.LoginReturn.CancelPressed) && mySmartCard.Connected)
                    {
                        ControlCode eType;
                        if (Ret == UI.UIFunctions.LoginReturn.Login)
                        {
                            eType = ControlCode.PinInitOK;
                            MessageBox.Show(myLanguage.get("UnblockOK"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            if (Ret == UI.UIFunctions.LoginReturn.PinError)
                            {
                                eType = ControlCode.PinChangeError;
                                if (rule == null)
                                {
                                    return;
                                }
                                PinVerifyReturn retVal = rule.Value;
                                switch (retVal)
                                {
                                    case PinVerifyReturn.Ok:
                                        break;
                                    case PinVerifyReturn.OkAlgo:
                                        MessageBox.Show(myLanguage.get("UnblockFailed"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        break;
                                    case PinVerifyReturn.OkPinEmpty:
                                        MessageBox.Show(myLanguage.get("UnblockFailed"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        break;
                                    case PinVerifyReturn.NOk:
                                        {
                                            string pinRuleDesc = myLanguage.get("PINRuleDesc");
                                            pinRuleDesc += Environment.NewLine;
                                            if (rule.Rule.RuleType != PinRuleType.None)
                                            {
                                                switch (rule.Rule.Id)
                                                {
                                                    case 1:
                                                        pinRuleDesc += myLanguage.get("PINEnterNumeric");
                                                        break;
                                                    case 2:
                                                        pinRuleDesc += myLanguage.get("PINEnterHex");
                                                        break;
                                                }
                                            }
                                            MessageBox.Show(pinRuleDesc, myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        }
                                        break;
                                    case PinVerifyReturn.NOkNotAllowed:
                                        MessageBox.Show(myLanguage.get("PINNOKerror"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        break;
                                    case PinVerifyReturn.NOkBlocked:
                                        MessageBox.Show(myLanguage.get("PINNOKerror"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        break;
                                    case PinVerifyReturn.NOkOther:
                                        MessageBox.Show(myLanguage.get("UnblockFailed"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        break;
                                    case PinVerifyReturn.Err:
                                        MessageBox.Show(myLanguage.get("PINNOKerror"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                eType = ControlCode.PinChangeError;
                                MessageBox.Show(myLanguage.get("ActionFailed"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                        // The reload for this route runs after the whole if chain, not here.
                        myParent.PinChanged(myPinInfo, eType);

                    }
                }
            }
            else if (((string)((ToolStripMenuItem)sender).Tag == @"Static") || ((string)((ToolStripMenuItem)sender).Tag == "StaticHBARuleChange"))
            {
                // Static runs with admin personalization on and StaticHBARuleChange with it off;
                // the flag is the last argument of doPinResetHBA.
                bool bAdminPersonalization = (string)((ToolStripMenuItem)sender).Tag == @"Static";
                if (checkSigG())
                {
                    if (!myPinInfo.GlobalPin)
                    {
                        mySmartCard.SelectApplicationbyAppID(myPinInfo.AID);
                    }
                    UI.UIFunctions.LoginReturn Ret;
                    // The static routes use a fixed length of 8 to 8 for the resetting secret
                    // instead of the lengths of a named PIN.
                    int resetMinLen = 8;
                    int resetMaxLen = 8;
                    if (myParent.v.UsePinPad)
                    {
                        PinResetHbaDelegate d = new PinResetHbaDelegate(UI.UIFunctions.doPinResetHBA);
                        myPadDialog = new UI.PinEnterPinPad(myLanguage.get("DoResetBy") + myPinInfo.ResetbyName + SBConvert.NewLine + myLanguage.get("RightToReset") + myPinInfo.Name + SBConvert.NewLine + myLanguage.get("FollowingFor") + myPinInfo.Name);
                        IAsyncResult Dummy = null;
                        // PinResetHbaDelegate ends with the extra bool, so in BeginInvoke it comes
                        // after the out parameter and before the callback.
                        myPadDialog.Shown += delegate { Dummy = d.BeginInvoke(myPinByte, myPinInfo.Name, myPinInfo.ResetbyName, mySmartCard, resetMinLen, resetMaxLen, myPinInfo.MinLen, myPinInfo.MaxLen, myParent.v.UsePinPad, myParent.v.PathToConfig, false, out rule, bAdminPersonalization, callBackMethod, null); };
                        myPadDialog.ShowDialog();
                        Ret = d.EndInvoke(out rule, Dummy);
                    }
                    else
                    {
                        Ret = UI.UIFunctions.doPinResetHBA(myPinByte, myPinInfo.Name, myPinInfo.ResetbyName, mySmartCard, resetMinLen, resetMaxLen, myPinInfo.MinLen, myPinInfo.MaxLen, myParent.v.UsePinPad, myParent.v.PathToConfig, false, out rule, bAdminPersonalization);
                    }

                    // Result handling is the same as for the SecretOBO route.
                    if ((Ret != UI.UIFunctions.LoginReturn.CancelPressed) && mySmartCard.Connected)
                    {
                        ControlCode eType;
                        if (Ret == UI.UIFunctions.LoginReturn.Login)
                        {
                            eType = ControlCode.PinInitOK;
                            MessageBox.Show(myLanguage.get("UnblockOK"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        else
                        {
                            if (Ret == UI.UIFunctions.LoginReturn.PinError)
                            {
                                eType = ControlCode.PinChangeError;
                                if (rule == null)
                                {
                                    return;
                                }
                                PinVerifyReturn retVal = rule.Value;
                                switch (retVal)
                                {
                                    case PinVerifyReturn.Ok:
                                        break;
                                    case PinVerifyReturn.OkAlgo:
                                        MessageBox.Show(myLanguage.get("UnblockFailed"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        break;
                                    case PinVerifyReturn.OkPinEmpty:
                                        MessageBox.Show(myLanguage.get("UnblockFailed"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        break;
                                    case PinVerifyReturn.NOk:
                                        {
                                            string pinRuleDesc = myLanguage.get("PINRuleDesc");
                                            pinRuleDesc += Environment.NewLine;
                                            if (rule.Rule.RuleType != PinRuleType.None)
                                            {
                                                switch (rule.Rule.Id)
                                                {
                                                    case 1:
                                                        pinRuleDesc += myLanguage.get("PINEnterNumeric");
                                                        break;
                                                    case 2:
                                                        pinRuleDesc += myLanguage.get("PINEnterHex");
                                                        break;
                                                }
                                            }
                                            MessageBox.Show(pinRuleDesc, myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        }
                                        break;
                                    case PinVerifyReturn.NOkNotAllowed:
                                        MessageBox.Show(myLanguage.get("PINNOKerror"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        break;
                                    case PinVerifyReturn.NOkBlocked:
                                        MessageBox.Show(myLanguage.get("PINNOKerror"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        break;
                                    case PinVerifyReturn.NOkOther:
                                        MessageBox.Show(myLanguage.get("UnblockFailed"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        break;
                                    case PinVerifyReturn.Err:
                                        MessageBox.Show(myLanguage.get("PINNOKerror"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                        break;
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                eType = ControlCode.PinChangeError;
                                MessageBox.Show(myLanguage.get("ActionFailed"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            }
                        }
                        myParent.PinChanged(myPinInfo, eType);

                    }
                }
            }
            // Reached by every route that did not return early. A lost card connection skips the
            // reload, since the reload reads the card.
            if (mySmartCard.Connected)
            {
                ReloadInternalData();
            }
        }

        /// <summary>
        /// Handler for Reset PIN. It uses the same guard and doPinLogin call as verifyPin, without
        /// the isERPCard test on the pin-pad path, and reports with message boxes; success shows
        /// ResetOK and raises PinVerifyOK.
        /// </summary>
        private void resetPin(object sender, EventArgs e)
        {
            PinRuleReturnValue rule = null;
            if (myNullPin)
            {
                MessageBox.Show(myLanguage.get("PinZero"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            if (checkSigG())
            {
                if (!myPinInfo.GlobalPin)
                {
                    mySmartCard.SelectApplicationbyAppID(myPinInfo.AID);
                }
                UI.UIFunctions.LoginReturn Ret;
                if (myParent.v.UsePinPad)
                {
                    PinLoginDelegate d = new PinLoginDelegate(UI.UIFunctions.doPinLogin);
                    myPadDialog = new UI.PinEnterPinPad(myLanguage.get("DoLogin"));
                    IAsyncResult Dummy = null;
                    myPadDialog.Shown += delegate { Dummy = d.BeginInvoke(myPinByte, myPinInfo.Name, mySmartCard, myPinInfo.MinLen, myPinInfo.MaxLen, myParent.v.UsePinPad, myParent.v.PathToConfig, false, out rule, callBackMethod, null); };
                    myPadDialog.ShowDialog();
                    Ret = d.EndInvoke(out rule, Dummy);
                }
                else
                {
                    Ret = UI.UIFunctions.doPinLogin(myPinByte, myPinInfo.Name, mySmartCard, myPinInfo.MinLen, myPinInfo.MaxLen, myParent.v.UsePinPad, myParent.v.PathToConfig, false, out rule);
                }

                // Mapping as in verifyPin, with ResetError in place of VerifyError.
                if ((Ret != UI.UIFunctions.LoginReturn.CancelPressed) && mySmartCard.Connected)
                {
                    ControlCode eType;
                    if (Ret == UI.UIFunctions.LoginReturn.Login)
                    {
                        eType = ControlCode.PinVerifyOK;
                        MessageBox.Show(myLanguage.get("ResetOK"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        if (Ret == UI.UIFunctions.LoginReturn.PinError)
                        {
                            eType = ControlCode.PinChangeError;
                            if (rule == null)
                            {
                                return;
                            }
                            PinVerifyReturn retVal = rule.Value;
                            switch (retVal)
                            {
                                case PinVerifyReturn.Ok:
                                    break;
                                case PinVerifyReturn.OkAlgo:
                                    MessageBox.Show(myLanguage.get("ResetError"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    break;
                                case PinVerifyReturn.OkPinEmpty:
                                    MessageBox.Show(myLanguage.get("ResetError"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    break;
                                case PinVerifyReturn.NOk:
                                    {
                                        string pinRuleDesc = myLanguage.get("PINRuleDesc");
                                        pinRuleDesc += Environment.NewLine;
                                        if (rule.Rule.RuleType != PinRuleType.None)
                                        {
                                            switch (rule.Rule.Id)
                                            {
                                                case 1:
                                                    pinRuleDesc += myLanguage.get("PINEnterNumeric");
                                                    break;
                                                case 2:
                                                    pinRuleDesc += myLanguage.get("PINEnterHex");
                                                    break;
                                            }
                                        }
                                        MessageBox.Show(pinRuleDesc, myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    }
                                    break;
                                case PinVerifyReturn.NOkNotAllowed:
                                    MessageBox.Show(myLanguage.get("PINNOKerror"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    break;
                                case PinVerifyReturn.NOkBlocked:
                                    MessageBox.Show(myLanguage.get("PINNOKerror"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    break;
                                case PinVerifyReturn.NOkOther:
                                    MessageBox.Show(myLanguage.get("ResetError"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    break;
                                case PinVerifyReturn.Err:
                                    MessageBox.Show(myLanguage.get("PINNOKerror"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    break;
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            eType = ControlCode.PinChangeError;
                            MessageBox.Show(myLanguage.get("ActionFailed"), myPinInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                    myParent.PinChanged(myPinInfo, eType);
                    ReloadInternalData();
                }
            }
        }

        /// <summary>
        /// Shows the PUK held in the PUK file. It logs in, reads the file from under the master
        /// file, sends its content through SKCrypt in a fixed application and shows the result as
        /// hex. All card work runs inside one card transaction, which finally ends even after an
        /// exception.
        /// </summary>
        private void decryptPUKFile(object sender, EventArgs e)
        {
            // The button is visible only in this state, but the handler checks the state again.
            if (!myPinInfo.isPuk || !myPukFileExists)
            {
                return;
            }
            try
            {
                byte[] pukFileContent = null;
                // "-" marks that no value was obtained. It stays if any step after the read fails
                // or the result has the wrong length.
                string pukTxTValue = @"-";
                mySmartCard.BeginTransaction();
                // A failed login, select or read leaves pukFileContent null and shows
                // ActionFailed.
                if (doPinLogin())
                {
                    CardResponse resp;
                    if ((resp = mySmartCard.SelectMF()).Success)
                    {
                        if ((resp = mySmartCard.SelectFilebyID(myPinInfo.PukFile)).Success)
                        {
                            // A successful read with no response data also counts as a failure.
                            if ((resp = mySmartCard.readBinaryFile()).Success && (resp.Response != null))
                            {
                                pukFileContent = resp.Response;
                            }
                        }
                    }
                }
                if (pukFileContent == null)
                {
                    MessageBox.Show(myLanguage.get("ActionFailed"), myLanguage.get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    CardResponse resp;
                    // The fixed application identifier and the SKCrypt arguments are used exactly
                    // as given.
                    if ((resp = mySmartCard.SelectApplicationbyAppID(@"A000000167455349474E")).Success)
                    {
                        if ((resp = mySmartCard.SKCrypt(0x10, 0x81, pukFileContent, true)).Success)
                        {
                            // Only a result of exactly 128 bytes is accepted, and leading zero
                            // bytes are skipped. For 122 zero bytes followed by 6 others,
                            // currentPos ends at 122 and pukByteValues holds those 6 bytes.
                            if (resp.Response.Length == 128)
                            {
                                int currentPos = 0;
                                foreach (byte responseByte in resp.Response)
                                {
                                    if (responseByte != 0x00) { break; }
                                    currentPos++;
                                }
                                byte[] pukByteValues = new byte[resp.Response.Length - currentPos];
                                for (int i = 0; i < pukByteValues.Length; i++)
                                {
                                    pukByteValues[i] = resp.Response[i + currentPos];
                                }
                                // SBConvert.HexValuesToString turns the kept bytes into text,
                                // which is shown after the FileDecrypteddFound text.
                                pukTxTValue = SBConvert.HexValuesToString(pukByteValues);
                            }
                        }
                    }
                    if (pukTxTValue == @"-")
                    {
                        MessageBox.Show(myLanguage.get("FileDecryptError"), myLanguage.get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        MessageBox.Show(myLanguage.get("FileDecrypteddFound") + pukTxTValue, myLanguage.get("Success"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from a card call is shown as its message, and the transaction is
                // still ended in finally.
                MessageBox.Show(ex.Message, myLanguage.get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Runs whether or not the login succeeded, pairing with the BeginTransaction
                // above.
                mySmartCard.EndTransaction();
            }
        }

        /// <summary>
        /// Deletes the PUK file after a confirmation. Inside one card transaction it logs in,
        /// selects the master file and deletes the file, hiding both PUK buttons on success.
        /// myPukFileExists is not reset and no reload runs; the next ReloadInternalData recomputes
        /// it.
        /// </summary>
        private void deletePUKFile(object sender, EventArgs e)
        {
            if (MessageBox.Show(myLanguage.get("DeletePUKFileWarn"), myLanguage.get("DeletePUKFile"), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                try
                {
                    mySmartCard.BeginTransaction();
                    if (doPinLogin())
                    {
                        CardResponse resp;
                        if ((resp = mySmartCard.SelectMF()).Success)
                        {
                            if ((resp = mySmartCard.deleteFile(myPinInfo.PukFile)).Success)
                            {
                                // Only the buttons are hidden; the grid still shows the PUK file
                                // row until the next reload.
                                tsbDelPUK.Visible = false;
                                tsbShowPUK.Visible = false;
                                MessageBox.Show(myLanguage.get("PukFileDeleted"), myLanguage.get("Success"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        // resp holds the last card response, so this catches a failed master file
                        // select as well as a failed delete.
                        if (!resp.Success)
                        {
                            MessageBox.Show(myLanguage.get("PukFileDeleteError"), myLanguage.get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        }
                    }
                    else
                    {
                        // A login that does not return Login, including a cancelled one, is
                        // reported as PukFileLoginError.
                        MessageBox.Show(myLanguage.get("PukFileLoginError"), myLanguage.get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, myLanguage.get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                finally
                {
                    mySmartCard.EndTransaction();
                }
            }
        }

        /// <summary>
        /// Disposes the component container if present, then lets the base class dispose the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the toolbar and panel and wires six toolbar items to their handlers;
        /// mnuUnblock's items get their handler in ReloadInternalData. panMain is added before
        /// tsMain, so the toolbar docks first at the top and the panel fills the area below the
        /// 54-pixel strip.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ucPinHandling));
            tsMain = new ToolStrip();
            tsbVerifyPIN = new ToolStripButton();
            tsbChangePIN = new ToolStripButton();
            tsbResetPIN = new ToolStripButton();
            tsbInitPIN = new ToolStripButton();
            mnuUnblock = new ToolStripDropDownButton();
            tsbShowPUK = new ToolStripButton();
            tsbDelPUK = new ToolStripButton();
            panMain = new Panel();
            tsMain.SuspendLayout();
            SuspendLayout();
            // 
            // tsMain
            // 
            tsMain.GripMargin = new Padding(0);
            tsMain.GripStyle = ToolStripGripStyle.Hidden;
            tsMain.ImageScalingSize = new Size(32, 32);
            tsMain.Items.AddRange(new ToolStripItem[] { tsbVerifyPIN, tsbChangePIN, tsbResetPIN, tsbInitPIN, mnuUnblock, tsbShowPUK, tsbDelPUK });
            tsMain.Location = new Point(0, 0);
            tsMain.Name = "tsMain";
            tsMain.Padding = new Padding(0);
            tsMain.RenderMode = ToolStripRenderMode.System;
            tsMain.Size = new Size(643, 54);
            tsMain.TabIndex = 6;
            tsMain.Text = "tsMain";
            // 
            // tsbVerifyPIN
            // 
            tsbVerifyPIN.Image = (Image)resources.GetObject("tsbVerifyPIN.Image");
            tsbVerifyPIN.ImageTransparentColor = Color.Magenta;
            tsbVerifyPIN.Name = "tsbVerifyPIN";
            tsbVerifyPIN.Size = new Size(80, 51);
            tsbVerifyPIN.Text = "Verify PIN";
            tsbVerifyPIN.TextImageRelation = TextImageRelation.ImageAboveText;
            tsbVerifyPIN.Click += new EventHandler(verifyPin);
            // 
            // tsbChangePIN
            // 
            tsbChangePIN.Image = (Image)resources.GetObject("tsbChangePIN.Image");
            tsbChangePIN.ImageTransparentColor = Color.Magenta;
            tsbChangePIN.Name = "tsbChangePIN";
            tsbChangePIN.Size = new Size(68, 51);
            tsbChangePIN.Text = "Change PIN";
            tsbChangePIN.TextImageRelation = TextImageRelation.ImageAboveText;
            tsbChangePIN.Click += new EventHandler(changePin);
            // 
            // tsbResetPIN
            // 
            tsbResetPIN.Image = (Image)resources.GetObject("tsbResetPIN.Image");
            tsbResetPIN.ImageTransparentColor = Color.Magenta;
            tsbResetPIN.Name = "tsbResetPIN";
            tsbResetPIN.Size = new Size(102, 51);
            tsbResetPIN.Text = "Reset PIN";
            tsbResetPIN.TextImageRelation = TextImageRelation.ImageAboveText;
            tsbResetPIN.Click += new EventHandler(resetPin);
            // 
            // tsbInitPIN
            // 
            tsbInitPIN.Image = (Image)resources.GetObject("tsbInitPIN.Image");
            tsbInitPIN.ImageTransparentColor = Color.Magenta;
            tsbInitPIN.Name = "tsbInitPIN";
            tsbInitPIN.Size = new Size(94, 51);
            tsbInitPIN.Text = "Initialize PIN";
            tsbInitPIN.TextImageRelation = TextImageRelation.ImageAboveText;
            tsbInitPIN.Click += new EventHandler(initPin);
            // 
            // mnuUnblock
            // 
            mnuUnblock.Image = (Image)resources.GetObject("mnuUnblock.Image");
            mnuUnblock.ImageTransparentColor = Color.Magenta;
            mnuUnblock.Name = "mnuUnblock";
            mnuUnblock.Size = new Size(101, 51);
            mnuUnblock.Text = "Unblock PIN";
            mnuUnblock.TextImageRelation = TextImageRelation.ImageAboveText;
            // 
            // tsbShowPUK
            // 
            tsbShowPUK.Image = (Image)resources.GetObject("tsbShowPUK.Image");
            tsbShowPUK.ImageTransparentColor = Color.Magenta;
            tsbShowPUK.Name = "tsbShowPUK";
            tsbShowPUK.Size = new Size(82, 51);
            tsbShowPUK.Text = "Show PUK";
            tsbShowPUK.TextImageRelation = TextImageRelation.ImageAboveText;
            tsbShowPUK.Click += new EventHandler(decryptPUKFile);
            // 
            // tsbDelPUK
            // 
            tsbDelPUK.Image = (Image)resources.GetObject("tsbDelPUK.Image");
            tsbDelPUK.ImageTransparentColor = Color.Magenta;
            tsbDelPUK.Name = "tsbDelPUK";
            tsbDelPUK.Size = new Size(96, 51);
            tsbDelPUK.Text = "Delete PUK";
            tsbDelPUK.TextImageRelation = TextImageRelation.ImageAboveText;
            tsbDelPUK.Click += new EventHandler(deletePUKFile);
            // 
            // panMain
            // 
            panMain.Dock = DockStyle.Fill;
            panMain.Location = new Point(0, 54);
            panMain.Margin = new Padding(0);
            panMain.Name = "panMain";
            panMain.Size = new Size(643, 326);
            panMain.TabIndex = 7;
            // 
            // ucPinHandling
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panMain);
            Controls.Add(tsMain);
            Name = "ucPinHandling";
            Size = new Size(643, 380);
            tsMain.ResumeLayout(false);
            tsMain.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Matches UIFunctions.doPinLogin so the login can run through BeginInvoke, with EndInvoke
        /// returning the out rule.
        /// </summary>
        private delegate UI.UIFunctions.LoginReturn PinLoginDelegate(byte pinId, string pinName, SmartCard card, int minLen, int maxLen, bool usePinPad, string configPath, bool option, out PinRuleReturnValue rule);
        /// <summary>
        /// Matches UIFunctions.doPinReset: the target PIN, the resetting PIN's name and both length
        /// ranges.
        /// </summary>
        private delegate UI.UIFunctions.LoginReturn PinResetDelegate(byte pinId, string pinName, string resetByName, SmartCard card, int resetMinLen, int resetMaxLen, int minLen, int maxLen, bool usePinPad, string configPath, out PinRuleReturnValue rule);
        private delegate void CompletionCallback(IAsyncResult result);
        /// <summary>
        /// Matches UIFunctions.doPinInit, whose third argument is the PIN's NullPin string.
        /// </summary>
        private delegate UI.UIFunctions.LoginReturn PinInitDelegate(byte pinId, string pinName, string nullPin, SmartCard card, int minLen, int maxLen, bool usePinPad, string configPath, out PinRuleReturnValue rule);
        /// <summary>
        /// Matches UIFunctions.doPinResetHBA, with the admin-personalization flag after the out
        /// parameter.
        /// </summary>
        private delegate UI.UIFunctions.LoginReturn PinResetHbaDelegate(byte pinId, string pinName, string resetByName, SmartCard card, int resetMinLen, int resetMaxLen, int minLen, int maxLen, bool usePinPad, string configPath, bool option, out PinRuleReturnValue rule, bool adminPersonalization);
    }
}
