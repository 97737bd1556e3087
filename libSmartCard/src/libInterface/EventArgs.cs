/*
 * Carries the messages between the card manager host and its plug-ins: notification requests, a
 * request to swap the content panel's control, and card-control bus events. A bus event is a
 * ControlCode plus named text parameters. The static factories on GlobalCardControlArgs fill the
 * parameters in a fixed way. Sender is always set and Reader only when given. The PIN events also
 * add the application name, PIN ID, PIN name and the global flag as text, so handlers read them
 * back under the same key constants.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace libInterface
{
    public enum stdin_cmds
    {
        CMD_RAW
    }

    /// <summary>
    /// Image_OK, Image_Error, Image_Wait and password take 0 to 3. The last three names are
    /// aliases: bad and Fail equal Image_Error, and Success_key equals Image_OK. A switch cannot
    /// list an alias and its target as separate cases.
    /// </summary>
    public enum NotifyImages
    {
        Image_OK,
        Image_Error,
        Image_Wait,
        password,
        bad = Image_Error,
        Fail = Image_Error,
        Success_key = Image_OK
    }

    /// <summary>
    /// A notification to show: a header, its lines, an image and how long it stays (ms).
    /// </summary>
    public class NotifyShowEventArgs : EventArgs
    {
        public NotifyShowEventArgs(string header, string[] message, NotifyImages image, int duration)
        {
            Header = header;
            Message = message;
            Image = image;
            Duration = duration;
        }

        public string Header { get; private set; }
        public string[] Message { get; private set; }
        public NotifyImages Image { get; private set; }
        public int Duration { get; private set; }
    }

    /// <summary>
    /// Asks the host to show another control in its content panel.
    /// </summary>
    public class UserControlChangedArgs : EventArgs
    {
        public UserControlChangedArgs(UserControl newControl)
        {
            NewControl = newControl;
        }

        public UserControl NewControl { get; private set; }
    }

    /// <summary>
    /// Values follow declaration order from 0. Inserting a member renumbers every later one
    /// wherever a code is kept as a number.
    /// </summary>
    public enum ControlCode
    {
        CardRemovedControlCode,
        ElevatedRightsAvailableControlCode,
        PlugInChangedConfigurationControlCode,
        ResetAllToIntialStateControlCode,
        ResetAllControlCode,
        SelectNodeControlCode,
        WaitCursorStartControlCode,
        WaitCursorStopControlCode,
        Reread,
        PinLogin,
        PinLocked,
        PinUnLocked,
        PinWrongTry,
        PinVerifyOK,
        PinChangeOK,
        PinChangeError,
        PinInitOK
    }

    /// <summary>
    /// A message on the card-control bus between the host and its plug-ins: what happened and
    /// its parameters by name.
    /// </summary>
    public class GlobalCardControlArgs : EventArgs
    {
        public const string SenderKey = "Sender";
        public const string ReaderKey = "Reader";
        public const string AppNameKey = "AppName";
        public const string PinIdKey = "PinID";
        public const string PinNameKey = "PinName";
        public const string GlobalPinKey = "GlobalPin";

        public GlobalCardControlArgs(ControlCode code, NameValueCollection parameters)
        {
            Event = code;
            // A null collection becomes an empty one, so handlers can read Params without a null
            // check and Pin can add to what Create built.
            Params = parameters ?? new NameValueCollection();
        }

        public ControlCode Event { get; private set; }
        public NameValueCollection Params { get; private set; }

        private static GlobalCardControlArgs Create(ControlCode code, string sender, string reader)
        {
            NameValueCollection p = new NameValueCollection();
            p.Add(SenderKey, sender);
            // With no reader the Reader key is absent and Params[ReaderKey] yields null; the
            // wait-cursor messages take this path.
            if (reader != null) p.Add(ReaderKey, reader);
            return new GlobalCardControlArgs(code, p);
        }

        public static GlobalCardControlArgs CardRemovedControlCode(string sender, string reader)
        {
            return Create(ControlCode.CardRemovedControlCode, sender, reader);
        }

        public static GlobalCardControlArgs WaitCursorStart(string sender)
        {
            return Create(ControlCode.WaitCursorStartControlCode, sender, null);
        }

        public static GlobalCardControlArgs WaitCursorStop(string sender)
        {
            return Create(ControlCode.WaitCursorStopControlCode, sender, null);
        }

        /// <summary>
        /// Shared by the four PIN factories, which differ only in the ControlCode; plugIn fills the
        /// Sender entry.
        /// </summary>
        private static GlobalCardControlArgs Pin(ControlCode code, string plugIn, string reader, string appName, string pinId, string pinName, bool globalPin)
        {
            GlobalCardControlArgs e = Create(code, plugIn, reader);
            e.Params.Add(AppNameKey, appName);
            e.Params.Add(PinIdKey, pinId);
            e.Params.Add(PinNameKey, pinName);
            // bool.ToString gives "True" or "False", which bool.Parse reads back.
            e.Params.Add(GlobalPinKey, globalPin.ToString());
            return e;
        }

        public static GlobalCardControlArgs PinLogin(string plugIn, string reader, string appName, string pinId, string pinName, bool globalPin)
        {
            return Pin(ControlCode.PinLogin, plugIn, reader, appName, pinId, pinName, globalPin);
        }

        public static GlobalCardControlArgs PinLocked(string plugIn, string reader, string appName, string pinId, string pinName, bool globalPin)
        {
            return Pin(ControlCode.PinLocked, plugIn, reader, appName, pinId, pinName, globalPin);
        }

        public static GlobalCardControlArgs PinWrongTry(string plugIn, string reader, string appName, string pinId, string pinName, bool globalPin)
        {
            return Pin(ControlCode.PinWrongTry, plugIn, reader, appName, pinId, pinName, globalPin);
        }

        public static GlobalCardControlArgs PinUnLocked(string plugIn, string reader, string appName, string pinId, string pinName, bool globalPin)
        {
            return Pin(ControlCode.PinUnLocked, plugIn, reader, appName, pinId, pinName, globalPin);
        }
    }
}
