namespace libSmartCard.Utility
{
    /// <summary>
    /// A certificate the configuration (app.xml) expects on the card: its application, its key and
    /// files, and whether it was found there.
    /// </summary>
    public class onCardCertificate
    {
        public string Aid;
        public string AppName;
        public string ShortAppName;
        public bool Internal;
        public string Keyid;
        public bool Deletable;
        /// <summary>
        /// The certificate file (hex FID).
        /// </summary>
        public string Fileid;
        public string FileidPublic;
        public string FileIdPrivate;
        public string Name;
        public string PintoUse;
        public bool Readable;
        public bool Found;
        public bool Valid;
    }
}
