/*
 * Drives the main window's handling of card-control codes. Each test starts the window with
 * ManagerHost.Run, loads a plug-in from its library through LoadedPlugIns.Load and has that
 * plug-in raise a code through throwGlobalCardControl. It then checks what the window did to its
 * cursor, controls, tree nodes or open forms. Raise covers codes that take no arguments; the
 * wait-cursor test uses the GlobalCardControlArgs factories, and the elevated-rights test builds
 * its own name-value arguments. Private parts of the window are looked up by field name through
 * ManagerHost.Field.
 */
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using App.Strings;
using libInterface;
using TCOS_CardManager;
using Xunit;

namespace Tests.CardManager
{
    /// <summary>
    /// The main window's card-control bus (OnGlobalCardControl), each code raised as the plug-ins
    /// raise them: through a plug-in's GlobalCardControl event and the plug-in handler.
    /// </summary>
    public class CardControlTests
    {
        private static void Raise(PlugInBase plugIn, ControlCode code)
        {
            // The handler gets the plug-in as both the raiser and the sender, and a null argument
            // collection.
            plugIn.throwGlobalCardControl(plugIn, new GlobalCardControlArgs(code, null));
        }

        [Fact]
        public void WaitCursorStartLocksTheWindowAndStopFreesIt()
        {
            ManagerHost.Run(form =>
            {
                PlugInBase pin = (PlugInBase)LoadedPlugIns.Load(form, "libPinHandling.dll")[0];
                // The tool strip, tree and content panel, looked up by field name; a wait cursor
                // must disable all three, and its stop must enable all three again.
                Control[] parts = { ManagerHost.Field<ToolStrip>(form, "toolStrip1"), ManagerHost.Field<TreeView>(form, "treeView1"), ManagerHost.Field<Panel>(form, "panelWindow") };
                // Start and stop pass the same plug-in name, and the cursor and controls are
                // checked after each call.
                pin.throwGlobalCardControl(pin, GlobalCardControlArgs.WaitCursorStart(pin.Name));
                Assert.Equal(Cursors.WaitCursor, form.Cursor);
                Assert.DoesNotContain(parts, c => c.Enabled);
                pin.throwGlobalCardControl(pin, GlobalCardControlArgs.WaitCursorStop(pin.Name));
                Assert.Equal(Cursors.Default, form.Cursor);
                Assert.All(parts, c => Assert.True(c.Enabled));
            });
        }

        [Fact]
        public void ResetToInitialStateShowsTheWaitFormAndResetAllClosesIt()
        {
            ManagerHost.Run(form =>
            {
                PlugInBase pin = (PlugInBase)LoadedPlugIns.Load(form, "libPinHandling.dll")[0];
                Form shown = null;
                // The second action is handed a form, which is kept and answered by raising
                // ResetAll while the reset code is still being handled; the assertions then need
                // that form to be a progressForm and no progressForm to be left visible.
                MaintenanceHost.Answering(() => Raise(pin, ControlCode.ResetAllToIntialStateControlCode), f =>
                {
                    shown = f;
                    Raise(pin, ControlCode.ResetAllControlCode);
                });
                Assert.IsType<progressForm>(shown);
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is progressForm && f.Visible);
            });
        }

        [Fact]
        public void ElevatedRightsForAPlugInThatDoesNotInitializeTakeItsNodeOut()
        {
            ManagerHost.Run(form =>
            {
                // the maintenance plug-in declines to initialize under Mono
                PlugInBase maintenance = (PlugInBase)LoadedPlugIns.Load(form, "libMaintenance.dll")[0];
                TreeNode reader = ManagerHost.Field<TreeNode>(form, "_readerTreeNode");
                // Checked first, so the removal below is shown to come from the elevated-rights
                // code and not from a node that was never added.
                Assert.NotNull(reader.Nodes[maintenance.Name]);
                // The arguments name the plug-in under the key GetString86 and give a value under
                // GetString87; the window must then drop the node with that plug-in's name from
                // the reader node.
                maintenance.throwGlobalCardControl(maintenance, new GlobalCardControlArgs(ControlCode.ElevatedRightsAvailableControlCode,
                    new NameValueCollection { { StringTable.GetString86(), maintenance.Name }, { StringTable.GetString87(), "key" } }));
                Assert.Null(reader.Nodes[maintenance.Name]);
            });
        }

        [Fact]
        public void SelectNodeClosesTheOpenForms()
        {
            ManagerHost.Run(form =>
            {
                PlugInBase pin = (PlugInBase)LoadedPlugIns.Load(form, "libPinHandling.dll")[0];
                // An extra visible form that must be disposed once the select-node code is raised.
                Form other = new Form();
                other.Show();
                Raise(pin, ControlCode.SelectNodeControlCode);
                // (the main window is spared only if its name, lower-cased, is the hidden
                // GetString88; its name is GetString467, so it closes too)
                Assert.True(other.IsDisposed);
            });
        }
    }
}
