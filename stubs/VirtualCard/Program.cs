// VirtualCard: a stand-in for the smart card, a device that can't be had here.
//
// It connects as a TCP client to the vsmartcard vpcd driver inside pcscd and answers the APDUs that
// libSmartCard sends, as the card would: an ISO 7816-4 file system with PINs, loaded at start from a
// card image (card.xml beside the exe). Every answer is worked out on that state; files, PIN values
// and retry counters change as commands change them and last as long as the process. Power off and
// reset clear only the session (verified PINs, last challenge, current DF = MF).
//
//   mono VirtualCard.exe [--host H] [--port P] [--image FILE]
//   (defaults: 127.0.0.1, $VPCD_PORT or 35963, card.xml beside the exe)
//
// Command set (Commands.cs holds one case per command):
//   00 A4 SELECT          P1 00 MF/FID, 01 DF, 02 EF, 04 AID, 08 path; P2 00 FCI, 04 FCP, 08 FMD, 0C none;
//                         a file with state="deactivated" answers 62 83 (selected file deactivated)
//   00 B0 READ BINARY     00 D6 UPDATE BINARY     (transparent EF, offset P1P2)
//   00 B2 READ RECORD     00 DC UPDATE RECORD     (linear fixed / cyclic EF, record P1, P2 04)
//   00 20 VERIFY          P2 = PIN reference (80 bit: local, searched up from the current DF);
//                         no data = status only
//   00 84 GET CHALLENGE   00 E4 DELETE FILE (EF in the current DF)
//   00 E0 CREATE FILE     (transparent EF in the current DF from an FCP; DF condition create="..")
//   00 24 CHANGE REFERENCE DATA  00 2C RESET RETRY COUNTER  00 82 EXTERNAL AUTHENTICATE (AES keys)
//   00 22 MSE SET         00 2A PSO DECIPHER (raw RSA)  (PinCommands.cs)
//   80 AA LIST            P1 01 EFs of the current DF, 02 DFs under the MF
//   80 CA GET DATA        P2 01 card type, 02 chip type, 03 free + total memory
// Anything else answers 6D 00 (6E 00 for a class other than 00/80).
using System;
using System.IO;

namespace VirtualCard
{
    static class Program
    {
        static int Main(string[] args)
        {
            string host = "127.0.0.1";
            int port = int.Parse(Environment.GetEnvironmentVariable("VPCD_PORT") ?? "35963");
            string image = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "card.xml");
            for (int i = 0; i < args.Length; i += 2)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                if (args[i] == "--host" && value != null) host = value;
                else if (args[i] == "--port" && value != null) port = int.Parse(value);
                else if (args[i] == "--image" && value != null) image = value;
                else
                {
                    Console.Error.WriteLine("usage: VirtualCard.exe [--host H] [--port P] [--image FILE]");
                    return 2;
                }
            }
            Card card = new Card(CardImage.Load(image));
            Console.WriteLine("card image {0}", image);
            new VpcdTransport(host, port, card).Run();
            return 0;
        }
    }
}
