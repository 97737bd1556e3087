using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace libInterface
{
    /// <summary>
    /// Platform facts for the host and its plug-ins.
    /// </summary>
    public static class Helper
    {
        public enum Platform
        {
            Windows,
            Mac,
            Posix
        }

        [DllImport("libc")]
        private static extern uint geteuid();

        public static Platform RunningPlatform()
        {
            switch (Environment.OSVersion.Platform)
            {
                case PlatformID.Unix:
                    // Mono reports macOS as Unix; its system folders tell them apart.
                    return Directory.Exists("/Applications") && Directory.Exists("/System") ? Platform.Mac : Platform.Posix;
                case PlatformID.MacOSX:
                    return Platform.Mac;
                default:
                    return Platform.Windows;
            }
        }

        public static bool IsRunningOnMono()
        {
            return Type.GetType("Mono.Runtime") != null;
        }

        public static bool Is64BitSystem()
        {
            return Environment.Is64BitOperatingSystem;
        }

        /// <summary>
        /// True when the process runs with administrator rights (root outside Windows).
        /// </summary>
        public static bool IsProcessElevated
        {
            get
            {
                if (RunningPlatform() != Platform.Windows) return geteuid() == 0;
                return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
    }
}
