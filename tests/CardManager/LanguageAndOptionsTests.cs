/*
 * Checks the language and options menus of frmCardManager across two starts of the window. The
 * first ManagerHost.Run clicks menu items and checks the window, the in-memory settings, AppParams
 * and the program's .config file; the second run checks what was read back. WithCustomUI loads the
 * custom UI, writes it into the window's private fields and runs setCorrectConfig again, as a
 * start with that UI would. The options helpers read the four menu checks, the VersionInformation
 * flags and the stored parameters in one fixed order, so the three arrays compare element by
 * element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using App.Strings;
using libInterface;
using libSmartCard;
using libSmartCard.UI;
using TCOS_CardManager;
using Xunit;

namespace Tests.CardManager
{
    /// <summary>
    /// The language menu and the options menu, from the program's start; their settings across a
    /// restart.
    /// </summary>
    public class LanguageAndOptionsTests
    {
        private static T Field<T>(object o, string name) { return ManagerHost.Field<T>(o, name); }
        private static ToolStripMenuItem Item(frmCardManager form, string name) { return Field<ToolStripMenuItem>(form, name); }
        private static string Param(string key) { return AppParams.getParam(StringTable.GetString69(), key); }

        /// <summary>
        /// Hands the running program the custom UI as plugInHandler.getUserInterface creates it
        /// (bin/libCustomUI.dll, first ICustomUI type) and runs its start configuration again with it.
        /// </summary>
        internal static ICustomUI WithCustomUI(frmCardManager form)
        {
            ICustomUI ui = CustomUITests.Load();
            // Fields and the method are looked up by name; if one is renamed, GetField or
            // GetMethod gives null and the call on it throws.
            typeof(frmCardManager).GetField("_userInterface", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, ui);
            // _versionInformation is nulled before setCorrectConfig runs, and the option test
            // reads it after this helper, so that test needs setCorrectConfig to fill it again.
            typeof(frmCardManager).GetField("_versionInformation", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, null);
            typeof(frmCardManager).GetMethod("setCorrectConfig", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
            return ui;
        }

        /// <summary>
        /// The language in the program's own .config (the running domain's configuration file).
        /// </summary>
        private static string ConfigLanguage()
        {
            // Reads the file from disk, so this sees what the program saved rather than the
            // in-memory AppParams; Single throws if the language key is missing or appears twice.
            XDocument config = XDocument.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            return config.Root.Element("appSettings").Elements().Single(e => (string)e.Attribute("key") == StringTable.GetString75()).Attribute("value").Value;
        }

        [Fact]
        public void LanguageMenuSwitchesEveryTextSourceAndHoldsAfterARestart()
        {
            // Created outside the window and added below to the handler's PlugIns list; its
            // Language is one of the five checked after the switch.
            ISmartPlugIn plugIn = new libPinHandling.PinHandling();
            ManagerHost.Run(form =>
            {
                ICustomUI ui = WithCustomUI(form);
                Field<List<ISmartPlugIn>>(Field<plugInHandler>(form, "_plugInHandler"), "PlugIns").Add(plugIn);
                Assert.True(Item(form, "languageToolStripMenuItem").Available);
                // twice: the title keeps one suffix
                Item(form, "germanMenuItem").PerformClick();
                Item(form, "germanMenuItem").PerformClick();
                mlCardManager german = new mlCardManager(Languages.german);
                Assert.Equal(german.get(StringTable.GetString125()), Item(form, "pinPadMenuItem").Text);
                // The title must be the custom UI's title plus one German suffix, even after the
                // second click.
                Assert.Equal(ui.Title + german.get(StringTable.GetString144()), form.Text);
                // Each place that keeps its own language: UI texts, message boxes, the added
                // plug-in, the reader menu and the custom UI's ml field.
                Assert.Equal(new[] { Languages.german, Languages.german, Languages.german, Languages.german, Languages.german },
                    new[] { UIlanguage.Language, MessageBoxes.Language, plugIn.Language, Field<ReaderSelectMenu>(form, "_selectMenu").Language, Field<mL>(ui, "ml").Language });
                // German is stored as GetString76 both in AppParams and in the .config file.
                Assert.Equal(StringTable.GetString76(), Param(StringTable.GetString75()));
                Assert.Equal(StringTable.GetString76(), ConfigLanguage());
            });
            // The second run stands for a restart and must start in German from the stored value.
            ManagerHost.Run(form =>
            {
                WithCustomUI(form);
                Assert.Equal(Languages.german, Field<mlCardManager>(form, "_lang").Language);
                Assert.True(Item(form, "germanMenuItem").Checked);
                // Switching back to English must store GetString77 in the same two places.
                Item(form, "englishMenuItem").PerformClick();
                Assert.Equal(new mlCardManager(Languages.english).get(StringTable.GetString125()), Item(form, "pinPadMenuItem").Text);
                Assert.Equal(StringTable.GetString77(), Param(StringTable.GetString75()));
                Assert.Equal(StringTable.GetString77(), ConfigLanguage());
            });
        }

        /// <summary>
        /// Order used by Checks, Settings and Stored alike.
        /// </summary>
        private static readonly string[] options = { "extendedLengthToolStripMenuItem", "showExtendedToolStripMenuItem", "pinPadMenuItem", "certCheckMenuItem" };

        private static bool[] Checks(frmCardManager form)
        {
            return options.Select(o => Item(form, o).Checked).ToArray();
        }

        private static bool[] Settings(frmCardManager form)
        {
            VersionInformation v = Field<VersionInformation>(form, "_versionInformation");
            return new[] { v.ExtendedLength, v.ExtendedView, v.UsePinPad, v.OnlineCertCheck };
        }

        /// <summary>
        /// Extended length, extended view, PIN pad (stored inverted) and certificate check.
        /// </summary>
        private static bool[] Stored()
        {
            // Keys in the order of options. Index 2, the PIN pad, is inverted by != (i == 2): a
            // stored true there gives false, while at every other index true stays true.
            return new[] { StringTable.GetString72(), StringTable.GetString71(), StringTable.GetString70(), StringTable.GetString73() }
                .Select((key, i) => AppParams.getParamAsBool(StringTable.GetString69(), key) != (i == 2)).ToArray();
        }

        [Fact]
        public void EachOptionTogglesIsStoredAndReadBackAtStart()
        {
            bool[] set = null;
            ManagerHost.Run(form =>
            {
                // The expected state is each check flipped, since one click toggles each option.
                set = Checks(form).Select(c => !c).ToArray();
                foreach (string option in options) Item(form, option).PerformClick();
                Assert.Equal(set, Checks(form));
                Assert.Equal(set, Settings(form));
                Assert.Equal(set, Stored());
                // The card page's own extendedView flag must follow the extended-view option as
                // well.
                Assert.Equal(set[1], Field<bool>(Field<Panel>(form, "panelWindow").Controls.OfType<ucParamsView>().Single(), "extendedView"));
                // the start configuration with the custom UI reads all four
                ICustomUI ui = WithCustomUI(form);
                Assert.Equal(set, Checks(form));
                Assert.Equal(set, Settings(form));
                // The custom UI's PIN-pad default must follow the PIN-pad option.
                Assert.Equal(set[2], ui.PinPadDefaultUse);
            });
            // After a restart; a start without the custom UI sets its extended view off (and
            // stores that), so that one is left out.
            int[] kept = { 0, 2, 3 };
            ManagerHost.Run(form =>
            {
                WithCustomUI(form);
                Assert.Equal(kept.Select(i => set[i]), kept.Select(i => Checks(form)[i]));
                Assert.Equal(kept.Select(i => set[i]), kept.Select(i => Settings(form)[i]));
            });
        }
    }
}
