using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace libCustomUI
{
    public partial class frmAGB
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAGB));
			pbPritazo = new System.Windows.Forms.PictureBox();
			btnClose = new System.Windows.Forms.Button();
			panel1 = new System.Windows.Forms.Panel();
			rtbAGB = new System.Windows.Forms.RichTextBox();
			panel2 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(pbPritazo)).BeginInit();
			panel1.SuspendLayout();
			SuspendLayout();
			pbPritazo.BackColor = System.Drawing.Color.White;
			pbPritazo.Dock = System.Windows.Forms.DockStyle.Top;
			pbPritazo.Image = (System.Drawing.Image)resources.GetObject("pbPritazo.Image");
			pbPritazo.Location = new System.Drawing.Point(0, 0);
			pbPritazo.Name = "pbPritazo";
			pbPritazo.Size = new System.Drawing.Size(818, 71);
			pbPritazo.TabIndex = 0;
			pbPritazo.TabStop = false;
			btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			btnClose.Location = new System.Drawing.Point(731, 12);
			btnClose.Name = "btnClose";
			btnClose.Size = new System.Drawing.Size(75, 23);
			btnClose.TabIndex = 2;
			btnClose.Text = "OK";
			btnClose.UseVisualStyleBackColor = true;
			btnClose.Click += new System.EventHandler(btnClose_Click);
			panel1.BackColor = System.Drawing.Color.LightGray;
			panel1.Controls.Add(btnClose);
			panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			panel1.Location = new System.Drawing.Point(0, 427);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(818, 47);
			panel1.TabIndex = 4;
			rtbAGB.BorderStyle = System.Windows.Forms.BorderStyle.None;
			rtbAGB.Dock = System.Windows.Forms.DockStyle.Fill;
			rtbAGB.Location = new System.Drawing.Point(0, 75);
			rtbAGB.Name = "rtbAGB";
			rtbAGB.Size = new System.Drawing.Size(818, 352);
			rtbAGB.TabIndex = 5;
			rtbAGB.Text = "";
			panel2.BackColor = System.Drawing.Color.LightGray;
			panel2.Dock = System.Windows.Forms.DockStyle.Top;
			panel2.Location = new System.Drawing.Point(0, 71);
			panel2.Name = "panel2";
			panel2.Size = new System.Drawing.Size(818, 4);
			panel2.TabIndex = 6;
			AcceptButton = btnClose;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.Color.White;
			base.ClientSize = new System.Drawing.Size(818, 474);
			base.Controls.Add(rtbAGB);
			base.Controls.Add(panel2);
			base.Controls.Add(panel1);
			base.Controls.Add(pbPritazo);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			base.Name = "frmAGB";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "ALGEMENE VOORWAARDEN";
			((System.ComponentModel.ISupportInitialize)(pbPritazo)).EndInit();
			panel1.ResumeLayout(false);
			ResumeLayout(false);

        }

        #endregion

    }
}
