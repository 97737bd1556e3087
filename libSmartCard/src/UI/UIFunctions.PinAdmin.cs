namespace libSmartCard.UI
{
    /// <summary>
    /// PIN management with the user: change, first setting and unblocking of a PIN. The PINs are
    /// entered in a dialog (checked against the length bounds and digits-only rule first) or on
    /// the reader's pad. Each may run on a thread-pool thread.
    /// </summary>
    public static partial class UIFunctions
    {
        internal static string T(string german, string english)
        {
            return UIlanguage.Language == Languages.english ? english : german;
        }

        /// <summary>
        /// Changes a PIN: asks for the old and the new one (twice), then CHANGE REFERENCE DATA.
        /// </summary>
        public static LoginReturn doPinChange(byte pinId, string pinName, SmartCard card, int minLen, int maxLen, bool usePinPad, string configPath, bool option, out PinRuleReturnValue rule)
        {
            short status;
            return doPinChange(pinId, pinName, card, minLen, maxLen, usePinPad, null, configPath, option, out rule, out status);
        }

        public static LoginReturn doPinChange(byte pinId, string pinName, SmartCard card, int minLen, int maxLen, bool usePinPad, string configPath, out PinRuleReturnValue rule, out short status)
        {
            return doPinChange(pinId, pinName, card, minLen, maxLen, usePinPad, null, configPath, false, out rule, out status);
        }

        /// <summary>
        /// Changes a PIN whose old value is known (oldPin; null: ask for it); status is the card's
        /// status word.
        /// </summary>
        public static LoginReturn doPinChange(byte pinId, string pinName, SmartCard card, int minLen, int maxLen, bool usePinPad, string oldPin, string configPath, bool option, out PinRuleReturnValue rule, out short status)
        {
            return SetPin(usePinPad, () => card.ModifyPinPad(0x24, 0x00, pinId, oldPin == null ? maxLen : 0, minLen, maxLen), pinName,
                oldPin == null ? T("Alte PIN", "Old PIN") : null, minLen, maxLen, minLen, maxLen,
                (code, pin) => card.changeReferenceData(pinId, oldPin ?? code, pin), out rule, out status);
        }

        /// <summary>
        /// Sets a PIN that is still in its null state: the transport PIN nullPin (empty: none)
        /// and the new PIN (asked twice).
        /// </summary>
        public static LoginReturn doPinInit(byte pinId, string pinName, string nullPin, SmartCard card, int minLen, int maxLen, bool usePinPad, string configPath, out PinRuleReturnValue rule)
        {
            short status;
            string transport = string.IsNullOrEmpty(nullPin) ? null : nullPin;
            return SetPin(usePinPad, () => card.ModifyPinPad(0x24, (byte)(transport == null ? 0x01 : 0x00), pinId, transport == null ? 0 : maxLen, minLen, maxLen), pinName,
                null, 0, 0, minLen, maxLen, (code, pin) => card.changeReferenceData(pinId, transport, pin), out rule, out status);
        }

        /// <summary>
        /// Unblocks a PIN with the resetting PIN or PUK resetByName: asks for it and the new PIN
        /// (twice), then RESET RETRY COUNTER.
        /// </summary>
        public static LoginReturn doPinReset(byte pinId, string pinName, string resetByName, SmartCard card, int resetMinLen, int resetMaxLen, int minLen, int maxLen, bool usePinPad, string configPath, out PinRuleReturnValue rule)
        {
            short status;
            return SetPin(usePinPad, () => card.ModifyPinPad(0x2C, 0x00, pinId, resetMaxLen, minLen, maxLen), pinName,
                resetByName, resetMinLen, resetMaxLen, minLen, maxLen, (code, pin) => card.resetPin(pinId, code, pin), out rule, out status);
        }

        /// <summary>
        /// Unblocks a PIN with its static resetting code: with adminPersonalization a new PIN is
        /// set as well, otherwise the PIN keeps its value (not on a pin pad).
        /// </summary>
        public static LoginReturn doPinResetHBA(byte pinId, string pinName, string resetByName, SmartCard card, int resetMinLen, int resetMaxLen, int minLen, int maxLen, bool usePinPad, string configPath, bool option, out PinRuleReturnValue rule, bool adminPersonalization)
        {
            if (adminPersonalization) return doPinReset(pinId, pinName, resetByName, card, resetMinLen, resetMaxLen, minLen, maxLen, usePinPad, configPath, out rule);
            rule = null;
            if (usePinPad) return LoginReturn.FeatureNotSupported;
            string[] code = AskPins(pinName, resetByName);
            if (code == null) return LoginReturn.CancelPressed;
            rule = CheckPinRules(code[0], resetMinLen, resetMaxLen);
            if (rule != null) return LoginReturn.PinError;
            return FromStatus(card.resetPin(pinId, code[0], null), out rule);
        }

        /// <summary>
        /// The common part: on the pad, its answer; else a dialog for the code (codePrompt; none
        /// when null) and the new PIN twice, both checked against the rules, then the command.
        /// </summary>
        private static LoginReturn SetPin(bool usePinPad, System.Func<CardResponse> pad, string pinName, string codePrompt, int codeMinLen, int codeMaxLen, int minLen, int maxLen,
            System.Func<string, string, CardResponse> command, out PinRuleReturnValue rule, out short status)
        {
            rule = null;
            status = 0;
            CardResponse r;
            if (usePinPad)
            {
                r = pad();
                if (r == null) return LoginReturn.FeatureNotSupported;
            }
            else
            {
                string newPin = T("Neue PIN", "New PIN");
                string[] pins = codePrompt == null ? PinEntryForm.Ask(pinName, false, true, newPin, PinEntryForm.Repeat)
                    : PinEntryForm.Ask(pinName, false, true, codePrompt, newPin, PinEntryForm.Repeat);
                if (pins == null) return LoginReturn.CancelPressed;
                string code = codePrompt == null ? null : pins[0];
                if (code != null) rule = CheckPinRules(code, codeMinLen, codeMaxLen);
                if (rule == null) rule = CheckPinRules(pins[pins.Length - 1], minLen, maxLen);
                if (rule != null) return LoginReturn.PinError;
                r = command(code, pins[pins.Length - 1]);
            }
            status = (short)r.StatusWord;
            return FromStatus(r, out rule);
        }
    }
}
