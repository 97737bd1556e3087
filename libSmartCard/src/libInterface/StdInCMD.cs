using System;
using System.Collections.Generic;

namespace libInterface
{
    /// <summary>
    /// Represents the event sent by applications for STDIN to the Native messaging host.
    /// </summary>
    public class StdInCMD : EventArgs
    {
        /// <summary>
        /// Holds the payload as given; null or empty input leaves it null.
        /// </summary>
        private stdin_cmds command;
        private char[] payload;

        /// <summary>
        /// Initializes a new instance of the StdInCMD.
        /// Represents the event sent by applications for STDIN to the Native messaging host.
        /// </summary>
        /// <param name="CMD">the event of STDIN</param>
        /// <param name="Data">the event data of STDIN</param>
        public StdInCMD(stdin_cmds CMD, char[] Data)
        {
            MyCMD = CMD;
            if (Data != null && Data.Length > 0)
            {
                payload = new char[Data.Length];
                Data.CopyTo(payload, 0);
            }
        }

        /// <summary>
        /// Gets the bytes of pbData from StdIn, converted to a Hex-String.
        /// </summary>
        public string DataString
        {
            get
            {
                // A missing payload gives an empty string instead of passing null to the hex
                // helper.
                if (pbData == null) return "";
                else return libPCSC.HelperClass.HexCharsToHexString(pbData);
            }
        }


        /// <summary>
        /// Gets or sets the bytes of pbData from StdIn.
        /// </summary>
        public char[] pbData
        {
            get { return payload; }
            // The setter stores the array reference as given; only the constructor copies.
            set { payload = value; }
        }

        /// <summary>
        /// Gets or sets the command to be send from application to Converter or...
        /// </summary>
        public stdin_cmds MyCMD
        {
            get { return command; }
            set { command = value; }
        }
    }
}
