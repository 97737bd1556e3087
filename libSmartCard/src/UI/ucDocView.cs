using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using libInterface;

namespace libSmartCard.UI
{
    /// <summary>
    /// A page that shows a document (RTF, else plain text) under a title, with a way back to the
    /// page it was opened from.
    /// </summary>
    public class ucDocView : ucLanguage
    {
        private readonly UserControl returnTo;
        private readonly RichTextBox text = new RichTextBox();
        private readonly Label title = new Label();

        public event EventHandler<UserControlChangedArgs> UserControlChanged;

        public ucDocView(string titleText, mL language)
            : this(titleText, null, null, language)
        {
        }

        /// <param name="titleText">the title shown above the document</param>
        /// <param name="returnTo">the page the back button returns to, or null for none</param>
        /// <param name="icon">an image shown beside the title, or null</param>
        /// <param name="language">the text table</param>
        public ucDocView(string titleText, UserControl returnTo, Image icon, mL language)
            : base(language)
        {
            this.returnTo = returnTo;
            title.Text = titleText;
            title.Dock = DockStyle.Top;
            title.Height = 28;
            title.Image = icon;
            title.ImageAlign = ContentAlignment.MiddleLeft;
            title.TextAlign = ContentAlignment.MiddleCenter;
            text.Dock = DockStyle.Fill;
            text.ReadOnly = true;
            Controls.Add(text);
            if (returnTo != null)
            {
                Button back = new Button { Text = "<", Dock = DockStyle.Left, Width = 32 };
                back.Click += delegate
                {
                    EventHandler<UserControlChangedArgs> handler = UserControlChanged;
                    if (handler != null) handler(this, new UserControlChangedArgs(this.returnTo));
                };
                title.Controls.Add(back);
            }
            Controls.Add(title);
        }

        /// <summary>
        /// Loads the document; false when the file can't be read.
        /// </summary>
        public bool LoadFile(string path)
        {
            try
            {
                string content = File.ReadAllText(path);
                if (content.StartsWith(@"{\rtf")) text.Rtf = content;
                else text.Text = content;
                return true;
            }
            catch (Exception)
            {
                text.Clear();
                return false;
            }
        }
    }
}
