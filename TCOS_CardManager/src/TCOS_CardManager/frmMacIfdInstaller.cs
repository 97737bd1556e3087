using System.Windows.Forms;

namespace TCOS_CardManager
{
    /// <summary>
    /// The console window of the Tools menu (macOS); the card manager asks only that it opens as
    /// a dialog.
    /// </summary>
    public class frmMacIfdInstaller : Form
    {
        public frmMacIfdInstaller()
        {
            Text = "Console";
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
