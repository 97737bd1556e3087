/*
 * Support dialog. The constructor replaces four label texts with strings from an mlPritazo, then
 * shows the web link and hides the mail links and some labels. Each link handler passes a
 * GlobalSuppress address to Process.Start, and OK closes the form.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace libCustomUI
{
	public partial class frmSupport : Form
	{
		private PictureBox pbPritazo;

		private Button btnClose;

		private Panel panel1;

		private Label lblAddThisMessageLangCH;

		private Label lblHandleWithCardLangDE;

		private Label lblSelfCheckLangEN;

		private Label lblMessageLangCH;

		private Label lblFirmwareNumberLangFR;

		private Label lblFirmware;

		private Label lblPurposeLangDE;

		private Label lblMailAddressLangFR;

		private LinkLabel lnkMail2;

		private Label lblMailAddressLangCH;

		private LinkLabel lnkMail;

		private Panel panel2;

		private Panel panel3;

		private LinkLabel lnkWeb;

		public frmSupport(mlPritazo l)
		{
			InitializeComponent();
			// Each text comes from the mlPritazo entry for the named Commons key, replacing the
			// designer text.
			lblAddThisMessageLangCH.Text = l.get(GlobalSuppress.Commons3);
			lblFirmwareNumberLangFR.Text = l.get(GlobalSuppress.Commons6);
			lblMessageLangCH.Text = l.get(GlobalSuppress.Commons4);
			lblMailAddressLangCH.Text = l.get(GlobalSuppress.Commons5);
			// Fixes visibility regardless of the designer settings: the web link shows, while both
			// mail links and the mail-address, purpose and firmware labels stay hidden.
			lnkWeb.Visible = true;
			lblFirmware.Visible = false;
			lblMailAddressLangFR.Visible = false;
			lblPurposeLangDE.Visible = false;
			lnkMail2.Visible = false;
			lnkMail.Visible = false;
			lblMailAddressLangCH.Visible = false;
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void lnkMail_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start(GlobalSuppress.SupportMailAddress);
		}

		private void lnkMail2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start(GlobalSuppress.SupportMailLink);
		}

		private void panel2_Paint(object sender, PaintEventArgs e)
		{
		}

		private void link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Process.Start(GlobalSuppress.SupportWebLink);
		}
	}
}
