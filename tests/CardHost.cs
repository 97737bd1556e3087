using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using libPCSC;

namespace Tests
{
    /// <summary>
    /// A fresh stand-in card in the second virtual reader, from a copy of the card image; the card
    /// is taken out again on Dispose.
    /// </summary>
    public sealed class CardHost : IDisposable
    {
        public const string MainReader = "Virtual PCD 00 00";
        public const string Reader = "Virtual PCD 00 01";
        public static readonly string BinDir = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
        private readonly Process card;

        public CardHost(string image = null)
        {
            string port = Environment.GetEnvironmentVariable("VPCD_PORT2") ?? "35964";
            card = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --port {1} --image \"{2}\"",
                Path.Combine(BinDir, "VirtualCard.exe"), port, image ?? Path.Combine(BinDir, "card.xml")))
            { UseShellExecute = false, RedirectStandardOutput = true });
            card.OutputDataReceived += delegate { };
            card.BeginOutputReadLine();
            WaitFor(true);
        }

        /// <summary>
        /// Waits until the second reader holds a card (or none).
        /// </summary>
        public static void WaitFor(bool present)
        {
            using (pcscWrapper pcsc = new pcscWrapper.pcscWrapperLocal())
            {
                for (int i = 0; i < 100; i++)
                {
                    if ((pcsc.GetReaderATR(Reader) != null) == present) return;
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("card " + (present ? "not inserted" : "not removed"));
        }

        public void Dispose()
        {
            if (!card.HasExited) card.Kill();
            card.WaitForExit();
            WaitFor(false);
        }
    }
}
