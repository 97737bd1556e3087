namespace libSmartCard.UI
{
    /// <summary>
    /// Card operations with the user: PIN entry and PACE.
    /// </summary>
    public static partial class UIFunctions
    {
        public enum LoginReturn
        {
            OK,
            CancelPressed,
            FeatureNotSupported,
            PinError,
            Login = OK
        }

        /// <summary>
        /// Establishes a PACE channel through the reader (PC/SC part 10 EstablishPACEChannel);
        /// the PIN, of minLength to maxLength digits, is entered on the reader's pad.
        /// </summary>
        public static LoginReturn doPace(SmartCard card, int minLength, int maxLength)
        {
            if (!card.SupportsPACE) return LoginReturn.FeatureNotSupported;
            return card.EstablishPace() ? LoginReturn.OK : LoginReturn.PinError;
        }
    }

    /// <summary>
    /// The language of the library's own dialogs.
    /// </summary>
    public static class UIlanguage
    {
        public static Languages Language = Languages.german;

        public static void set(Languages l)
        {
            Language = l;
        }
    }

    /// <summary>
    /// The language of the library's message boxes.
    /// </summary>
    public static class MessageBoxes
    {
        public static Languages Language = Languages.german;

        public static void setLanguage(Languages l)
        {
            Language = l;
        }
    }
}
