using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace libCustomUI
{
    public partial class frmSupport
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSupport));
			pbPritazo = new System.Windows.Forms.PictureBox();
			btnClose = new System.Windows.Forms.Button();
			panel1 = new System.Windows.Forms.Panel();
			lblAddThisMessageLangCH = new System.Windows.Forms.Label();
			lblHandleWithCardLangDE = new System.Windows.Forms.Label();
			lblSelfCheckLangEN = new System.Windows.Forms.Label();
			lblMessageLangCH = new System.Windows.Forms.Label();
			lblFirmwareNumberLangFR = new System.Windows.Forms.Label();
			lblFirmware = new System.Windows.Forms.Label();
			lblPurposeLangDE = new System.Windows.Forms.Label();
			lblMailAddressLangFR = new System.Windows.Forms.Label();
			lnkMail2 = new System.Windows.Forms.LinkLabel();
			lblMailAddressLangCH = new System.Windows.Forms.Label();
			lnkMail = new System.Windows.Forms.LinkLabel();
			panel2 = new System.Windows.Forms.Panel();
			lnkWeb = new System.Windows.Forms.LinkLabel();
			panel3 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(pbPritazo)).BeginInit();
			panel1.SuspendLayout();
			panel2.SuspendLayout();
			SuspendLayout();
			pbPritazo.BackColor = System.Drawing.Color.White;
			pbPritazo.Dock = System.Windows.Forms.DockStyle.Top;
			pbPritazo.Image = (System.Drawing.Image)resources.GetObject("pbPritazo.Image");
			pbPritazo.Location = new System.Drawing.Point(0, 0);
			pbPritazo.Name = "pbPritazo";
			pbPritazo.Size = new System.Drawing.Size(600, 71);
			pbPritazo.TabIndex = 0;
			pbPritazo.TabStop = false;
			btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			btnClose.Location = new System.Drawing.Point(513, 12);
			btnClose.Name = "btnClose";
			btnClose.Size = new System.Drawing.Size(75, 23);
			btnClose.TabIndex = 2;
			btnClose.Text = "OK";
			btnClose.UseVisualStyleBackColor = true;
			btnClose.Click += new System.EventHandler(btnClose_Click);
			panel1.BackColor = System.Drawing.Color.LightGray;
			panel1.Controls.Add(btnClose);
			panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			panel1.Location = new System.Drawing.Point(0, 375);
			panel1.Name = "panel1";
			panel1.Size = new System.Drawing.Size(600, 47);
			panel1.TabIndex = 4;
			lblAddThisMessageLangCH.AutoSize = true;
			lblAddThisMessageLangCH.Location = new System.Drawing.Point(17, 32);
			lblAddThisMessageLangCH.Name = "lblAddThisMessageLangCH";
			lblAddThisMessageLangCH.Size = new System.Drawing.Size(395, 13);
			lblAddThisMessageLangCH.TabIndex = 5;
			lblAddThisMessageLangCH.Text = "Die Chiffrierkarte hatte nach unserer Seite einen schwerwiegenden Fehler mitzuteilen.";
			lblHandleWithCardLangDE.AutoSize = true;
			lblHandleWithCardLangDE.Location = new System.Drawing.Point(17, 139);
			lblHandleWithCardLangDE.Name = "lblHandleWithCardLangDE";
			lblHandleWithCardLangDE.Size = new System.Drawing.Size(56, 13);
			lblHandleWithCardLangDE.TabIndex = 6;
			lblHandleWithCardLangDE.Text = "Bemerkung";
			lblHandleWithCardLangDE.Visible = false;
			lblSelfCheckLangEN.AutoSize = true;
			lblSelfCheckLangEN.Location = new System.Drawing.Point(17, 121);
			lblSelfCheckLangEN.Name = "lblSelfCheckLangEN";
			lblSelfCheckLangEN.Size = new System.Drawing.Size(150, 13);
			lblSelfCheckLangEN.TabIndex = 7;
			lblSelfCheckLangEN.Text = "Check please, if it’s the case.";
			lblMessageLangCH.AutoSize = true;
			lblMessageLangCH.Font = new System.Drawing.Font("Verdana", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			lblMessageLangCH.Location = new System.Drawing.Point(17, 92);
			lblMessageLangCH.Name = "lblMessageLangCH";
			lblMessageLangCH.Size = new System.Drawing.Size(103, 13);
			lblMessageLangCH.TabIndex = 8;
			lblMessageLangCH.Text = "Meldungstext der KT";
			lblFirmwareNumberLangFR.AutoSize = true;
			lblFirmwareNumberLangFR.Location = new System.Drawing.Point(17, 54);
			lblFirmwareNumberLangFR.Name = "lblFirmwareNumberLangFR";
			lblFirmwareNumberLangFR.Size = new System.Drawing.Size(543, 13);
			lblFirmwareNumberLangFR.TabIndex = 9;
			lblFirmwareNumberLangFR.Text = "Firmware Version der KT, falls ersichtlich oder der Firmenaufkleber absendseitig in die Mail üb" +
    "ertragen oder Scann des Chip Cards";
			lblPurposeLangDE.AutoSize = true;
			lblPurposeLangDE.Location = new System.Drawing.Point(17, 195);
			lblPurposeLangDE.Name = "lblPurposeLangDE";
			lblPurposeLangDE.Size = new System.Drawing.Size(38, 13);
			lblPurposeLangDE.TabIndex = 10;
			lblPurposeLangDE.Text = "Zweck";
			lblPurposeLangDE.Visible = false;
			lblMailAddressLangFR.AutoSize = true;
			lblMailAddressLangFR.Location = new System.Drawing.Point(17, 177);
			lblMailAddressLangFR.Name = "lblMailAddressLangFR";
			lblMailAddressLangFR.Size = new System.Drawing.Size(81, 13);
			lblMailAddressLangFR.TabIndex = 11;
			lblMailAddressLangFR.Text = "Absendenadresse";
			lblMailAddressLangFR.Visible = false;
			lblFirmware.AutoSize = true;
			lblFirmware.Location = new System.Drawing.Point(17, 159);
			lblFirmware.Name = "lblFirmware";
			lblFirmware.Size = new System.Drawing.Size(111, 13);
			lblFirmware.TabIndex = 12;
			lblFirmware.Text = "Chip Deckel Aufschrift";
			lblFirmware.Visible = false;
			lnkMail2.AutoSize = true;
			lnkMail2.Location = new System.Drawing.Point(58, 195);
			lnkMail2.Name = "lnkMail2";
			lnkMail2.Size = new System.Drawing.Size(182, 13);
			lnkMail2.TabIndex = 13;
			lnkMail2.TabStop = true;
			lnkMail2.Text = "support@vendor.example";
			lnkMail2.Visible = false;
			lnkMail2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lnkMail2_LinkClicked);
			lblMailAddressLangCH.AutoSize = true;
			lblMailAddressLangCH.Location = new System.Drawing.Point(17, 250);
			lblMailAddressLangCH.Name = "lblMailAddressLangCH";
			lblMailAddressLangCH.Size = new System.Drawing.Size(313, 13);
			lblMailAddressLangCH.TabIndex = 14;
			lblMailAddressLangCH.Text = "Über diese Adresse können Sie den Vorfall gleich absenden für die weitere Verfolgung";
			lblMailAddressLangCH.Visible = false;
			lnkMail.AutoSize = true;
			lnkMail.Location = new System.Drawing.Point(17, 266);
			lnkMail.Name = "lnkMail";
			lnkMail.Size = new System.Drawing.Size(191, 13);
			lnkMail.TabIndex = 15;
			lnkMail.TabStop = true;
			lnkMail.Text = "support+kt@vendor.example";
			lnkMail.Visible = false;
			lnkMail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lnkMail_LinkClicked);
			panel2.Controls.Add(lnkWeb);
			panel2.Controls.Add(lblAddThisMessageLangCH);
			panel2.Controls.Add(lnkMail);
			panel2.Controls.Add(lblHandleWithCardLangDE);
			panel2.Controls.Add(lblMailAddressLangCH);
			panel2.Controls.Add(lblSelfCheckLangEN);
			panel2.Controls.Add(lnkMail2);
			panel2.Controls.Add(lblMessageLangCH);
			panel2.Controls.Add(lblFirmware);
			panel2.Controls.Add(lblFirmwareNumberLangFR);
			panel2.Controls.Add(lblMailAddressLangFR);
			panel2.Controls.Add(lblPurposeLangDE);
			panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			panel2.Location = new System.Drawing.Point(0, 75);
			panel2.Name = "panel2";
			panel2.Size = new System.Drawing.Size(600, 300);
			panel2.TabIndex = 16;
			panel2.Paint += new System.Windows.Forms.PaintEventHandler(panel2_Paint);
			lnkWeb.AutoSize = true;
			lnkWeb.Location = new System.Drawing.Point(17, 139);
			lnkWeb.Name = "lnkWeb";
			lnkWeb.Size = new System.Drawing.Size(71, 13);
			lnkWeb.TabIndex = 17;
			lnkWeb.TabStop = true;
			lnkWeb.Text = "www.vendor.example";
			lnkWeb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(link_LinkClicked);
			panel3.BackColor = System.Drawing.Color.LightGray;
			panel3.Dock = System.Windows.Forms.DockStyle.Top;
			panel3.Location = new System.Drawing.Point(0, 71);
			panel3.Name = "panel3";
			panel3.Size = new System.Drawing.Size(600, 4);
			panel3.TabIndex = 17;
			AcceptButton = btnClose;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.Color.White;
			base.ClientSize = new System.Drawing.Size(600, 422);
			base.Controls.Add(panel2);
			base.Controls.Add(panel3);
			base.Controls.Add(panel1);
			base.Controls.Add(pbPritazo);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			base.Name = "frmSupport";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Support";
			((System.ComponentModel.ISupportInitialize)(pbPritazo)).EndInit();
			panel1.ResumeLayout(false);
			panel2.ResumeLayout(false);
			panel2.PerformLayout();
			ResumeLayout(false);

        }

        #endregion

    }
}
