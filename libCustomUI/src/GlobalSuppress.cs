// Hidden-string table: each member stands for a string the program hides and returns its own name.
namespace libCustomUI
{
    /// <summary>
    /// Holds no state and no instances: every member is a get-only static property whose value is
    /// fixed at compile time, so reading one never fails, never returns null and needs no lookup.
    /// </summary>
    public static class GlobalSuppress
    {
        /// <summary>
        /// nameof yields the identifier exactly as written, so AGB returns the three letters AGB;
        /// renaming a property changes the string it returns, and any code that compares against or
        /// looks up the old text stops matching.
        /// </summary>
        public static string AGB { get { return nameof(AGB); } }
        public static string AGBLangFR { get { return nameof(AGBLangFR); } }
        public static string AGBPath { get { return nameof(AGBPath); } }
        public static string ApplicationEN { get { return nameof(ApplicationEN); } }
        public static string ApplicationLangCH { get { return nameof(ApplicationLangCH); } }
        public static string CloseInfoLang { get { return nameof(CloseInfoLang); } }
        /// <summary>
        /// Colon and Point return the words Colon and Point, because the value is always the
        /// member's own name.
        /// </summary>
        public static string Colon { get { return nameof(Colon); } }
        public static string Commons1 { get { return nameof(Commons1); } }
        public static string Commons1FR { get { return nameof(Commons1FR); } }
        public static string Commons2 { get { return nameof(Commons2); } }
        public static string Commons3 { get { return nameof(Commons3); } }
        public static string Commons4 { get { return nameof(Commons4); } }
        public static string Commons5 { get { return nameof(Commons5); } }
        public static string Commons6 { get { return nameof(Commons6); } }
        public static string Commons8 { get { return nameof(Commons8); } }
        public static string FirstRow { get { return nameof(FirstRow); } }
        public static string FirstRowDE { get { return nameof(FirstRowDE); } }
        public static string FirstRowFR { get { return nameof(FirstRowFR); } }
        public static string InfoDriverVersion { get { return nameof(InfoDriverVersion); } }
        public static string InfoInterfaceVersion { get { return nameof(InfoInterfaceVersion); } }
        public static string InfoLanguageFree { get { return nameof(InfoLanguageFree); } }
        public static string InfoLanguageSensitive { get { return nameof(InfoLanguageSensitive); } }
        public static string InfoLibraryVersion { get { return nameof(InfoLibraryVersion); } }
        public static string InfoLineEnd { get { return nameof(InfoLineEnd); } }
        /// <summary>
        /// Members with a language suffix are separate properties, so MailAddressLangCH returns
        /// MailAddressLangCH and shares nothing with SupportMailAddress; no member picks its value
        /// by the current culture.
        /// </summary>
        public static string MailAddressLangCH { get { return nameof(MailAddressLangCH); } }
        public static string Member { get { return nameof(Member); } }
        public static string MessageEN { get { return nameof(MessageEN); } }
        public static string Mitglied { get { return nameof(Mitglied); } }
        public static string MsgLangCH { get { return nameof(MsgLangCH); } }
        public static string Point { get { return nameof(Point); } }
        public static string ResourceInfoFr { get { return nameof(ResourceInfoFr); } }
        public static string ResourceInfoLangDE { get { return nameof(ResourceInfoLangDE); } }
        public static string SecondRow { get { return nameof(SecondRow); } }
        public static string SecondRowDE { get { return nameof(SecondRowDE); } }
        public static string SecondRowEN { get { return nameof(SecondRowEN); } }
        /// <summary>
        /// StarterActive, StarterIdle and StarterPending return three distinct texts, so code can
        /// tell them apart with an ordinal string comparison.
        /// </summary>
        public static string StarterActive { get { return nameof(StarterActive); } }
        public static string StarterIdle { get { return nameof(StarterIdle); } }
        public static string StarterPending { get { return nameof(StarterPending); } }
        public static string SupportMailAddress { get { return nameof(SupportMailAddress); } }
        public static string SupportMailLink { get { return nameof(SupportMailLink); } }
        public static string SupportWebLink { get { return nameof(SupportWebLink); } }
        public static string TermsCes { get { return nameof(TermsCes); } }
        public static string ThirdRow { get { return nameof(ThirdRow); } }
        public static string ThirdRowDE { get { return nameof(ThirdRowDE); } }
        public static string ThirdRowFR { get { return nameof(ThirdRowFR); } }
        public static string TransmitAddress { get { return nameof(TransmitAddress); } }
        /// <summary>
        /// The text keeps the identifier's case and prefix: frmAGBAGB returns frmAGBAGB, and
        /// language, the only member in lower case, returns language in lower case, which matters
        /// for any case-sensitive comparison or dictionary key.
        /// </summary>
        public static string frmAGBAGB { get { return nameof(frmAGBAGB); } }
        public static string language { get { return nameof(language); } }
    }
}
