/*
 * Checks the plug-in page (ucPlugIn) that the card manager opens from its installer menu item or
 * tool strip button. Each test first loads real plug-in assemblies with LoadedPlugIns.Load, then
 * reaches the page's grid and toolbar items through private fields by name. Pick selects rows, the
 * activate and deactivate buttons are checked against the selection, and Saved reads the handler's
 * settings file back as a DataSet to confirm what a switch wrote. Files the tests produce, the
 * settings file or the shipped documents, are deleted in finally blocks.
 */
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.Strings;
using libInterface;
using libSmartCard.UI;
using TCOS_CardManager;
using Xunit;

namespace Tests.CardManager
{
    public class PlugInPageTests
    {
        private static T Field<T>(object o, string name) { return ManagerHost.Field<T>(o, name); }

        /// <summary>
        /// Clicks the opener, then requires exactly one ucPlugIn in the page area and returns its
        /// grid; Single throws if the click showed no page.
        /// </summary>
        private static DataGridView Grid(frmCardManager form, string opener)
        {
            Field<ToolStripItem>(form, opener).PerformClick();
            return Field<DataGridView>(Field<Panel>(form, "panelWindow").Controls.OfType<ucPlugIn>().Single(), "dgvPlugins");
        }

        /// <summary>
        /// Picks a row as a click does (Mono's grid raises no SelectionChanged when the page
        /// selects its row again after a switch, so the user picks it again).
        /// </summary>
        private static void Pick(DataGridView grid, int row)
        {
            // Clearing the current cell first makes the next assignment a real change even when
            // row is already current, so the selection handlers run.
            grid.CurrentCell = null;
            grid.CurrentCell = grid.Rows[row].Cells[StringTable.GetString601()];
        }

        /// <summary>
        /// The saved activation of a plug-in, read as plugInHandler's constructor reads the file.
        /// </summary>
        private static string Saved(string file, string name)
        {
            DataSet saved = new DataSet();
            saved.ReadXml(file);
            // Finds the row whose name column equals name; Single throws if the plug-in is missing
            // or listed twice. The value is a string, such as "True" or "False".
            return (string)saved.Tables[StringTable.GetString478()].Rows.Cast<DataRow>().Single(r => (string)r[StringTable.GetString26()] == name)[StringTable.GetString479()];
        }

        [Fact]
        public void PageListsThePlugInsAndSwitchesOneOffAndOnInTreeAndSettingsFile()
        {
            ManagerHost.Run(form =>
            {
                // The returned array keeps the file order, so loaded[0] is the libPinHandling
                // plug-in, which the grid shows as row 0.
                ISmartPlugIn[] loaded = LoadedPlugIns.Load(form, "libPinHandling.dll", "libMaintenance.dll");
                ISmartPlugIn pin = loaded[0];
                // The handler's settings file; the switches below write to it and finally deletes
                // it.
                string file = Field<string>(Field<plugInHandler>(form, "_plugInHandler"), "FileName");
                try
                {
                    DataGridView grid = Grid(form, "installerToolStripMenuItem");
                    // The grid lists the plug-in names in load order.
                    Assert.Equal(loaded.Select(p => p.Name), grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[StringTable.GetString601()].Value));
                    ToolStripItem on = Field<ToolStripItem>(grid.Parent, "_ActivatePlugIn"), off = Field<ToolStripItem>(grid.Parent, "_DeactivatePlugIn");
                    grid.ClearSelection();
                    // With no row selected neither button may be enabled.
                    Assert.False(on.Enabled || off.Enabled);
                    // the maintenance plug-in declines to start under Mono, and is then listed as off
                    Pick(grid, 1);
                    // Row 1 is listed as off, so only the activate button is enabled.
                    Assert.True(on.Enabled && !off.Enabled);
                    Pick(grid, 0);
                    Assert.True(!on.Enabled && off.Enabled);

                    // Switching off puts the plug-in's DisabledNode first under the reader node
                    // and saves "False" for it.
                    off.PerformClick();
                    Assert.Same(pin.DisabledNode, ManagerHost.Root(form).Nodes[0]);
                    Assert.Equal("False", Saved(file, pin.Name));
                    // The page selects its row again after the switch without a SelectionChanged
                    // event, so the row is picked anew to refresh the buttons.
                    Pick(grid, 0);
                    Assert.True(on.Enabled && !off.Enabled);
                    // Switching on puts TopNode back first and saves "True".
                    on.PerformClick();
                    Assert.Same(pin.TopNode, ManagerHost.Root(form).Nodes[0]);
                    Assert.Equal("True", Saved(file, pin.Name));
                }
                finally
                {
                    File.Delete(file);
                }
            });
        }

        [Fact]
        public void DocumentationButtonShowsThePlugInsDocument()
        {
            ManagerHost.Run(form =>
            {
                ISmartPlugIn pin = LoadedPlugIns.Load(form, "libPinHandling.dll")[0];
                // Shipped before the page opens, so the documentation button finds the file.
                string doc = ManagerHost.ShipDocument(form, pin.Documentation);
                try
                {
                    // This test opens the page through the tool strip button, the other through
                    // the menu item, so both openers are covered.
                    DataGridView grid = Grid(form, "toolStripButtonInstaller");
                    Pick(grid, 0);
                    ToolStripItem show = Field<ToolStripItem>(grid.Parent, "_ShowDocumentation");
                    Assert.True(show.Enabled);
                    show.PerformClick();
                    ucDocView view = Field<Panel>(form, "panelWindow").Controls.OfType<ucDocView>().Single();
                    Assert.Equal(doc, view.Controls.OfType<RichTextBox>().Single().Text);
                    // its back button returns to the plug-in page
                    view.Controls.OfType<Label>().Single().Controls.OfType<Button>().Single().PerformClick();
                    // After the back button the page area must again hold the same ucPlugIn that
                    // owns the grid.
                    Assert.Same(grid.Parent, Field<Panel>(form, "panelWindow").Controls.OfType<ucPlugIn>().Single());
                }
                finally
                {
                    ManagerHost.DeleteDocuments(form);
                }
            });
        }
    }
}
