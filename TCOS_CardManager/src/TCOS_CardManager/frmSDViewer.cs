using System.Windows.Forms;

namespace TCOS_CardManager
{
    /// <summary>
    /// The multiple-card operation window of the Tools menu; the card manager asks only that it
    /// opens as a dialog.
    /// </summary>
    public class frmSDViewer : Form
    {
        public frmSDViewer()
        {
            Text = "Multiple card operation";
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
