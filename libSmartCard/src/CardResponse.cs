using System;
using System.Collections.Generic;

namespace libSmartCard
{
    /// <summary>
    /// A card's answer to a command: the data and the status word.
    /// </summary>
    public class CardResponse
    {
        public CardResponse(byte[] response, ushort statusWord)
        {
            Response = response ?? new byte[0];
            StatusWord = statusWord;
        }

        public byte[] Response { get; private set; }
        public ushort StatusWord { get; private set; }
        public bool Success { get { return StatusWord == 0x9000; } }
    }

    /// <summary>
    /// The state of a PIN as the card reports it without a verification.
    /// </summary>
    public class PinStatus
    {
        public bool Found { get; set; }
        /// <summary>
        /// The PIN is still in its null (transport) state and has to be set first.
        /// </summary>
        public bool NullPin { get; set; }
        public bool Locked { get; set; }
        public int RetryCount { get; set; }
    }

    /// <summary>
    /// An application on the card.
    /// </summary>
    public class Applications
    {
        public Applications(string aid, string name)
        {
            AID = aid;
            Name = name;
        }

        /// <summary>
        /// The application identifier as upper-case hex.
        /// </summary>
        public string AID { get; private set; }
        public string Name { get; private set; }
    }

    public class SmartCardException : Exception
    {
        public SmartCardException(string message)
            : base(message)
        {
        }

        public SmartCardException(string message, string detail)
            : base(message + (string.IsNullOrEmpty(detail) ? "" : ": " + detail))
        {
        }
    }
}
