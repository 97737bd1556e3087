/*
 * Starts the Windows Forms application: enables visual styles, makes controls draw text with GDI
 * rather than GDI+ by default, then runs frmCardManager until that form closes.
 */
using System;
using System.Windows.Forms;

namespace Startup
{
    static class AppLauncher
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new TCOS_CardManager.frmCardManager());
        }
    }
}
