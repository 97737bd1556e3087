using System;
using System.IO;
using System.Xml;

namespace libSmartCard
{
    /// <summary>
    /// The program's settings by section and key, kept in an XML file in the user's
    /// application-data folder between runs.
    /// </summary>
    public static class AppParams
    {
        private static readonly object sync = new object();

        /// <summary>
        /// Per user: the file sits under the roaming application-data folder.
        /// </summary>
        private static string FileName
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "libSmartCard", "AppParams.xml"); }
        }

        /// <summary>
        /// Read fresh on every call, so values written by another process show up. A missing or
        /// unreadable file gives an empty &lt;AppParams/&gt; root, and the next write then replaces
        /// the file with only the new value.
        /// </summary>
        private static XmlDocument Load()
        {
            XmlDocument doc = new XmlDocument();
            try
            {
                doc.Load(FileName);
            }
            catch (Exception)
            {
                doc.LoadXml("<AppParams/>");
            }
            return doc;
        }

        /// <summary>
        /// With duplicate names the last match wins. When create is false, a missing section or key
        /// returns null and the document is left unchanged.
        /// </summary>
        private static XmlElement Find(XmlDocument doc, string section, string key, bool create)
        {
            XmlElement s = null, k = null;
            foreach (XmlElement e in doc.DocumentElement.ChildNodes) if (e.GetAttribute("name") == section) s = e;
            if (s == null)
            {
                if (!create) return null;
                s = (XmlElement)doc.DocumentElement.AppendChild(doc.CreateElement("Section"));
                s.SetAttribute("name", section);
            }
            foreach (XmlElement e in s.ChildNodes) if (e.GetAttribute("name") == key) k = e;
            if (k == null && create)
            {
                k = (XmlElement)s.AppendChild(doc.CreateElement("Param"));
                k.SetAttribute("name", key);
            }
            return k;
        }

        public static bool hasParam(string section, string key)
        {
            lock (sync) return Find(Load(), section, key, false) != null;
        }

        /// <summary>
        /// The stored value, or "" when there is none.
        /// </summary>
        public static string getParam(string section, string key)
        {
            lock (sync)
            {
                XmlElement k = Find(Load(), section, key, false);
                return k == null ? "" : k.GetAttribute("value");
            }
        }

        /// <summary>
        /// The stored value as a bool; false when there is none.
        /// </summary>
        public static bool getParamAsBool(string section, string key)
        {
            bool value;
            // bool.TryParse accepts "True" or "true", which setBool writes; anything else, ""
            // included, gives false.
            return bool.TryParse(getParam(section, key), out value) && value;
        }

        public static void setString(string section, string key, string value)
        {
            // The lock covers this process only; two processes writing at once can each overwrite
            // the other's change.
            lock (sync)
            {
                XmlDocument doc = Load();
                Find(doc, section, key, true).SetAttribute("value", value);
                // The folder may not exist before the first write.
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                doc.Save(FileName);
            }
        }

        public static void setBool(string section, string key, bool value)
        {
            setString(section, key, value.ToString());
        }
    }
}
