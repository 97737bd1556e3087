using System;
using System.ComponentModel;
using System.Windows.Forms;
using libPCSC;
using libInterface;
using libSmartCard;


namespace libCustomUI
{
    public partial class frmInfo
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components=null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInfo));
            this.btnOK = new System.Windows.Forms.Button();
            this.pbPritazo = new System.Windows.Forms.PictureBox();
            this.rtbVersion = new System.Windows.Forms.RichTextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pbPritazo)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOK.Location = new System.Drawing.Point(357, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(102, 27);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // pbPritazo
            // 
            this.pbPritazo.BackColor = System.Drawing.Color.White;
            this.pbPritazo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pbPritazo.Image = ((System.Drawing.Image)(resources.GetObject("pbPritazo.Image")));
            this.pbPritazo.Location = new System.Drawing.Point(0, 0);
            this.pbPritazo.Name = "pbPritazo";
            this.pbPritazo.Size = new System.Drawing.Size(471, 61);
            this.pbPritazo.TabIndex = 2;
            this.pbPritazo.TabStop = false;
            // 
            // rtbVersion
            // 
            this.rtbVersion.BackColor = System.Drawing.Color.White;
            this.rtbVersion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbVersion.Location = new System.Drawing.Point(106, 66);
            this.rtbVersion.Name = "rtbVersion";
            this.rtbVersion.ReadOnly = true;
            this.rtbVersion.Size = new System.Drawing.Size(245, 117);
            this.rtbVersion.TabIndex = 6;
            this.rtbVersion.Text = "";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 189);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(471, 47);
            this.panel1.TabIndex = 7;
            // 
            // frmInfo
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(471, 236);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.rtbVersion);
            this.Controls.Add(this.pbPritazo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInfo";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Info";
            ((System.ComponentModel.ISupportInitialize)(this.pbPritazo)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
