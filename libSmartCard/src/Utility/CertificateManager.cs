using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using libSmartCard.UI;

namespace libSmartCard.Utility
{
    /// <summary>
    /// Reads the certificates of a card's applications.
    /// </summary>
    public class CertificateManager
    {
        private readonly SmartCard card;

        /// <param name="card">the card</param>
        /// <param name="language">the language of the plug-in that uses it</param>
        /// <param name="owner">the window of the plug-in that uses it, or null</param>
        public CertificateManager(SmartCard card, Languages language, IWin32Window owner)
        {
            this.card = card;
        }

        public X509Certificate2 LoadCert(string aid, string fileid)
        {
            return LoadCert(card, aid, fileid);
        }

        /// <summary>
        /// The certificate in a file (hex FID) of an application (hex AID); null when the file
        /// can't be read or holds no certificate.
        /// </summary>
        public static X509Certificate2 LoadCert(SmartCard card, string aid, string fileid)
        {
            card.BeginTransaction();
            try
            {
                if (!card.SelectApplicationbyAppID(aid).Success || !card.SelectFilebyID(fileid).Success) return null;
                CardResponse r = card.readBinaryFile();
                byte[] der = r.Success ? DerObject(r.Response) : null;
                return der == null ? null : new X509Certificate2(der);
            }
            catch (FormatException)
            {
                return null;
            }
            catch (CryptographicException)
            {
                return null;
            }
            finally
            {
                card.EndTransaction();
            }
        }

        /// <summary>
        /// The DER SEQUENCE at the start of a file, without the rest of the file; null if there is none.
        /// </summary>
        private static byte[] DerObject(byte[] data)
        {
            if (data.Length < 2 || data[0] != 0x30 || data[1] == 0x80) return null;
            int length = data[1], header = 2;
            if (length > 0x80)
            {
                header += length & 0x7F;
                if (header > data.Length || header > 6) return null;
                length = 0;
                for (int i = 2; i < header; i++) length = (length << 8) | data[i];
            }
            if (header + length > data.Length) return null;
            byte[] der = new byte[header + length];
            Array.Copy(data, der, der.Length);
            return der;
        }
    }
}
