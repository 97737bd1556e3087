namespace libMaintenance
{
    partial class frmReset
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReset));
            this.panel1 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.cbxCMAP = new System.Windows.Forms.CheckBox();
            this.cbxTSE = new System.Windows.Forms.CheckBox();
            this.cbxCache = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.clbCSP = new System.Windows.Forms.CheckedListBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chbxAppMap = new System.Windows.Forms.CheckBox();
            this.chbxRegistry = new System.Windows.Forms.CheckBox();
            this.shieldImage = new System.Windows.Forms.ImageList(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 301);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(574, 42);
            this.panel1.TabIndex = 0;
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(466, 11);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(100, 25);
            this.button2.TabIndex = 1;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(360, 11);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(100, 25);
            this.button1.TabIndex = 0;
            this.button1.Text = "Reset";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // cbxCMAP
            // 
            this.cbxCMAP.AutoSize = true;
            this.cbxCMAP.Checked = true;
            this.cbxCMAP.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxCMAP.Location = new System.Drawing.Point(39, 24);
            this.cbxCMAP.Name = "cbxCMAP";
            this.cbxCMAP.Size = new System.Drawing.Size(146, 17);
            this.cbxCMAP.TabIndex = 1;
            this.cbxCMAP.Text = "Reset card application config";
            this.cbxCMAP.UseVisualStyleBackColor = true;
            // 
            // cbxTSE
            // 
            this.cbxTSE.AutoSize = true;
            this.cbxTSE.Checked = true;
            this.cbxTSE.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxTSE.Location = new System.Drawing.Point(39, 47);
            this.cbxTSE.Name = "cbxTSE";
            this.cbxTSE.Size = new System.Drawing.Size(216, 17);
            this.cbxTSE.TabIndex = 2;
            this.cbxTSE.Text = "Reset card reader specific configuration";
            this.cbxTSE.UseVisualStyleBackColor = true;
            // 
            // cbxCache
            // 
            this.cbxCache.AutoSize = true;
            this.cbxCache.Checked = true;
            this.cbxCache.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxCache.Location = new System.Drawing.Point(39, 70);
            this.cbxCache.Name = "cbxCache";
            this.cbxCache.Size = new System.Drawing.Size(138, 17);
            this.cbxCache.TabIndex = 3;
            this.cbxCache.Text = "Flush keystore cache (*)";
            this.cbxCache.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(302, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(248, 260);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // clbCSP
            // 
            this.clbCSP.FormattingEnabled = true;
            this.clbCSP.Location = new System.Drawing.Point(39, 163);
            this.clbCSP.Name = "clbCSP";
            this.clbCSP.Size = new System.Drawing.Size(247, 109);
            this.clbCSP.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(36, 147);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Delete following files:";
            // 
            // chbxAppMap
            // 
            this.chbxAppMap.AutoSize = true;
            this.chbxAppMap.Checked = true;
            this.chbxAppMap.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxAppMap.Location = new System.Drawing.Point(39, 93);
            this.chbxAppMap.Name = "chbxAppMap";
            this.chbxAppMap.Size = new System.Drawing.Size(187, 17);
            this.chbxAppMap.TabIndex = 7;
            this.chbxAppMap.Text = "Restore application certificates list";
            this.chbxAppMap.UseVisualStyleBackColor = true;
            // 
            // chbxRegistry
            // 
            this.chbxRegistry.Checked = true;
            this.chbxRegistry.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbxRegistry.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chbxRegistry.ImageKey = "shield.bmp";
            this.chbxRegistry.ImageList = this.shieldImage;
            this.chbxRegistry.Location = new System.Drawing.Point(39, 116);
            this.chbxRegistry.Name = "chbxRegistry";
            this.chbxRegistry.Size = new System.Drawing.Size(247, 28);
            this.chbxRegistry.TabIndex = 8;
            this.chbxRegistry.Text = "Delete registry entries on per-machine and per-user basis";
            this.chbxRegistry.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.chbxRegistry.UseVisualStyleBackColor = true;
            // 
            // shieldImage
            // 
            this.shieldImage.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("shieldImage.ImageStream")));
            this.shieldImage.TransparentColor = System.Drawing.Color.Transparent;
            this.shieldImage.Images.SetKeyName(0, "shield.bmp");
            // 
            // frmReset
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(574, 343);
            this.Controls.Add(this.chbxRegistry);
            this.Controls.Add(this.chbxAppMap);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.clbCSP);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.cbxCache);
            this.Controls.Add(this.cbxTSE);
            this.Controls.Add(this.cbxCMAP);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmReset";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Reset storage";
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox cbxCMAP;
        private System.Windows.Forms.CheckBox cbxTSE;
        private System.Windows.Forms.CheckBox cbxCache;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.CheckedListBox clbCSP;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chbxAppMap;
        private System.Windows.Forms.CheckBox chbxRegistry;
        private System.Windows.Forms.ImageList shieldImage;
    }
}
