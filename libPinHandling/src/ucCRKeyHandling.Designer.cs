namespace libPinHandling {
    using System;
    using System.Windows.Forms;

    public partial class ucCRKeyHandling {
        /// <summary>
        /// Mit dem CR-Key authentifizieren
        /// </summary>
        private ToolStripButton myTsbWrite;

        private ToolStrip myTs;

        /// <summary>
        /// Den CR-Key ändern
        /// </summary>
        private ToolStripButton myTsbLoad;
        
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
            this.myTsbWrite = new System.Windows.Forms.ToolStripButton();
            this.myTs = new System.Windows.Forms.ToolStrip();
            this.myTsbLoad = new System.Windows.Forms.ToolStripButton();
            this.myPnlCrKeyDRecord = new System.Windows.Forms.Panel();
            this.myTs.SuspendLayout();
            this.SuspendLayout();
            // 
            // myTsbWrite
            // 
            this.myTsbWrite.Image = ((System.Drawing.Image)(resources.GetObject("myTsbWrite.Image")));
            this.myTsbWrite.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.myTsbWrite.Name = "myTsbWrite";
            this.myTsbWrite.Size = new System.Drawing.Size(82, 51);
            this.myTsbWrite.Text = "Authenticate";
            this.myTsbWrite.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.myTsbWrite.Click += new System.EventHandler(this.myTsbWrite_Click);
            // 
            // myTs
            // 
            this.myTs.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.myTs.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.myTs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.myTsbWrite,
            this.myTsbLoad});
            this.myTs.Location = new System.Drawing.Point(0, 0);
            this.myTs.Name = "myTs";
            this.myTs.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.myTs.Size = new System.Drawing.Size(581, 54);
            this.myTs.TabIndex = 8;
            this.myTs.Text = "myTs";
            // 
            // myTsbLoad
            // 
            this.myTsbLoad.Image = ((System.Drawing.Image)(resources.GetObject("myTsbLoad.Image")));
            this.myTsbLoad.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.myTsbLoad.Name = "myTsbLoad";
            this.myTsbLoad.Size = new System.Drawing.Size(70, 51);
            this.myTsbLoad.Text = "Change";
            this.myTsbLoad.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.myTsbLoad.Click += new System.EventHandler(this.myTsbLoad_Click);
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
