using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using libInterface;
using libPinHandling;
using libSmartCard;
using libSmartCard.UI;

namespace Tests.PinHandling
{
    /// <summary>
    /// The PIN plug-in, initialised for a fresh stand-in card in the second reader, as the card
    /// manager runs it: the page a node opens, its buttons, and the notifications it raises.
    /// </summary>
    sealed class PinPlugIn : IDisposable
    {
        private readonly CardHost host = new CardHost();
        private readonly CardFactory factory = new CardFactory(false);
        public readonly SmartCard Card;
        public readonly libPinHandling.PinHandling PlugIn = new libPinHandling.PinHandling();
        public readonly List<string> Notes = new List<string>();
        public UserControl Page;

        public PinPlugIn()
        {
            Card = factory.Connect(CardHost.Reader);
            VersionInformation v = new VersionInformation("test", 1, 0)
            {
                PathToConfig = Path.Combine(CardHost.BinDir, "GetString79") + Path.DirectorySeparatorChar,
                Applications = Card.ListApplications().ToList(),
                TcosMajorVersion = Card.getMajorVersion(),
                TcosMinorVersion = Card.getMinorVersion()
            };
            PlugIn.UserControlChanged += (s, e) => Page = e.NewControl;
            PlugIn.ShowNotify += (s, e) => Notes.AddRange(e.Message);
            PlugIn.Initialize(Card, v);
        }

        public TreeNode Node(string text)
        {
            return PlugIn.TopNode.Nodes.Find(text, true).Single();
        }

        /// <summary>
        /// Selects the node, as the host does, and keeps the page it opens.
        /// </summary>
        public UserControl Open(string text)
        {
            PlugIn.NodeSelected(Node(text));
            return Page;
        }

        public ToolStripItem Item(string name)
        {
            return Find<ToolStrip>(Page).First().Items[name];
        }

        /// <summary>
        /// Clicks a toolbar button (or an unblock menu entry, by its tag) while the dialogs get
        /// the answers; the message boxes shown.
        /// </summary>
        public List<string> Click(string item, params string[][] answers)
        {
            using (Dialogs d = new Dialogs(answers))
            {
                ToolStripItem i = Item(item) ?? ((ToolStripDropDownButton)Item("mnuUnblock")).DropDownItems.Cast<ToolStripItem>().First(m => (string)m.Tag == item);
                i.PerformClick();
                return d.Messages;
            }
        }

        /// <summary>
        /// The rows of the page's parameter view.
        /// </summary>
        public Dictionary<string, string> Rows()
        {
            return Find<ListView>(Page).Single().Items.Cast<ListViewItem>().ToDictionary(i => i.SubItems[0].Text, i => i.SubItems[1].Text);
        }

        public PinStatus Status(string aid, byte pin)
        {
            if (aid != null) Card.SelectApplicationbyAppID(aid);
            return Card.getPinStatus(pin);
        }

        public static IEnumerable<T> Find<T>(Control c) where T : Control
        {
            return c.Controls.OfType<T>().Concat(c.Controls.Cast<Control>().SelectMany(Find<T>));
        }

        public void Dispose()
        {
            factory.CleanUp();
            host.Dispose();
        }
    }

    /// <summary>
    /// Answers the dialogs in order while it lives: a PIN or key dialog gets the next entries
    /// (null or none left: cancelled), a message box is noted and confirmed.
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        private static readonly FieldInfo MessageText = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic).GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        private readonly Queue<string[]> answers;
        private readonly Timer timer = new Timer { Interval = 100 };
        public readonly List<string> Messages = new List<string>();

        public Dialogs(params string[][] answers)
        {
            this.answers = new Queue<string[]>(answers);
            timer.Tick += Answer;
            timer.Start();
        }

        private void Answer(object sender, EventArgs e)
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray())
            {
                if (f is PinEntryForm)
                {
                    string[] entries = answers.Count > 0 ? answers.Dequeue() : null;
                    if (entries == null)
                    {
                        f.DialogResult = DialogResult.Cancel;
                        continue;
                    }
                    TextBox[] boxes = f.Controls.OfType<TextBox>().ToArray();
                    for (int i = 0; i < entries.Length; i++) boxes[i].Text = entries[i];
                    ((Button)f.AcceptButton).PerformClick();
                }
                else if (MessageText.DeclaringType.IsInstanceOfType(f))
                {
                    Messages.Add((string)MessageText.GetValue(f));
                    f.DialogResult = DialogResult.OK;
                }
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
