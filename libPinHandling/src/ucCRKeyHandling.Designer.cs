namespace libPinHandling {
    using System;
    using System.Windows.Forms;

    public partial class ucCRKeyHandling {
        /// <summary>
        /// Mit dem CR-Key authentifizieren
        /// </summary>
        private ToolStripButton myTsbAuthenticate;

        private ToolStrip myTs;

        /// <summary>
        /// Den CR-Key ändern
        /// </summary>
        private ToolStripButton myTsbChange;
        
        /// <summary>
        /// Ein Panel fuer das CrKeyDRecord
        /// </summary>
        private Panel myPnlCrKeyDRecord;
        
        /// <summary>
        /// Die benötigten Komponenten
        /// </summary>
        private System.ComponentModel.IContainer myComponents;

        /// <summary> 
        /// Alle verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.myComponents != null)) {
                this.myComponents.Dispose();
            }

            base.Dispose(disposing);
        }

#region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucCRKeyHandling));
            this.myTsbAuthenticate = new System.Windows.Forms.ToolStripButton();
            this.myTs = new System.Windows.Forms.ToolStrip();
            this.myTsbChange = new System.Windows.Forms.ToolStripButton();
            this.myPnlCrKeyDRecord = new System.Windows.Forms.Panel();
            this.myTs.SuspendLayout();
            this.SuspendLayout();
            // 
            // myTsbAuthenticate
            // 
            this.myTsbAuthenticate.Image = ((System.Drawing.Image)(resources.GetObject("myTsbAuthenticate.Image")));
            this.myTsbAuthenticate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.myTsbAuthenticate.Name = "myTsbAuthenticate";
            this.myTsbAuthenticate.Size = new System.Drawing.Size(82, 51);
            this.myTsbAuthenticate.Text = "Authenticate";
            this.myTsbAuthenticate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.myTsbAuthenticate.Click += new System.EventHandler(this.myTsbAuthenticate_Click);
            // 
            // myTs
            // 
            this.myTs.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.myTs.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.myTs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.myTsbAuthenticate,
            this.myTsbChange});
            this.myTs.Location = new System.Drawing.Point(0, 0);
            this.myTs.Name = "myTs";
            this.myTs.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.myTs.Size = new System.Drawing.Size(581, 54);
            this.myTs.TabIndex = 8;
            this.myTs.Text = "myTs";
            // 
            // myTsbChange
            // 
            this.myTsbChange.Image = ((System.Drawing.Image)(resources.GetObject("myTsbChange.Image")));
            this.myTsbChange.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.myTsbChange.Name = "myTsbChange";
            this.myTsbChange.Size = new System.Drawing.Size(70, 51);
            this.myTsbChange.Text = "Change";
            this.myTsbChange.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.myTsbChange.Click += new System.EventHandler(this.myTsbChange_Click);
            // 
            // myPnlCrKeyDRecord
            // 
            this.myPnlCrKeyDRecord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myPnlCrKeyDRecord.Location = new System.Drawing.Point(0, 54);
            this.myPnlCrKeyDRecord.Name = "myPnlCrKeyDRecord";
            this.myPnlCrKeyDRecord.Size = new System.Drawing.Size(581, 273);
            this.myPnlCrKeyDRecord.TabIndex = 9;
            // 
            // ucCRKeyHandling
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.myPnlCrKeyDRecord);
            this.Controls.Add(this.myTs);
            this.Name = "ucCRKeyHandling";
            this.Size = new System.Drawing.Size(581, 327);
            this.myTs.ResumeLayout(false);
            this.myTs.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

#endregion
    }
}
