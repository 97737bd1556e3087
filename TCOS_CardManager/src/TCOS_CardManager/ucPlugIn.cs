using App.Strings;
using libInterface;
using libPCSC;
using libSmartCard;
using libSmartCard.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TCOS_CardManager
{
    public partial class ucPlugIn : ucLanguage
    {
        /// <summary>
        /// Verarbeitung der innern Logik.
        /// </summary>
        plugInHandler _myPluginHandler;

        /// <summary>
        /// Infomrationen über die Programm, Plugins und die Benutzung.
        /// </summary>
        VersionInformation _myVersionInformation;

        /// <summary>
        /// Eventdelegat für das Laden von User-Controls.
        /// </summary>
        public event EventHandler<UserControlChangedArgs> UserControlChanged;

        /// <summary>
        /// Alle PlugInStates dieses Plugins.
        /// </summary>
        public plugInState[] myStates
        {
            get
            {
                // Returns a copy, so callers cannot change the list held here.
                return _myStates.ToArray();
            }
        }
        /// <summary>
        /// Alle PlugInStates dieses Plugins.
        /// </summary>
        List<plugInState> _myStates = new List<plugInState>();

        /// <summary>
        /// User-Control für das Styring der Plugins.
        /// </summary>
        /// <param name="pHandler">Verarbeitung der innern Logik.</param>
        /// <param name="vInfo">Informationen über die Programm, Plugins und die Benutzung.</param>
        /// <param name="Language">Hauptsprache im Programm.</param>
        public ucPlugIn(plugInHandler pHandler, VersionInformation vInfo, mL Language)
            : base(Language, vInfo.ExtendedView)
        {
            // Sets up the plug-in page, fills the grid from the handler and hides the rank,
            // professional and documentation columns.
            InitializeComponent();

            _myVersionInformation = vInfo;
            // The language from the VersionInformation replaces the language passed to the base
            // constructor.
            myLanguage.Language = _myVersionInformation.Language;
            _myPluginHandler = pHandler;

            // The rank column is still filled even though it is hidden, because rows are sorted by
            // it.
            rowsPaint();
            dgvPlugins.Columns[columnKeyRanking].Visible = false;
            dgvPlugins.Columns[columnKeyProfessional].Visible = false;
            dgvPlugins.Columns[columnKeyDocumentation].Visible = false;

            updateLanguage(myLanguage.Language);
        }

        /// <summary>
        /// Liste der PlugIns neu zeigen.
        /// </summary>
        public void rowsPaint()
        {
            // Rebuilds the grid and _myStates from the handler on every call, so local edits are
            // dropped unless they were saved with setPlugInStates first.
            dgvPlugins.Rows.Clear();

            _myStates.Clear();
            _myStates.AddRange(_myPluginHandler.getPlugInStates());

            // After Clear and AddRange the list is never null here. A null array from
            // getPlugInStates would already have thrown in AddRange.
            if (_myStates != null)
            {
                foreach (plugInState state in _myStates)
                {
                    Image img = null;
                    if (state.Activated)
                    {
                        img = ilPluginState.Images[StringTable.GetString594()];
                    }
                    else
                    {
                        img = ilPluginState.Images[StringTable.GetString595()];
                    }

                    // The order of the values must match the column order set in the designer:
                    // Ranking, Picture, Professional, Name, Version, Description, Documentation.
                    dgvPlugins.Rows.Add(new object[] { 
                        state.Ranking, img, state.ProfessionalMode, state.Name, state.Version, state.Description, state.Documentation });
                }

                // Nach Rangfolge sortieren.
                dgvPlugins.Sort(columnRanking, ListSortDirection.Ascending);
            }
        }
        #region Methoden fuer Mehrsprachenfaehigkeit
        /// <summary>
        /// Wechsel der Sprache während der Ausführung des Programms.
        /// </summary>
        /// <param name="l">Neue Sprache.</param>
        public override void updateLanguage(Languages l)
        {
            myLanguage.Language = l;

            _DescriptionLabel.Text = myLanguage.get(StringTable.GetString537());
            columnRanking.HeaderText = myLanguage.get(StringTable.GetString540());
            columnPicture.HeaderText = myLanguage.get(StringTable.GetString542());
            columnProfessional.HeaderText = myLanguage.get(StringTable.GetString545());
            columnName.HeaderText = myLanguage.get(StringTable.GetString547());
            columnVersion.HeaderText = myLanguage.get(StringTable.GetString549());
            columnDescription.HeaderText = myLanguage.get(StringTable.GetString550());
            columnDocumentation.HeaderText = myLanguage.get(StringTable.GetString553());
            _ActivatePlugIn.Text = myLanguage.get(StringTable.GetString596());
            _DeactivatePlugIn.Text = myLanguage.get(StringTable.GetString597());
            _ShowDocumentation.Text = myLanguage.get(StringTable.GetString553());

            // Redraws the rows so the grid shows data in the new language.
            rowsPaint();
        }
        #endregion

        #region Methoden fuer SplitButtonMenu
        /// <summary>
        /// PlugIn aktivieren.
        /// </summary>
        /// <param name="sender">Informationen zum Absender des Events.</param>
        /// <param name="e">Argumente des Events</param>
        private void ActivatePlugIn_Click(object sender, EventArgs e)
        {
            // Remembers the index of the selected row, because rowsPaint clears the grid and loses
            // the selection. If nothing is selected, the first row is selected afterwards.
            int move = 0;
            if (dgvPlugins.SelectedRows.Count == 1)
            {
                move = dgvPlugins.SelectedRows[0].Index;
            }
            SwitchPlugInActivation(true);
            // The index is taken after re-sorting, so it points to the same position, which is not
            // always the same plug-in.
            if (move < dgvPlugins.Rows.Count)
                dgvPlugins.Rows[move].Selected = true;
        }

        /// <summary>
        /// PlugIn deaktivieren.
        /// </summary>
        /// <param name="sender">Informationen zum Absender des Events.</param>
        /// <param name="e">Argumente des Events</param>
        private void DeactivatePlugIn_Click(object sender, EventArgs e)
        {
            int move = 0;
            if (dgvPlugins.SelectedRows.Count == 1)
            {
                move = dgvPlugins.SelectedRows[0].Index;
            }
            SwitchPlugInActivation(false);
            if (move < dgvPlugins.Rows.Count)
                dgvPlugins.Rows[move].Selected = true;
        }

        /// <summary>
        /// Methodik zum Aktiviren bzw. Deaktivieren eines Plugins.
        /// </summary>
        /// <param name="Activate">True bedeutet aktivieren, false deaktivieren.</param>
        private void SwitchPlugInActivation(bool Activate)
        {
            // getSelectedPlugIn returns a new plugInState when nothing matches. Its Name is
            // compared with a sentinel string to detect "no selection".
            plugInState myPI = this.getSelectedPlugIn();

            if (myPI.Name == StringTable.GetString29())
                return;

            plugInState[] allPI = _myStates.ToArray();
            _myStates.Clear();
            for (int i = 0; i < allPI.Length; i++)
            {
                // Only the first plug-in with a matching name is switched. Names are treated as
                // unique keys.
                if (myPI.Name == allPI[i].Name)
                {
                    allPI[i].Activated = Activate;
                    break;
                }
            }
            _myStates.AddRange(allPI);
            // The handler gets the whole array, not just the changed entry. The grid is then
            // rebuilt from what the handler returns.
            _myPluginHandler.setPlugInStates(allPI);
            rowsPaint();
        }

        /// <summary>
        /// Liefert das selektierte PlugIn zurück.
        /// </summary>
        /// <returns>plugInState.</returns>
        private plugInState getSelectedPlugIn()
        {
            // With MultiSelect off, one selected row is the only case that gives a plug-in.
            if (dgvPlugins.SelectedRows.Count != 1)
                return new plugInState();

            // The cell is looked up by column name, not by index, so the lookup does not depend on
            // column order or visibility.
            string name = (string)dgvPlugins.SelectedRows[0].Cells[columnKeyName].Value;

            foreach (plugInState state in _myStates)
            {
                if (state.Name == name)
                {
                    return state;
                }
            }
            return new plugInState();
        }

        /// <summary>
        /// Zeigt die Benutzerdokumentation eines Plugins im integrierten Dokumentenbetrachter an.
        /// </summary>
        /// <param name="sender">Informationen zum Absender des Events.</param>
        /// <param name="e">Argumente des Events</param>
        private void ShowDocumentation_Click(object sender, EventArgs e)
        {
            plugInState myPI = this.getSelectedPlugIn();

            if (myPI.Name == StringTable.GetString29())
                return;
                
            // The document viewer is only created when someone is subscribed, because the host
            // shows it through this event.
            if (UserControlChanged != null)
            {
                ucDocView ucDV = new ucDocView(myPI.Name + StringTable.GetString598(),
                    this, null, myLanguage);

                // The viewer raises the same event to the host, for example to switch back to this
                // page.
                ucDV.UserControlChanged += UserControlChanged ;

                //docview Dokument laden
                ucDV.LoadFile(_myVersionInformation.PathToDocumentation + myPI.Documentation );

                // Dokumentenbetrachter anzeigen
                UserControlChanged(this, new UserControlChangedArgs(ucDV));
            }
        }
        #endregion

        #region Kontext-Menu liste angleichen
        /// <summary>
        /// Passt die Schaltflächen an das ausgewählte Plug-In an.
        /// </summary>
        /// <param name="sender">Aufrufer der Methode, wird unabhängig vom Typ akzeptiert.</param>
        /// <param name="e">Informationen über das Ereignis SelectionChanged.</param>
        void dgvPlugins_SelectionChanged(object sender, System.EventArgs e)
        {
            // All three buttons start disabled, so with no valid selection they stay off.
            _ActivatePlugIn.Enabled = false;
            _DeactivatePlugIn.Enabled = false;
            _ShowDocumentation.Enabled = false;

            plugInState myPI = this.getSelectedPlugIn();
            if (myPI.Name == StringTable.GetString29())
                return;

            // Schaltflächen an den Zustand des Plug-Ins anpassen
            _ActivatePlugIn.Enabled = !myPI.Activated;
            _DeactivatePlugIn.Enabled = myPI.Activated;

            // Dokumentation des Plug-Ins?
            string file = _myVersionInformation.PathToDocumentation + myPI.Documentation;
            // The documentation button depends on the file existing on disk now. If the file is
            // removed later, loading it can still fail.
            _ShowDocumentation.Enabled = File.Exists(file);
        }
        #endregion
    }
}
