/*
 * Loads the custom user interface assembly from the folder above the test binaries and checks its
 * forms: the start form's progress, the info text with assembly versions, the support labels, the
 * terms form and the language switch. Each test takes a fresh instance from Load, and Find looks
 * controls up by name anywhere in a form, requiring exactly one. Expected texts are compared
 * literally as this build returns them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using libInterface;
using libPCSC;
using libSmartCard;
using libSmartCard.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The custom user interface as the card manager and the notifier reach it: bin/libCustomUI.dll
    /// by Assembly.LoadFrom, its first type implementing ICustomUI, CreateInstance.
    /// </summary>
    public class CustomUITests
    {
        internal static ICustomUI Load()
        {
            // Resolves ".." against the runner's base directory, so the assembly is taken from the
            // parent folder; GetFullPath turns the path into an absolute one for LoadFrom.
            Assembly assembly = Assembly.LoadFrom(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "libCustomUI.dll")));
            // The first type in GetTypes order whose interfaces include ICustomUI, matched by full
            // name; First throws if there is none.
            Type type = assembly.GetTypes().First(t => t.GetInterface(typeof(ICustomUI).FullName) != null);
            return (ICustomUI)assembly.CreateInstance(type.FullName);
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Controls.Find with true searches all nested controls; Single throws on zero or
            // several matches.
            return (T)form.Controls.Find(name, true).Single();
        }

        private static string Versions(Type type)
        {
            Version v = type.Assembly.GetName().Version;
            return v.Major + "Point" + v.Minor + "Point" + v.Build + "Point" + v.Revision;
        }

        [Fact]
        public void StartFormMovesItsProgressEveryTimeTheHostShowsIt()
        {
            ICustomUI ui = Load();
            Form start = ui.getStartForm();
            // getStartForm gives the same form each time, so the loop below shows one instance
            // twice.
            Assert.Same(start, ui.getStartForm());
            ProgressBar bar = Find<ProgressBar>(start, "pbTPoint");
            for (int showing = 0; showing < 2; showing++)
            {
                HashSet<int> seen = new HashSet<int>();
                int ticks = 0;
                // A Windows Forms timer ticks on the thread that runs the dialog's message loop;
                // every 40 ms it samples the bar, and after 15 ticks, about 600 ms, it closes the
                // form so ShowDialog returns.
                Timer watch = new Timer { Interval = 40 };
                watch.Tick += (s, e) =>
                {
                    seen.Add(bar.Value);
                    // The card manager closes the start form by its name.
                    if (++ticks == 15) Application.OpenForms.Cast<Form>().Single(f => f.Name == start.Name).Close();
                };
                watch.Start();
                ui.getStartForm().ShowDialog();
                watch.Dispose();
                // At least three distinct values are needed on each showing, so the bar must move
                // again when the same form is shown the second time.
                Assert.True(seen.Count > 2, "the bar stood still on showing " + showing);
            }
            start.Dispose();
        }

        [Fact]
        public void InfoFormListsTheHostsVersionAndTheThreeAssemblyVersions()
        {
            ICustomUI ui = Load();
            VersionInformation version = new VersionInformation(ui.Title, ui.MajorVersion, ui.MinorVersion);
            version.Versiontype = ui.Versiontype;
            ui.setVersionInformation(version);
            // The notifier fills in the version text after handing the information over.
            version.VersionString = "2.7.1.0";
            string expected = ui.Title + "InfoLanguageSensitive" + "Commons1ColonPublicInfoLanguageSensitive" + "Commons2Colon2.7.1.0InfoLineEnd"
                + "InfoInterfaceVersion" + Versions(typeof(ISmartPlugIn)) + "InfoLanguageFree"
                + "InfoDriverVersion" + Versions(typeof(pcscWrapper)) + "InfoLanguageFree"
                + "InfoLibraryVersion" + Versions(typeof(CardFactory)) + "CloseInfoLang";
            // The info form and the notifier's info form must show the same text.
            foreach (Form info in new[] { ui.getInfoForm(), ui.getNotifierInfoForm() })
            {
                Assert.Equal(expected, Find<RichTextBox>(info, "rtbVersion").Text);
                info.Dispose();
            }
        }

        [Fact]
        public void SupportFormShowsTheTableTextsAndOnlyTheWebLink()
        {
            using (Form support = Load().getSupportInfoForm())
            {
                // The form is shown first, because Visible reads true only for a control on a
                // shown form; hidden links still read false.
                support.Show();
                Assert.Equal("ResourceInfoLangDE", Find<Label>(support, "lblAddThisMessageLangCH").Text);
                Assert.Equal("ApplicationLangCH", Find<Label>(support, "lblFirmwareNumberLangFR").Text);
                Assert.Equal("MsgLangCH", Find<Label>(support, "lblMessageLangCH").Text);
                Assert.True(Find<LinkLabel>(support, "lnkWeb").Visible);
                Assert.False(Find<LinkLabel>(support, "lnkMail").Visible);
                Assert.False(Find<LinkLabel>(support, "lnkMail2").Visible);
                Assert.False(Find<Label>(support, "lblMailAddressLangCH").Visible);
                support.Close();
            }
        }

        [Fact]
        public void TermsFormLoadsTheFileItsLanguageNamesAndStaysEmptyWithoutOne()
        {
            string before = Environment.CurrentDirectory;
            string folder = Path.Combine(Path.GetTempPath(), "customui-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // The form opens AGBPath + the language's file name from the working folder.
                Environment.CurrentDirectory = folder;
                // The file name the terms form opens in its starting language; after the switch to
                // English it looks for another name, which does not exist, and its box stays
                // empty.
                File.WriteAllText("AGBPathlanguage", @"{\rtf1\ansi Terms of use.\par}");
                ICustomUI ui = Load();
                using (Form terms = ui.getAGBForm())
                {
                    // Trim drops the line ending the RTF paragraph leaves in the text.
                    Assert.Equal("Terms of use.", Find<RichTextBox>(terms, "rtbAGB").Text.Trim());
                }
                ui.updateLanguage(Languages.English);
                using (Form terms = ui.getAGBForm())
                {
                    Assert.Equal("", Find<RichTextBox>(terms, "rtbAGB").Text);
                }
            }
            finally
            {
                Environment.CurrentDirectory = before;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void LanguageSwitchChangesTheFormsTexts()
        {
            ICustomUI ui = Load();
            // The info form needs version information before it can build its text.
            ui.setVersionInformation(new VersionInformation(ui.Title, 1, 0));
            ui.updateLanguage(Languages.English);
            using (Form support = ui.getSupportInfoForm())
            using (Form terms = ui.getAGBForm())
            using (Form info = ui.getInfoForm())
            {
                Assert.Equal("ResourceInfoFr", Find<Label>(support, "lblAddThisMessageLangCH").Text);
                Assert.Equal("TransmitAddress", Find<Label>(support, "lblMailAddressLangCH").Text);
                Assert.Equal("TermsCes", terms.Text);
                // Only the English marker is checked; the rest of the info text is covered by the
                // version test.
                Assert.Contains("Commons1FRColon", Find<RichTextBox>(info, "rtbVersion").Text);
            }
            // After switching back to German, a newly created terms form carries the German title.
            ui.updateLanguage(Languages.German);
            using (Form terms = ui.getAGBForm())
            {
                Assert.Equal("frmAGBAGB", terms.Text);
            }
        }
    }
}
