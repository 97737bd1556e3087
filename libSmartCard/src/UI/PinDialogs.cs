using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace libSmartCard.UI
{
    /// <summary>
    /// A modal dialog with one masked field per prompt. With confirm, the last two fields (new
    /// value and its repetition) must match; with hex, every field must hold hex digits (spaces
    /// allowed, an even count). OK does nothing until the entries pass.
    /// </summary>
    public class PinEntryForm : Form
    {
        private readonly TextBox[] boxes;
        private readonly bool hex, confirm;

        public PinEntryForm(string title, bool hex, bool confirm, params string[] prompts)
        {
            this.hex = hex;
            this.confirm = confirm;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(320, 40 + 48 * prompts.Length);
            boxes = new TextBox[prompts.Length];
            for (int i = 0; i < prompts.Length; i++)
            {
                Controls.Add(new Label { Text = prompts[i], Location = new Point(10, 8 + 48 * i), AutoSize = true });
                boxes[i] = new TextBox { UseSystemPasswordChar = true, Location = new Point(10, 26 + 48 * i), Width = 300, Name = "pin" + i };
                Controls.Add(boxes[i]);
            }
            Button ok = new Button { Text = "OK", Location = new Point(150, 10 + 48 * prompts.Length) };
            Button cancel = new Button { Text = UIFunctions.T("Abbrechen", "Cancel"), DialogResult = DialogResult.Cancel, Location = new Point(235, 10 + 48 * prompts.Length) };
            ok.Click += delegate { if (Valid()) DialogResult = DialogResult.OK; };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string[] Values { get { return Array.ConvertAll(boxes, b => b.Text); } }

        private bool Valid()
        {
            foreach (TextBox b in boxes)
            {
                string digits = b.Text.Replace(" ", "");
                if (hex && (digits.Length == 0 || digits.Length % 2 != 0 || !digits.All(Uri.IsHexDigit))) return Refuse(b);
            }
            int n = boxes.Length;
            return !confirm || boxes[n - 1].Text == boxes[n - 2].Text || Refuse(boxes[n - 1]);
        }

        private static bool Refuse(TextBox b)
        {
            b.Clear();
            b.Focus();
            return false;
        }

        /// <summary>
        /// Shows the dialog; the entries, or null when cancelled.
        /// </summary>
        internal static string[] Ask(string title, bool hex, bool confirm, params string[] prompts)
        {
            using (PinEntryForm f = new PinEntryForm(title, hex, confirm, prompts))
            {
                return f.ShowDialog() == DialogResult.OK ? f.Values : null;
            }
        }

        internal static string Repeat { get { return UIFunctions.T("Wiederholen", "Repeat"); } }
    }

    /// <summary>
    /// Asks for a challenge-response key (hex).
    /// </summary>
    public class CRKeyEnter : PinEntryForm
    {
        public CRKeyEnter(string prompt)
            : base(prompt, true, false, prompt)
        {
        }

        public string MyKey { get { return Values[0]; } }
    }

    /// <summary>
    /// Asks for a new challenge-response key (hex), twice.
    /// </summary>
    public class CRKeyChange : PinEntryForm
    {
        public CRKeyChange(string prompt)
            : base(prompt, true, true, prompt, Repeat)
        {
        }

        public string MyKey { get { return Values[0]; } }
    }

    /// <summary>
    /// Asks for a new PIN, twice.
    /// </summary>
    public class PinChange : PinEntryForm
    {
        public PinChange(string prompt)
            : base(prompt, false, true, prompt, Repeat)
        {
        }

        public string MyNewPin { get { return Values[0]; } }
    }

    /// <summary>
    /// Shown while the PIN is entered on the reader's pad: the prompt, no buttons; the caller
    /// closes it when the reader is done.
    /// </summary>
    public class PinEnterPinPad : Form
    {
        public PinEnterPinPad(string prompt)
        {
            Text = "PIN";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ClientSize = new Size(360, 100);
            Controls.Add(new Label { Text = prompt, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }
    }
}
