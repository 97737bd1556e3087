/*
 * Shows a title over a two-column name/value list, all translated through the given language
 * object. It keeps every pair it is given so that Fill can rebuild the title and all rows in the
 * new language.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace libSmartCard.UI
{
    /// <summary>
    /// A page that lists name/value rows under a title. Names and the title are text keys,
    /// translated through the text table.
    /// </summary>
    public class ucParamsView : ucLanguage
    {
        private readonly string titleKey;
        /// <summary>
        /// The pairs in the order added, with their original values, so Fill can translate them
        /// again.
        /// </summary>
        private readonly List<KeyValuePair<string, object>> rows = new List<KeyValuePair<string, object>>();
        private readonly Label title = new Label();
        private readonly ListView list = new ListView();

        public ucParamsView(string titleKey, mL language)
            : base(language)
        {
            this.titleKey = titleKey;
            title.Dock = DockStyle.Top;
            title.Height = 28;
            title.Font = new Font(Font.FontFamily, 11F, FontStyle.Bold);
            list.Dock = DockStyle.Fill;
            list.View = View.Details;
            list.FullRowSelect = true;
            list.HeaderStyle = ColumnHeaderStyle.None;
            list.Columns.Add("", 220);
            list.Columns.Add("", 400);
            // The list is added before the title. Docking runs in reverse order, so the title
            // takes the top strip and the list fills the rest.
            Controls.Add(list);
            Controls.Add(title);
            // No rows exist yet here, so this only sets the title.
            Fill();
        }

        public void addKey(string key, object value)
        {
            rows.Add(new KeyValuePair<string, object>(key, value));
            list.Items.Add(Row(key, value));
        }

        private ListViewItem Row(string key, object value)
        {
            // Booleans become the language's yes or no. Other values go through Convert.ToString,
            // which gives an empty string for null.
            string text = value is bool ? myLanguage.getYesOrNo((bool)value) : System.Convert.ToString(value);
            return new ListViewItem(new string[] { myLanguage.getOrNot(key), text });
        }

        private void Fill()
        {
            title.Text = myLanguage.getOrNot(titleKey);
            list.Items.Clear();
            foreach (KeyValuePair<string, object> row in rows) list.Items.Add(Row(row.Key, row.Value));
        }

        public override void updateLanguage(Languages l)
        {
            base.updateLanguage(l);
            Fill();
        }
    }
}
