using System.Collections.Generic;
using System.IO;
using libSmartCard;
using libSmartCard.UI;

namespace libInterface
{
    public enum VersionType
    {
        Public,
        Freeware,
        Test
    }

    /// <summary>
    /// What the host program hands to its plug-ins and its custom user interface: the program's
    /// name and version, its settings, its folders and what it found on the card.
    /// </summary>
    public class VersionInformation
    {
        /// <summary>
        /// The directory separator of this platform.
        /// </summary>
        public static string Separator = Path.DirectorySeparatorChar.ToString();

        /// <summary>
        /// True when running on Windows.
        /// </summary>
        public static bool Win32 = Helper.RunningPlatform() == Helper.Platform.Windows;

        public VersionInformation(string name, int major, int minor)
        {
            VersionName = name;
            MajorVersion = major;
            MinorVersion = minor;
            VersionString = major + "." + minor;
            Applications = new List<Applications>();
        }

        public string VersionName { get; set; }
        public int MajorVersion { get; set; }
        public int MinorVersion { get; set; }
        public string VersionString { get; set; }
        public VersionType Versiontype { get; set; }
        public Languages Language { get; set; }
        public bool UsePinPad { get; set; }
        public bool ExtendedView { get; set; }
        public bool ExtendedLength { get; set; }
        public bool UseAccessControl { get; set; }
        public bool OnlineCertCheck { get; set; }
        public bool IsElevated { get; set; }
        public bool UseElevated { get; set; }
        /// <summary>
        /// Folder of the configuration files, ending with a separator.
        /// </summary>
        public string PathToConfig { get; set; }
        /// <summary>
        /// Folder of the documentation files, ending with a separator.
        /// </summary>
        public string PathToDocumentation { get; set; }
        public int LibMajorVersion { get; set; }
        public int LibMinorVersion { get; set; }
        public int TcosMajorVersion { get; set; }
        public int TcosMinorVersion { get; set; }
        /// <summary>
        /// The applications found on the connected card.
        /// </summary>
        public List<Applications> Applications { get; set; }
    }
}
