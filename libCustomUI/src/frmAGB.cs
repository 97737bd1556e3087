/*
 * Dialog that shows a text file: the constructor sets a localized title and loads the file, and OK
 * closes it.
 */
using System;
using System.Windows.Forms;

namespace libCustomUI
{
	public partial class frmAGB : Form
	{
		private PictureBox pbPritazo;

		private Button btnClose;

		private Panel panel1;

		private RichTextBox rtbAGB;

		private Panel panel2;

		public frmAGB(mlPritazo l)
		{
			InitializeComponent();
			// Any exception is ignored, so the form keeps its designer title or an empty text box.
			try
			{
				Text = l.get(GlobalSuppress.Commons8);
				rtbAGB.LoadFile(GlobalSuppress.AGBPath + l.get(GlobalSuppress.AGB));
			}
			catch (Exception)
			{
			}
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
