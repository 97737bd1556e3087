/*
 * Info dialog listing version details. The constructor appends lines built from a
 * VersionInformation and from labels looked up in an mlPritazo. It then appends the versions of
 * the assemblies that define three library types. OK closes the form.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using libInterface;
using libPCSC;
using libSmartCard;

namespace libCustomUI
{
	public partial class frmInfo : Form
	{
		private Button btnOK;

		private PictureBox pbPritazo;

		private RichTextBox rtbVersion;

		private Panel panel1;

		public frmInfo(VersionInformation v, mlPritazo l)
		{
			InitializeComponent();
			// With a null v the text box stays empty, and l is read only inside this block.
			if (v != null)
			{
				rtbVersion.Text += v.VersionName + GlobalSuppress.InfoLanguageSensitive;
				rtbVersion.Text += l.get(GlobalSuppress.Commons1) + GlobalSuppress.Colon + v.Versiontype + GlobalSuppress.InfoLanguageSensitive;
				// Each entry is appended, so order here is the display order.
				rtbVersion.Text += l.get(GlobalSuppress.Commons2) + GlobalSuppress.Colon + v.VersionString + GlobalSuppress.InfoLineEnd;
				rtbVersion.Text += GlobalSuppress.InfoInterfaceVersion + VersionString(typeof(ISmartPlugIn)) + GlobalSuppress.InfoLanguageFree;
				rtbVersion.Text += GlobalSuppress.InfoDriverVersion + VersionString(typeof(pcscWrapper.pcscWrapperLocal)) + GlobalSuppress.InfoLanguageFree;
				rtbVersion.Text += GlobalSuppress.InfoLibraryVersion + VersionString(typeof(CardFactory)) + GlobalSuppress.CloseInfoLang;
			}
		}

		/// <summary>
		/// Builds Major, Minor, Build and Revision from the assembly that defines t, with
		/// GlobalSuppress.Point between each part; parts 2, 1, 0, 5 give 2, Point, 1, Point, 0,
		/// Point, 5.
		/// </summary>
		public string VersionString(Type t)
		{
			Assembly assembly = Assembly.GetAssembly(t);
			return assembly.GetName().Version.Major + GlobalSuppress.Point + assembly.GetName().Version.Minor + GlobalSuppress.Point + assembly.GetName().Version.Build + GlobalSuppress.Point + assembly.GetName().Version.Revision;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
