using System;
using System.Windows.Forms;

namespace libSmartCard.UI
{
    /// <summary>
    /// A reader in the factory's list: its name and whether it holds a card.
    /// </summary>
    public class ReaderListItem
    {
        public ReaderListItem(string readerName, bool isEmpty)
        {
            ReaderName = readerName;
            IsEmpty = isEmpty;
        }

        public string ReaderName { get; private set; }
        public bool IsEmpty { get; private set; }
    }

    public class ReaderChangeArgs : EventArgs
    {
        public ReaderChangeArgs(string reader)
        {
            Reader = reader;
        }

        public string Reader { get; private set; }
    }

    /// <summary>
    /// The reader menu: one item per reader, the selected one checked. Picking a reader that
    /// holds a card raises the selected handler; when the selected reader loses its card or goes
    /// away, the removed handler is raised.
    /// </summary>
    public class ReaderSelectMenu : ToolStripMenuItem
    {
        private readonly CardFactory factory;
        private readonly EventHandler<ReaderChangeArgs> selected, removed;
        private string current;
        private Languages language;

        public ReaderSelectMenu(CardFactory factory)
            : this(factory, null, null, null, Languages.german)
        {
        }

        public ReaderSelectMenu(CardFactory factory, EventHandler<ReaderChangeArgs> selected, EventHandler<ReaderChangeArgs> removed, EventHandler<libPCSC.ReaderChangedArgs> listChanged, Languages language)
        {
            this.factory = factory;
            this.selected = selected;
            this.removed = removed;
            if (listChanged != null) factory.ReaderChanged += listChanged;
            Language = language;
            updateItems();
        }

        public Languages Language
        {
            get { return language; }
            set
            {
                language = value;
                Text = value == Languages.english ? "&Reader" : "&Lesegerät";
            }
        }

        /// <summary>
        /// Selects the first reader that holds a card without raising an event; its name, or null.
        /// </summary>
        public string SelectFirstNoEvent()
        {
            foreach (ReaderListItem r in factory.ListReaders())
            {
                if (r.IsEmpty) continue;
                current = r.ReaderName;
                updateItems();
                return current;
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the items from the readers present now.
        /// </summary>
        public void updateItems()
        {
            DropDownItems.Clear();
            bool currentHasCard = false;
            foreach (ReaderListItem r in factory.ListReaders())
            {
                ToolStripMenuItem item = new ToolStripMenuItem(r.ReaderName) { Name = r.ReaderName, Enabled = !r.IsEmpty, Checked = r.ReaderName == current };
                item.Click += Item_Click;
                DropDownItems.Add(item);
                if (r.ReaderName == current && !r.IsEmpty) currentHasCard = true;
            }
            if (current != null && !currentHasCard)
            {
                string gone = current;
                current = null;
                if (removed != null) removed(this, new ReaderChangeArgs(gone));
            }
        }

        private void Item_Click(object sender, EventArgs e)
        {
            string reader = ((ToolStripItem)sender).Name;
            current = reader;
            foreach (ToolStripItem i in DropDownItems)
            {
                ToolStripMenuItem m = i as ToolStripMenuItem;
                if (m != null) m.Checked = m.Name == reader;
            }
            if (selected != null) selected(this, new ReaderChangeArgs(reader));
        }
    }
}
