/*
 * Presents a reset dialog whose checkbox states are read back through read-only properties once
 * the dialog closes. The caller fills the file list through CSPFiles before showing the dialog.
 * All visible texts come from the passed language table. The registry option can only be chosen
 * when the process is elevated.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using libSmartCard.UI;
using libInterface;
using App.Text;


namespace libMaintenance
{
    public partial class frmReset : Form
    {
        public bool ResetCMAP
        {
            get { return cbxCMAP.Checked; }
        }
        public bool ResetTSECMAP
        {
            get { return cbxTSE.Checked; }
        }
        public bool ResetCACHE
        {
            get { return cbxCache.Checked; }
        }
        public bool ResetCARDAPPS
        {
            get { return chbxAppMap.Checked; }
        }
        public bool ResetRegistry
        {
            get { return chbxRegistry.Checked; }
        }
        /// <summary>
        /// The getter returns only the checked entries, in the list's current order. The setter
        /// ignores null and keeps the existing items in that case. Otherwise it replaces all items,
        /// checks each one, and then turns on sorting, which reorders what was added.
        /// </summary>
        public string[] CSPFiles
        {
            get 
            {
                List<string> lls = new List<string>();
                foreach(string ls in clbCSP.CheckedItems)
                {
                    lls.Add(ls);
                }
                return lls.ToArray();
            }
            set 
            {
                if(value != null)
                {
                    clbCSP.Items.Clear();
                    foreach(string ls in value)
                    {
                        clbCSP.Items.Add(ls, true);
                    }
                    clbCSP.Sorted = true;
                }
            }
        }
        /// <summary>
        /// Elevation decides whether the registry box is enabled and checked, overriding the
        /// designer default of checked. Each label is then replaced by the language table's entry
        /// for its StringStore key.
        /// </summary>
        public frmReset(mL ml)
        {
            InitializeComponent();
            if (!Helper.IsProcessElevated)
            {
                chbxRegistry.Checked = false;
                chbxRegistry.Enabled = false;
            }
            else
            {
                chbxRegistry.Checked = true;
                chbxRegistry.Enabled = true;
            }

            cbxCache.Text = ml.get(StringStore.GetString0());
            chbxAppMap.Text = ml.get(StringStore.GetString1());
            cbxCMAP.Text = ml.get(StringStore.GetString2());
            clbCSP.Text = ml.get(StringStore.GetString3());
            chbxRegistry.Text = ml.get(StringStore.GetString4());
            cbxTSE.Text = ml.get(StringStore.GetString5());
            label1.Text = ml.get(StringStore.GetString6());
            button1.Text = ml.get(StringStore.GetString7());
            button2.Text = ml.get(StringStore.GetString8());

            Text = ml.get(StringStore.GetString9());
        }

        /// <summary>
        /// Sets OK before closing so the caller can tell a reset from a cancel, which button2
        /// reports through its designer-set DialogResult.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
