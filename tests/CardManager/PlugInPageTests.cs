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

        private static DataGridView Grid(frmCardManager form, string opener)
        {
            Field<ToolStripItem>(form, opener).PerformClick();
            return Field<DataGridView>(Field<Panel>(form, "panelWindow").Controls.OfType<ucPlugIn>().Single(), "dgvPlugins");
        }

        /// <summary>
        /// The saved activation of a plug-in, read as plugInHandler's constructor reads the file.
        /// </summary>
        private static string Saved(string file, string name)
        {
            DataSet saved = new DataSet();
            saved.ReadXml(file);
            return (string)saved.Tables[StringTable.GetString478()].Rows.Cast<DataRow>().Single(r => (string)r[StringTable.GetString26()] == name)[StringTable.GetString479()];
        }

        [Fact]
        public void PageListsThePlugInsAndSwitchesOneOffAndOnInTreeAndSettingsFile()
        {
            ManagerHost.Run(form =>
            {
                ISmartPlugIn[] loaded = LoadedPlugIns.Load(form, "libPinHandling.dll", "libMaintenance.dll");
                ISmartPlugIn pin = loaded[0];
                string file = Field<string>(Field<plugInHandler>(form, "_plugInHandler"), "FileName");
                try
                {
                    DataGridView grid = Grid(form, "installerToolStripMenuItem");
                    Assert.Equal(loaded.Select(p => p.Name), grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[StringTable.GetString601()].Value));
                    ToolStripItem on = Field<ToolStripItem>(grid.Parent, "_ActivatePlugIn"), off = Field<ToolStripItem>(grid.Parent, "_DeactivatePlugIn");
                    grid.ClearSelection();
                    Assert.False(on.Enabled || off.Enabled);
                    // the maintenance plug-in declines to start under Mono, and is then listed as off
                    grid.CurrentCell = grid.Rows[1].Cells[StringTable.GetString601()];
                    Assert.True(on.Enabled && !off.Enabled);
                    grid.CurrentCell = grid.Rows[0].Cells[StringTable.GetString601()];
                    Assert.True(!on.Enabled && off.Enabled);

                    off.PerformClick();
                    Assert.Same(pin.DisabledNode, ManagerHost.Root(form).Nodes[0]);
                    Assert.Equal("False", Saved(file, pin.Name));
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
                string doc = Field<VersionInformation>(form, "_versionInformation").PathToDocumentation + pin.Documentation;
                Directory.CreateDirectory(Path.GetDirectoryName(doc));
                File.WriteAllText(doc, "how to use the PIN plug-in");
                try
                {
                    DataGridView grid = Grid(form, "toolStripButtonInstaller");
                    grid.CurrentCell = grid.Rows[0].Cells[StringTable.GetString601()];
                    Field<ToolStripItem>(grid.Parent, "_ShowDocumentation").PerformClick();
                    ucDocView view = Field<Panel>(form, "panelWindow").Controls.OfType<ucDocView>().Single();
                    Assert.Equal("how to use the PIN plug-in", view.Controls.OfType<RichTextBox>().Single().Text);
                }
                finally
                {
                    Directory.Delete(Path.GetDirectoryName(doc), true);
                }
            });
        }
    }
}
