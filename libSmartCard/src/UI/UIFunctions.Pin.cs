namespace libSmartCard.UI
{
    /// <summary>
    /// The outcome of a PIN operation as seen by the PIN rules and the card.
    /// </summary>
    public enum PinVerifyReturn
    {
        Ok,
        OkAlgo,
        OkPinEmpty,
        NOk,
        NOkNotAllowed,
        NOkBlocked,
        NOkOther,
        Err
    }

    public enum PinRuleType
    {
        None,
        Length,
        Charset
    }

    /// <summary>
    /// A PIN rule; Id 1 asks for digits only.
    /// </summary>
    public class PinRule
    {
        public PinRule(PinRuleType type, int id)
        {
            RuleType = type;
            Id = id;
        }

        public PinRuleType RuleType { get; private set; }
        public int Id { get; private set; }
    }

    public class PinRuleReturnValue
    {
        public PinRuleReturnValue(PinVerifyReturn value, PinRule rule)
        {
            Value = value;
            Rule = rule ?? new PinRule(PinRuleType.None, 0);
        }

        public PinVerifyReturn Value { get; private set; }
        public PinRule Rule { get; private set; }
    }

    public static partial class UIFunctions
    {
        /// <summary>
        /// Checks an entered PIN against the length bounds and the digits-only rule; null when it
        /// passes.
        /// </summary>
        internal static PinRuleReturnValue CheckPinRules(string pin, int minLen, int maxLen)
        {
            if (pin.Length < minLen || pin.Length > maxLen) return new PinRuleReturnValue(PinVerifyReturn.NOk, new PinRule(PinRuleType.Length, 0));
            foreach (char c in pin)
            {
                if (c < '0' || c > '9') return new PinRuleReturnValue(PinVerifyReturn.NOk, new PinRule(PinRuleType.Charset, 1));
            }
            return null;
        }

        /// <summary>
        /// The meaning of a card's answer to a PIN command.
        /// </summary>
        internal static LoginReturn FromStatus(CardResponse r, out PinRuleReturnValue rule)
        {
            rule = null;
            if (r.Success) return LoginReturn.Login;
            if (r.StatusWord == 0x6983 || r.StatusWord == 0x63C0) rule = new PinRuleReturnValue(PinVerifyReturn.NOkBlocked, null);
            else if ((r.StatusWord & 0xFFF0) == 0x63C0) rule = new PinRuleReturnValue(PinVerifyReturn.NOkOther, null);
            else if (r.StatusWord == 0x6984) rule = new PinRuleReturnValue(PinVerifyReturn.NOkNotAllowed, null);
            else rule = new PinRuleReturnValue(PinVerifyReturn.Err, null);
            return LoginReturn.PinError;
        }

        /// <summary>
        /// Asks for PINs in a modal dialog, one masked field per prompt; null when cancelled.
        /// </summary>
        internal static string[] AskPins(string title, params string[] prompts)
        {
            return PinEntryForm.Ask(title, false, false, prompts);
        }

        /// <summary>
        /// Verifies a PIN, entered in a dialog or on the reader's pad.
        /// </summary>
        /// <param name="pinId">the PIN reference (00: the card's default PIN)</param>
        /// <param name="pinName">the PIN's name, shown in the prompt</param>
        /// <param name="card">the card</param>
        /// <param name="minLen">the shortest PIN</param>
        /// <param name="maxLen">the longest PIN</param>
        /// <param name="usePinPad">enter the PIN on the reader's pad</param>
        /// <param name="configPath">the folder of the configuration files</param>
        /// <param name="option">not used by the login</param>
        /// <param name="rule">why the PIN was refused, or null</param>
        public static LoginReturn doPinLogin(byte pinId, string pinName, SmartCard card, int minLen, int maxLen, bool usePinPad, string configPath, bool option, out PinRuleReturnValue rule)
        {
            rule = null;
            CardResponse r;
            if (usePinPad)
            {
                r = card.VerifyPinPad(pinId, minLen, maxLen);
                if (r == null) return LoginReturn.FeatureNotSupported;
            }
            else
            {
                string[] pin = AskPins(pinName, T("PIN eingeben", "PIN"));
                if (pin == null) return LoginReturn.CancelPressed;
                rule = CheckPinRules(pin[0], minLen, maxLen);
                if (rule != null) return LoginReturn.PinError;
                r = card.VerifyPin(pinId, pin[0]);
            }
            return FromStatus(r, out rule);
        }
    }
}
