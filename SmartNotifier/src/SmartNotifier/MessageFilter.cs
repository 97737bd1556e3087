/*
 * Forwards every message that the application's message loop takes from the queue to
 * frmMain.showNotify, and always returns false so each message still goes on to normal dispatch.
 */
using System.Windows.Forms;

namespace SmartNotifier
{
    public class MessageFilter : IMessageFilter
    {
        private frmMain mainForm;

        public MessageFilter(frmMain form)
        {
            mainForm = form;
        }
        #region IMessageFilter Members

        public bool PreFilterMessage(ref Message m)
        {
            if (mainForm != null)
            {
                mainForm.showNotify(m);
            }
            return false;
        }
        #endregion
    }
}
