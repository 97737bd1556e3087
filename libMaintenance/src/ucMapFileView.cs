/*
 * Shows one row per key container on a smart card and drives three card actions from the selected
 * row: display certificate, import/activate, and set default. LoadData stores the arrays and card
 * handle it is given, probes the card for each container's certificate and key files, and fills
 * the grid. The selection handler reads values back from the grid's cells and uses them to enable
 * or disable the toolbar buttons. The import and set-default handlers map the selected row back to
 * a container and a certificate, call the CSP helpers, then re-read the containers from the card
 * and call LoadData again. All card access goes through the SmartCard handle stored in sc.
 */
namespace libMaintenance
{
    using App.Text;
    using libInterface;
    using libSmartCard;
    using libSmartCard.UI;
    using libSmartCard.Utility;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Security.Cryptography.X509Certificates;
    using System.Windows.Forms;

    /// <summary>
    /// Grid view of the key containers on a card. Each row shows certificate presence, key
    /// presence, validity and default state, and the toolbar acts on the single selected row.
    /// </summary>
    public class ucMapFileView : ucLanguage
    {
        /// <summary>
        /// Card handle replaced on every LoadData call. Every card operation in this view uses it.
        /// </summary>
        private SmartCard sc;
        /// <summary>
        /// Plug-in object that this view asks for PIN entry and for a data refresh.
        /// </summary>
        private Maintenance maintenance;
        /// <summary>
        /// Containers as last passed to LoadData. Row lookups by index resolve against this array,
        /// and activation writes new ids into its elements.
        /// </summary>
        private ContainerInfo[] containerInfo;
        /// <summary>
        /// On-card certificates, matched against the selected row's AID and file ID text.
        /// </summary>
        private onCardCertificate[] Certs;
        /// <summary>
        /// Only stored and handed back to LoadData on reload.
        /// </summary>
        private string node;
        private VersionInformation verInfo;
        private IContainer components;
        private DataGridView dataGridView;
        private ToolStrip toolStrip4;
        private OpenFileDialog openFileDialog1;
        private Panel aPanel;
        private Label label26;
        private OpenFileDialog openFileKeypairsDialog;
        /// <summary>
        /// YesOrNo indexes this list at 0 and 1, and its images come from the resource stream
        /// loaded in InitializeComponent.
        /// </summary>
        private ImageList imageList1;
        private DataGridViewImageColumn haveCertificate;
        private DataGridViewImageColumn cmnColKeysValid;
        /// <summary>
        /// LoadData fills this column with info.Valid and the next one with info.Default, so the
        /// column names do not describe their contents.
        /// </summary>
        private DataGridViewImageColumn WindowsCardExplorer;
        private DataGridViewImageColumn CertificateCacheColumn;
        /// <summary>
        /// CN receives the container id text, and ContainerName receives KeyUsageAsString.
        /// </summary>
        private DataGridViewTextBoxColumn CN;
        private DataGridViewTextBoxColumn ContainerName;
        private DataGridViewTextBoxColumn mclAID;
        private DataGridViewTextBoxColumn KeyIndex;
        private DataGridViewTextBoxColumn Algo;
        private DataGridViewTextBoxColumn KeySize;
        /// <summary>
        /// Receives info.KeyType.
        /// </summary>
        private DataGridViewTextBoxColumn mclSmartCardKey;
        private DataGridViewTextBoxColumn mclAIDFileID;
        private DataGridViewTextBoxColumn mclGUID;
        private DataGridViewTextBoxColumn mclIndex;
        /// <summary>
        /// Despite its name, LoadData fills this hidden column with the certificate-found flag, and
        /// mclKeyValid with the keys-present flag.
        /// </summary>
        private DataGridViewCheckBoxColumn mclValid;
        private DataGridViewCheckBoxColumn mclKeyValid;
        private ToolStripButton toolStripButtonDisplay;
        private ToolStripButton toolStripButtonRefresh;
        private ToolStripButton toolStripButtonImport;
        private ToolStripButton toolStripButtonSetActive;

        /// <summary>
        /// InitializeComponent must run first, because updateLanguage and updateExtended write to
        /// the controls it creates.
        /// </summary>
        public ucMapFileView(VersionInformation v, Maintenance PlugIn) : base(new mlMaintenance(v.Language), v.ExtendedView)
        {
            this.InitializeComponent();
            this.maintenance = PlugIn;
            this.verInfo = v;
            this.updateLanguage(v.Language);
            this.updateExtended(this.verInfo.ExtendedView);
        }
        /// <summary>
        /// Rebuilds the grid from the given arrays and probes the card once per container, so the
        /// cost grows with the number of containers. The fields are set before any row is added, so
        /// selection events raised while rows are added already see the new containerInfo.
        /// </summary>
        public void LoadData(ContainerInfo[] cInfo, onCardCertificate[] Certs, SmartCard Card, string Node)
        {
            this.sc = Card;
            this.containerInfo = cInfo;
            this.node = Node;
            this.Certs = Certs;
            this.dataGridView.Rows.Clear();
            foreach (ContainerInfo info in this.containerInfo)
            {
                // File selection is relative to the selected application, so the application
                // select and the file selects below stay inside one transaction.
                this.sc.BeginTransaction();
                // For example, Id 5 is shown as "5".
                string idText = info.Id.ToString();
                // Id 0xff is shown as text instead of a number.
                if (info.Id == 0xff)
                {
                    idText = StringStore.GetString311();
                }
                // This must come before the file selects, because the file IDs belong to this AID.
                this.sc.SelectApplicationbyAppID(info.AID);
                // If the certificate file cannot be selected, or its read fails, the row shows no
                // certificate.
                bool hasCertificate = false;
                if (this.sc.SelectFilebyID(info.FileIDCert).Success)
                {
                    CardResponse response = this.sc.readBinaryFile(4);
                    if (response.Success && (response.Response != null))
                    {
                        // A certificate counts as present only if its file's first byte is 0x30,
                        // the DER tag of an ASN.1 SEQUENCE. Only four bytes are read, since only
                        // the tag is checked.
                        hasCertificate = response.Response[0] == 0x30;
                    }
                }
                // Keys count as present unless they are external. External keys need both the
                // private and the public key file to exist.
                bool hasKeys = true;
                // For ECC rows the KeySize column shows text from the string store instead of a
                // number.
                if (info.ExternalKey)
                {
                    hasKeys = this.sc.SelectFilebyID(info.FileIDPrivate).Success && this.sc.SelectFilebyID(info.FileIDPublic).Success;
                }
                this.sc.EndTransaction();
                // The value order must match the column order set in InitializeComponent. The last
                // two values are raw bools for the hidden check columns, which the selection
                // handler reads back.
                this.dataGridView.Rows.Add(new object[] { this.YesOrNo(hasCertificate), this.YesOrNo(hasKeys), this.YesOrNo(info.Valid), this.YesOrNo(info.Default), idText, info.KeyUsageAsString, info.AIDAsString, StringStore.GetString312() + info.KeyID.ToString(StringStore.GetString313()), StringStore.GetString312() + info.AlgoID.ToString(StringStore.GetString313()), info.IsECC ? StringStore.GetString188() : info.KeySize.ToString(), info.KeyType, info.FileIDCert.ToString(StringStore.GetString313()), info.GuidAsString, info.TSECIndex, hasCertificate, hasKeys });
            }
            // Column 9 is KeySize in the column order from InitializeComponent. The decision uses
            // the card-wide isECC flag, not each container's IsECC.
            if (this.sc.isECC)
            {
                // The column is chosen by position, so reordering the columns changes which one is
                // hidden.
                this.dataGridView.Columns[9].Visible = false;
            }
        }
        /// <summary>
        /// Runs from the constructor and on language changes. The base call comes first, so
        /// myLanguage already reflects l when the lookups run. Most lookup keys equal the Name that
        /// InitializeComponent gives the same control.
        /// </summary>
        public override void updateLanguage(Languages l)
        {
            base.updateLanguage(l);
            this.toolStripButtonDisplay.Text = this.myLanguage.getOrNot(StringStore.GetString39());
            this.toolStripButtonRefresh.Text = this.myLanguage.getOrNot(StringStore.GetString51());
            this.toolStripButtonImport.Text = this.myLanguage.getOrNot(StringStore.GetString54());
            this.toolStripButtonSetActive.Text = this.myLanguage.getOrNot(StringStore.GetString34());
            this.toolStripButtonRefresh.Text = this.myLanguage.getOrNot(StringStore.GetString57());
            
            this.label26.Text = this.myLanguage.get(StringStore.GetString147());
        }
        /// <summary>
        /// The tint is written into the row's own style, so it outlasts the paint. Rows rebuilt by
        /// LoadData get it again on their next paint.
        /// </summary>
        private void dataGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // Even rows get a fixed tint, and odd rows keep the grid default.
            if ((e.RowIndex % 2) == 0)
            {
                this.dataGridView.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.BlanchedAlmond;
            }
        }
        /// <summary>
        /// Image 0 means no and image 1 means yes, matching the key names set on imageList1.
        /// </summary>
        public Image YesOrNo(bool bValue)
        {
            if (bValue)
            {
                return this.imageList1.Images[1];
            }
            return this.imageList1.Images[0];
        }
        /// <summary>
        /// Fires on every selection change, including while LoadData clears and refills the grid.
        /// It returns early whenever there is not exactly one selected row, or its index matches no
        /// container.
        /// </summary>
        private void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            ContainerInfo info = this.getContainerInfo();
            if (info == null)
            {
                return;
            }
            // These casts need the hidden bool cells filled by LoadData. A row added any other way
            // would fail here.
            bool hasCertificate = (bool) this.dataGridView.SelectedRows[0].Cells[StringStore.GetString314()].Value;
            bool hasKeys = (bool) this.dataGridView.SelectedRows[0].Cells[StringStore.GetString315()].Value;
            this.toolStripButtonDisplay.Enabled = hasCertificate;
            if ((info == null) & hasCertificate)
            {
                this.toolStripButtonImport.Enabled = true;
                this.toolStripButtonSetActive.Enabled = false;
            }
            else
            {
                // Import is offered only for a row whose container is not valid but whose
                // certificate file was found.
                this.toolStripButtonImport.Enabled = !info.Valid & hasCertificate;
                // Making a container the default needs a certificate, a valid container that is
                // not already the default, and a card that is not ECC.
                if ((!info.Default & hasCertificate) && (info.Valid && !this.sc.isECC))
                {
                    this.toolStripButtonSetActive.Enabled = true;
                }
                else
                {
                    this.toolStripButtonSetActive.Enabled = false;
                }
            }
        }
        /// <summary>
        /// The GUID match ignores case, and the first match wins. This returns null when no
        /// containers are loaded.
        /// </summary>
        private ContainerInfo getContainerInfo(string GUID)
        {
            if (this.containerInfo == null)
            {
                return null;
            }
            foreach (ContainerInfo info in this.containerInfo)
            {
                // Both sides are upper-cased, so "ab" and "AB" match.
                if (info.GuidAsString.ToUpper() == GUID.ToUpper())
                {
                    return info;
                }
            }
            return null;
        }
        /// <summary>
        /// The first container with the given index wins, and null means not loaded or not found.
        /// </summary>
        private ContainerInfo getContainerInfo(int TSECIndex)
        {
            if (this.containerInfo == null)
            {
                return null;
            }
            foreach (ContainerInfo info in this.containerInfo)
            {
                // If two containers share an index, rows for both resolve to the first one.
                if (info.TSECIndex == TSECIndex)
                {
                    return info;
                }
            }
            return null;
        }
        /// <summary>
        /// This returns null unless exactly one row is selected. With MultiSelect off, that means
        /// nothing is selected.
        /// </summary>
        private ContainerInfo getContainerInfo()
        {
            if (this.dataGridView.SelectedRows.Count != 1)
            {
                return null;
            }
            // The index cell must hold an int, as LoadData stores it, or the cast throws.
            int tSECIndex = (int) this.dataGridView.SelectedRows[0].Cells[StringStore.GetString316()].Value;
            return this.getContainerInfo(tSECIndex);
        }
        /// <summary>
        /// Reads the AID and certificate file ID back from the selected row's text cells. LoadData
        /// filled these from AIDAsString and from FileIDCert formatted with the string-store
        /// format, so certificate Fileid values must use the same text form to match.
        /// </summary>
        private onCardCertificate GetSelectedCert()
        {
            if (this.dataGridView.SelectedRows.Count != 1)
            {
                return null;
            }
            // A certificate is matched on both AID and file ID, ignoring case. This returns null
            // when nothing matches.
            string aid = (string) this.dataGridView.SelectedRows[0].Cells[StringStore.GetString197()].Value;
            string fileid = (string) this.dataGridView.SelectedRows[0].Cells[StringStore.GetString317()].Value;
            foreach (onCardCertificate certificate in this.Certs)
            {
                if ((certificate.Aid.ToUpper() == aid.ToUpper()) && (certificate.Fileid.ToUpper() == fileid.ToUpper()))
                {
                    return certificate;
                }
            }
            return null;
        }
        /// <summary>
        /// Loads the certificate by the container's AID and certificate file ID strings, not the
        /// grid text, and shows it in the system certificate dialog owned by this control. A null
        /// result shows nothing.
        /// </summary>
        private void toolStripButtonDisplay_Click(object sender, EventArgs e)
        {
            ContainerInfo selectedForDisplay = this.getContainerInfo();
            if (selectedForDisplay == null) return;
            X509Certificate2 cert = CertificateManager.LoadCert(this.sc, selectedForDisplay.AIDAsString, selectedForDisplay.FileIDCertAsString);
            if (cert != null)
            {
                X509Certificate2UI.DisplayCertificate(cert, this.Handle);
            }
        }
        /// <summary>
        /// Columns are found by Name. When extended is false, the AID, key index, algorithm, GUID
        /// and index columns are hidden, and the image and basic text columns stay visible.
        /// </summary>
        public override void updateExtended(bool extended)
        {
            this.dataGridView.Columns[StringStore.GetString197()].Visible = extended;
            this.dataGridView.Columns[StringStore.GetString318()].Visible = extended;
            this.dataGridView.Columns[StringStore.GetString319()].Visible = extended;
            this.dataGridView.Columns[StringStore.GetString316()].Visible = extended;
            this.dataGridView.Columns[StringStore.GetString320()].Visible = extended;
        }
        /// <summary>
        /// The plug-in refresh runs before the grid is rebuilt.
        /// </summary>
        private void toolStripButtonRefresh_Click(object sender, EventArgs e)
        {
            this.maintenance.RefreshData(StringStore.GetString72());
            // The grid is rebuilt from the arrays already held, not from a fresh read of the card.
            this.LoadData(this.containerInfo, this.Certs, this.sc, this.node);
        }
        private void toolStripButtonImport_Click(object sender, EventArgs e)
        {
            // The PIN is requested before any card write. If it is refused, nothing is changed.
            if (this.maintenance.PinEnterIfNeeded(false))
            {
                onCardCertificate selectedCert = this.GetSelectedCert();
                if (selectedCert == null) return;
                // The boolean result is not used here, and the grid is reloaded after any outcome
                // of the three steps.
                this.EnsureContainerUnlockedByCertificateCacheFileImport(selectedCert);
                // The containers are read again from the card, because activation changes their
                // IDs and flags.
                this.LoadData(ContainerInfo.readContainerInfo(this.sc).ToArray(), this.Certs, this.sc, this.node);
            }
        }
        /// <summary>
        /// Activates the container, writes its link file, then updates the cache file. Each step
        /// runs only if the one before it succeeded, and true means all three did.
        /// </summary>
        private bool EnsureContainerUnlockedByCertificateCacheFileImport(onCardCertificate SelectedCertificate)
        {
            if (SelectedCertificate == null) return false;
            // Finds the container by the certificate's AID and file ID among the cached
            // containers. Null stops the chain before anything is written to the card.
            ContainerInfo cInfo = ContainerInfo.getContainerByCertFile(SelectedCertificate.Aid, SelectedCertificate.Fileid, this.containerInfo);
            if (cInfo == null) return false;
            int activeCont = -1;
            // A negative result means activation failed. Otherwise it is the new container number.
            if ((activeCont = CSP.activateContainer(cInfo.TSECIndex, this.sc, (short)cInfo.KeySize, cInfo.SignatureKey)) >= 0)
            {
                // The new number is written into the cached ContainerInfo, so later lookups in
                // this view use it.
                cInfo.Id = (byte)activeCont;
                // The link file records the container's AID and certificate file under FileIDLink,
                // and the cache file is updated only after that succeeds.
                if (CSP.createLinkFile(this.sc, cInfo.FileIDLink, cInfo.AID, cInfo.FileIDCert))
                    if (CSP.updateCacheFile(this.sc))
                        return true;
            }
            return false;
        }
        /// <summary>
        /// Finds the containers whose AID and certificate file ID equal the selected certificate's.
        /// For each one it asks for the PIN and sets it as the card's default by its current Id.
        /// </summary>
        private void toolStripButtonSetActive_Click(object sender, EventArgs e)
        {
            onCardCertificate cert = this.GetSelectedCert();
            if (cert == null) return;
            foreach (ContainerInfo info in this.containerInfo)
            {
                // The AID comparison here is exact and case-sensitive, unlike GetSelectedCert.
                if (info.AIDAsString.Equals(cert.Aid))
                {
                    if (info.FileIDCertAsString != cert.Fileid)continue;
                    {
                        // The PIN is asked for each matching container until one is successfully
                        // set as default.
                        if (this.maintenance.PinEnterIfNeeded(false))
                            if (CSP.setDefaultContainer(info.Id, this.sc))
                            {
                                // The grid is reloaded from the card so the default column
                                // reflects the change, and the loop stops here.
                                this.LoadData(ContainerInfo.readContainerInfo(this.sc).ToArray(), this.Certs, this.sc, this.node);
                                return;
                            }
                    }
                }
            }
        }
        /// <summary>
        /// Calls the Display handler directly, so double-clicking shows the certificate even when
        /// the Display button is disabled. The handler's own null checks still apply.
        /// </summary>
        private void dataGridView_DoubleClick(object sender, EventArgs e)
        {
            this.toolStripButtonDisplay_Click(sender, e);
        }
        protected override void Dispose(bool disposing)
        {
            // components is null until InitializeComponent runs.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order of the Columns.AddRange call fixes the positions that LoadData's value array
        /// and the column 9 hide depend on. The MultiSelect, FullRowSelect and ReadOnly settings
        /// make getContainerInfo's single-row check the normal case. Each Filter assignment is
        /// wrapped so that an ArgumentException from a badly formatted filter string leaves the
        /// dialog's default filter in place. Docking order puts the toolstrip on top, the panel
        /// below it, and the grid filling the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucMapFileView));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.haveCertificate = new System.Windows.Forms.DataGridViewImageColumn();
            this.cmnColKeysValid = new System.Windows.Forms.DataGridViewImageColumn();
            this.WindowsCardExplorer = new System.Windows.Forms.DataGridViewImageColumn();
            this.CertificateCacheColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.CN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ContainerName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mclAID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.KeyIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Algo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.KeySize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mclSmartCardKey = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mclAIDFileID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mclGUID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mclIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mclValid = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.mclKeyValid = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.toolStrip4 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonDisplay = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonImport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSetActive = new System.Windows.Forms.ToolStripButton();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.aPanel = new System.Windows.Forms.Panel();
            this.label26 = new System.Windows.Forms.Label();
            this.openFileKeypairsDialog = new System.Windows.Forms.OpenFileDialog();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.toolStrip4.SuspendLayout();
            this.aPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.dataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.dataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.haveCertificate,
            this.cmnColKeysValid,
            this.WindowsCardExplorer,
            this.CertificateCacheColumn,
            this.CN,
            this.ContainerName,
            this.mclAID,
            this.KeyIndex,
            this.Algo,
            this.KeySize,
            this.mclSmartCardKey,
            this.mclAIDFileID,
            this.mclGUID,
            this.mclIndex,
            this.mclValid,
            this.mclKeyValid});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.Location = new System.Drawing.Point(0, 78);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = StringStore.GetString321();
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.ShowEditingIcon = false;
            this.dataGridView.Size = new System.Drawing.Size(847, 398);
            this.dataGridView.TabIndex = 1;
            this.dataGridView.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.dataGridView_RowPrePaint);
            this.dataGridView.SelectionChanged += new System.EventHandler(this.dataGridView_SelectionChanged);
            this.dataGridView.DoubleClick += new System.EventHandler(this.dataGridView_DoubleClick);
            // 
            // haveCertificate
            // 
            this.haveCertificate.HeaderText = StringStore.GetString314();
            this.haveCertificate.Name = StringStore.GetString41();
            this.haveCertificate.ReadOnly = true;
            this.haveCertificate.Width = 32;
            // 
            // cmnColKeysValid
            // 
            this.cmnColKeysValid.HeaderText = StringStore.GetString315();
            this.cmnColKeysValid.Name = StringStore.GetString322();
            this.cmnColKeysValid.ReadOnly = true;
            this.cmnColKeysValid.Width = 31;
            // 
            // WindowsCardExplorer
            // 
            this.WindowsCardExplorer.HeaderText = StringStore.GetString323();
            this.WindowsCardExplorer.Name = StringStore.GetString323();
            this.WindowsCardExplorer.ReadOnly = true;
            this.WindowsCardExplorer.Width = 36;
            // 
            // CertificateCacheColumn
            // 
            this.CertificateCacheColumn.HeaderText = StringStore.GetString35();
            this.CertificateCacheColumn.Name = StringStore.GetString35();
            this.CertificateCacheColumn.ReadOnly = true;
            this.CertificateCacheColumn.Width = 47;
            // 
            // CN
            // 
            this.CN.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.CN.HeaderText = StringStore.GetString324();
            this.CN.Name = StringStore.GetString325();
            this.CN.ReadOnly = true;
            this.CN.Width = 68;
            // 
            // ContainerName
            // 
            this.ContainerName.FillWeight = 130F;
            this.ContainerName.HeaderText = StringStore.GetString326();
            this.ContainerName.Name = StringStore.GetString326();
            this.ContainerName.ReadOnly = true;
            this.ContainerName.Width = 63;
            // 
            // mclAID
            // 
            this.mclAID.FillWeight = 130F;
            this.mclAID.HeaderText = StringStore.GetString197();
            this.mclAID.Name = StringStore.GetString197();
            this.mclAID.ReadOnly = true;
            this.mclAID.Width = 84;
            // 
            // KeyIndex
            // 
            this.KeyIndex.HeaderText = StringStore.GetString318();
            this.KeyIndex.Name = StringStore.GetString318();
            this.KeyIndex.ReadOnly = true;
            this.KeyIndex.Width = 61;
            // 
            // Algo
            // 
            this.Algo.HeaderText = StringStore.GetString319();
            this.Algo.Name = StringStore.GetString319();
            this.Algo.ReadOnly = true;
            this.Algo.Width = 64;
            // 
            // KeySize
            // 
            this.KeySize.HeaderText = StringStore.GetString327();
            this.KeySize.Name = StringStore.GetString328();
            this.KeySize.ReadOnly = true;
            this.KeySize.Width = 52;
            // 
            // mclSmartCardKey
            // 
            this.mclSmartCardKey.HeaderText = StringStore.GetString329();
            this.mclSmartCardKey.Name = StringStore.GetString330();
            this.mclSmartCardKey.ReadOnly = true;
            this.mclSmartCardKey.Width = 74;
            // 
            // mclAIDFileID
            // 
            this.mclAIDFileID.HeaderText = StringStore.GetString317();
            this.mclAIDFileID.Name = StringStore.GetString317();
            this.mclAIDFileID.ReadOnly = true;
            this.mclAIDFileID.Width = 67;
            // 
            // mclGUID
            // 
            this.mclGUID.FillWeight = 130F;
            this.mclGUID.HeaderText = StringStore.GetString320();
            this.mclGUID.Name = StringStore.GetString320();
            this.mclGUID.ReadOnly = true;
            this.mclGUID.Width = 59;
            // 
            // mclIndex
            // 
            this.mclIndex.HeaderText = StringStore.GetString316();
            this.mclIndex.Name = StringStore.GetString316();
            this.mclIndex.ReadOnly = true;
            this.mclIndex.Width = 71;
            // 
            // mclValid
            // 
            this.mclValid.HeaderText = StringStore.GetString314();
            this.mclValid.Name = StringStore.GetString314();
            this.mclValid.ReadOnly = true;
            this.mclValid.Visible = false;
            this.mclValid.Width = 32;
            // 
            // mclKeyValid
            // 
            this.mclKeyValid.HeaderText = StringStore.GetString315();
            this.mclKeyValid.Name = StringStore.GetString315();
            this.mclKeyValid.ReadOnly = true;
            this.mclKeyValid.Visible = false;
            this.mclKeyValid.Width = 31;
            // 
            // toolStrip4
            // 
            this.toolStrip4.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip4.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip4.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonDisplay,
            this.toolStripButtonRefresh,
            this.toolStripButtonImport,
            this.toolStripButtonSetActive});
            this.toolStrip4.Location = new System.Drawing.Point(0, 0);
            this.toolStrip4.Name = StringStore.GetString272();
            this.toolStrip4.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip4.Size = new System.Drawing.Size(847, 54);
            this.toolStrip4.TabIndex = 7;
            this.toolStrip4.Text = StringStore.GetString272();
            // 
            // toolStripButtonDisplay
            // 
            this.toolStripButtonDisplay.Image = ((System.Drawing.Image)(resources.GetObject(StringStore.GetString331())));
            this.toolStripButtonDisplay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDisplay.Name = StringStore.GetString39();
            this.toolStripButtonDisplay.Size = new System.Drawing.Size(108, 51);
            this.toolStripButtonDisplay.Text = StringStore.GetString332();
            this.toolStripButtonDisplay.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonDisplay.Click += new System.EventHandler(this.toolStripButtonDisplay_Click);
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.Image = ((System.Drawing.Image)(resources.GetObject(StringStore.GetString303())));
            this.toolStripButtonRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRefresh.Name = StringStore.GetString57();
            this.toolStripButtonRefresh.Size = new System.Drawing.Size(79, 51);
            this.toolStripButtonRefresh.Text = StringStore.GetString58();
            this.toolStripButtonRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonRefresh.ToolTipText = StringStore.GetString58();
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
            // 
            // toolStripButtonImport
            // 
            this.toolStripButtonImport.Image = ((System.Drawing.Image)(resources.GetObject(StringStore.GetString333())));
            this.toolStripButtonImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonImport.Name = StringStore.GetString54();
            this.toolStripButtonImport.Size = new System.Drawing.Size(73, 51);
            this.toolStripButtonImport.Text = StringStore.GetString55();
            this.toolStripButtonImport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonImport.ToolTipText = StringStore.GetString55();
            this.toolStripButtonImport.Click += new System.EventHandler(this.toolStripButtonImport_Click);
            // 
            // toolStripButtonSetActive
            // 
            this.toolStripButtonSetActive.Image = ((System.Drawing.Image)(resources.GetObject(StringStore.GetString334())));
            this.toolStripButtonSetActive.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonSetActive.Name = StringStore.GetString34();
            this.toolStripButtonSetActive.Size = new System.Drawing.Size(49, 51);
            this.toolStripButtonSetActive.Text = StringStore.GetString35();
            this.toolStripButtonSetActive.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripButtonSetActive.ToolTipText = StringStore.GetString335();
            this.toolStripButtonSetActive.Click += new System.EventHandler(this.toolStripButtonSetActive_Click);
            // 
            // openFileDialog1
            // 
            try { this.openFileDialog1.Filter = StringStore.GetString336(); } catch (System.ArgumentException) { }
            this.openFileDialog1.InitialDirectory = StringStore.GetString337();
            this.openFileDialog1.Title = StringStore.GetString338();
            // 
            // aPanel
            // 
            this.aPanel.BackColor = System.Drawing.SystemColors.ControlDark;
            this.aPanel.Controls.Add(this.label26);
            this.aPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.aPanel.Location = new System.Drawing.Point(0, 54);
            this.aPanel.Name = StringStore.GetString339();
            this.aPanel.Size = new System.Drawing.Size(847, 24);
            this.aPanel.TabIndex = 8;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.BackColor = System.Drawing.Color.Transparent;
            this.label26.ForeColor = System.Drawing.Color.White;
            this.label26.Location = new System.Drawing.Point(5, 6);
            this.label26.Name = StringStore.GetString147();
            this.label26.Size = new System.Drawing.Size(95, 13);
            this.label26.TabIndex = 0;
            this.label26.Text = StringStore.GetString340();
            // 
            // openFileKeypairsDialog
            // 
            try { this.openFileKeypairsDialog.Filter = StringStore.GetString304(); } catch (System.ArgumentException) { }
            this.openFileKeypairsDialog.Title = StringStore.GetString305();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringStore.GetString341())));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, StringStore.GetString342());
            this.imageList1.Images.SetKeyName(1, StringStore.GetString343());
            // 
            // ucMapFileView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.aPanel);
            this.Controls.Add(this.toolStrip4);
            this.Name = StringStore.GetString344();
            this.Size = new System.Drawing.Size(847, 476);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.toolStrip4.ResumeLayout(false);
            this.toolStrip4.PerformLayout();
            this.aPanel.ResumeLayout(false);
            this.aPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
