using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using libInterface;
using libMaintenance;
using libSmartCard;
using libSmartCard.UI;
using libSmartCard.Utility;

namespace Tests
{
    /// <summary>
    /// The maintenance plug-in as the card manager sets it up, and the user's part in its dialogs.
    /// </summary>
    internal static class MaintenanceHost
    {
        public static SmartCard Connect(string reader)
        {
            return new CardFactory(false).Connect(reader);
        }

        /// <summary>
        /// The version information the card manager hands over without a custom UI (a test version):
        /// its configuration folder (GetString79 beside it) and the applications it found on the card.
        /// </summary>
        public static VersionInformation Version(SmartCard card)
        {
            VersionInformation v = new VersionInformation("test", 1, 0) { Language = Languages.german, ExtendedView = true, Versiontype = VersionType.Test };
            v.PathToConfig = Path.Combine(CardHost.BinDir, "GetString79") + VersionInformation.Separator;
            v.Applications.AddRange(card.ListApplications());
            v.Applications.AddRange(card.getAdditionalApplications());
            return v;
        }

        /// <summary>
        /// The plug-in as Initialize leaves it past its Mono check: base.Initialize, top node,
        /// certificate manager, RefreshData.
        /// </summary>
        public static Maintenance Plugin(SmartCard card, VersionInformation v)
        {
            Maintenance m = new Maintenance();
            m.v = v;
            m.Language = v.Language;
            Set(m, "myCard", card);
            typeof(PlugInBase).GetMethod("createStandardTopNode", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m, null);
            Set(m, "cm", new CertificateManager(card, v.Language, null));
            m.RefreshData();
            return m;
        }

        private static FieldInfo FieldOf(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                FieldInfo f = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                if (f != null) return f;
            }
            throw new MissingFieldException(name);
        }

        public static T Get<T>(object o, string field)
        {
            return (T)FieldOf(o.GetType(), field).GetValue(o);
        }

        public static void Set(object o, string field, object value)
        {
            FieldOf(o.GetType(), field).SetValue(o, value);
        }

        public static void Click(object page, string item)
        {
            Get<ToolStripItem>(page, item).PerformClick();
        }

        /// <summary>
        /// Runs a job and hands each modal dialog it opens to answer, once (PIN dialogs and
        /// messages are answered by Dialogs); gives their titles.
        /// </summary>
        public static List<string> Answering(Action job, Action<Form> answer)
        {
            List<Form> seen = new List<Form>();
            List<string> titles = new List<string>();
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !seen.Contains(f)).ToList())
                    {
                        seen.Add(f);
                        titles.Add(f.Text);
                        answer(f);
                    }
                };
                timer.Start();
                job();
            }
            return titles;
        }
    }
}
