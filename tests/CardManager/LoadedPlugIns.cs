using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using libInterface;
using libSmartCard.UI;
using TCOS_CardManager;

namespace Tests.CardManager
{
    /// <summary>
    /// The program's plug-in handler finds no plug-in files (its search pattern is the hidden
    /// name GetString483), so a test that needs plug-ins loads them as its loader does: the built
    /// file by Assembly.LoadFrom, its first ISmartPlugIn type by CreateInstance, the events relayed
    /// through the handler, a state with the defaults of a plug-in not yet saved; then the reader
    /// is selected again, so that the card tree takes them in.
    /// </summary>
    internal static class LoadedPlugIns
    {
        public static ISmartPlugIn[] Load(frmCardManager form, params string[] files)
        {
            plugInHandler handler = ManagerHost.Field<plugInHandler>(form, "_plugInHandler");
            List<ISmartPlugIn> loaded = new List<ISmartPlugIn>();
            foreach (string file in files)
            {
                Assembly assembly = Assembly.LoadFrom(Path.Combine(CardHost.BinDir, file));
                Type type = assembly.GetTypes().First(t => t.GetInterface(typeof(ISmartPlugIn).FullName) != null);
                ISmartPlugIn p = (ISmartPlugIn)assembly.CreateInstance(type.FullName);
                p.UserControlChanged += (s, e) => Relay(handler, "plugInHandler_UserControlChanged", s, e);
                p.GlobalCardControl += (s, e) => Relay(handler, "plugInHandler_GlobalCardControl", s, e);
                ManagerHost.Field<List<ISmartPlugIn>>(handler, "PlugIns").Add(p);
                ManagerHost.Field<List<plugInState>>(handler, "PlugInState").Add(new plugInState
                {
                    Name = p.Name, Activated = true, ProfessionalMode = true, Ranking = p.Ranking,
                    Description = p.Description, Documentation = p.Documentation, Version = p.VersionString
                });
                loaded.Add(p);
            }
            typeof(frmCardManager).GetMethod("_selectMenu_ReaderSelected", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { form, new ReaderChangeArgs(CardHost.MainReader) });
            return loaded.ToArray();
        }

        private static void Relay(plugInHandler handler, string method, object sender, EventArgs e)
        {
            typeof(plugInHandler).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(handler, new[] { sender, e });
        }
    }
}
