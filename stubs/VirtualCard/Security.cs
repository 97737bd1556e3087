// Part of VirtualCard, the stand-in for the smart card (see Program.cs): PINs, keys and the session's security state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace VirtualCard
{
    /// <summary>
    /// A PIN from the image: &lt;pin id="01" name value retries max [null="true"] .../&gt;. Value and
    /// retry counter are card memory; other attributes (transport, resetBy, ...) are read from Xml.
    /// </summary>
    class Pin
    {
        public readonly XElement Xml;
        public readonly Df Owner;
        public readonly byte Id;
        public readonly int Max;
        public string Value;
        public int Retries;
        public bool Null;

        public Pin(XElement xml, Df owner)
        {
            Xml = xml;
            Owner = owner;
            Id = Convert.ToByte((string)xml.Attribute("id"), 16);
            Value = (string)xml.Attribute("value") ?? "";
            Max = (int?)xml.Attribute("max") ?? (int?)xml.Attribute("retries") ?? 3;
            Retries = (int?)xml.Attribute("retries") ?? Max;
            Null = (string)xml.Attribute("null") == "true";
        }
    }

    /// <summary>A key from the image (&lt;key id="..." .../&gt;); the commands that use keys read their attributes from Xml.</summary>
    class Key
    {
        public readonly XElement Xml;
        public readonly Df Owner;
        public readonly byte Id;

        public Key(XElement xml, Df owner)
        {
            Xml = xml;
            Owner = owner;
            Id = Convert.ToByte((string)xml.Attribute("id"), 16);
        }
    }

    /// <summary>The security state of one session; power off and reset clear it.</summary>
    class Session
    {
        public readonly HashSet<Pin> Verified = new HashSet<Pin>();
        public byte[] Challenge;
        public readonly HashSet<Key> Authenticated = new HashSet<Key>();
        /// <summary>The key MANAGE SECURITY ENVIRONMENT set for PERFORM SECURITY OPERATION.</summary>
        public Key SecurityEnvironment;

        public void Clear()
        {
            Verified.Clear();
            Challenge = null;
            Authenticated.Clear();
            SecurityEnvironment = null;
        }
    }

    static class Security
    {
        /// <summary>
        /// The PIN a reference names, seen from a DF: bit 80 set = local PIN, searched from the DF
        /// up to the MF; else a global PIN (the MF's); 00 = no reference given: the card's first
        /// global PIN. Null when there is none.
        /// </summary>
        public static Pin FindPin(Df from, byte reference)
        {
            Df mf = from;
            while (mf.Parent != null) mf = mf.Parent;
            if (reference == 0) reference = mf.Pins.Select(p => p.Id).FirstOrDefault();
            for (Df df = from; df != null; df = df.Parent)
            {
                if ((reference & 0x80) == 0 && df.Parent != null) continue;
                Pin pin = df.Pins.FirstOrDefault(p => p.Id == reference);
                if (pin != null) return pin;
            }
            return null;
        }

        /// <summary>
        /// VERIFY: with no data, the status only (63 Cx tries left, verified or not); with data, a
        /// comparison that resets or counts down the retry counter. 69 83 blocked, 69 84 null-PIN.
        /// </summary>
        public static int Verify(Pin pin, byte[] data, Session session)
        {
            if (pin.Null) return 0x6984;
            if (pin.Retries == 0) return 0x6983;
            if (data.Length == 0) return 0x63C0 | Math.Min(pin.Retries, 15);
            if (data.SequenceEqual(Encoding.ASCII.GetBytes(pin.Value)))
            {
                pin.Retries = pin.Max;
                session.Verified.Add(pin);
                return 0x9000;
            }
            pin.Retries--;
            session.Verified.Remove(pin);
            return 0x63C0 | Math.Min(pin.Retries, 15);
        }

        /// <summary>
        /// A file's access condition for an operation (attribute read="81", update="01", delete=...
        /// on an EF, create=... on a DF): met when absent, or when the PIN it names (seen from the
        /// EF's DF, or the DF itself) is verified.
        /// </summary>
        public static bool Allowed(CardFile file, string operation, Session session)
        {
            string condition = file.Attr(operation);
            if (condition == null) return true;
            Pin pin = FindPin(file as Df ?? file.Parent, Convert.ToByte(condition, 16));
            return pin != null && session.Verified.Contains(pin);
        }
    }
}
