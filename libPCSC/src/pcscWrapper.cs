/*
 * Wraps the PC/SC smart-card service behind an abstract API for listing readers, connecting to
 * cards, exchanging APDUs, transactions, reader control and change notification, with one
 * implementation that calls libpcsclite through P/Invoke using 8-byte DWORD and handle types. The
 * local wrapper opens a service context in its constructor, and every call goes through that
 * context or a card handle returned by Connect; each nonzero return code, apart from a few handled
 * ones, becomes a PCSCException. Connect and Reconnect record each handle's negotiated protocol in
 * a locked map that Transmit reads and Disconnect clears. StartWatching runs a background thread
 * on a second context that raises ReaderChanged; StopWatching cancels and joins it, and Dispose
 * stops it before releasing the main context.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace libPCSC
{
    /// <summary>
    /// Access to the PC/SC service: readers, card connections, APDU exchange, transactions,
    /// reader control and watching for reader and card changes. pcscWrapperLocal talks to the
    /// local service.
    /// </summary>
    public abstract class pcscWrapper : IDisposable
    {
        /// <summary>
        /// Raised on the watching thread when a reader comes or goes or a card is put in or taken out.
        /// </summary>
        public event EventHandler<ReaderChangedArgs> ReaderChanged;

        public abstract string[] ListReaders();
        public abstract IntPtr Connect(string reader, SCARD_ShareMode share);
        public abstract void Reconnect(IntPtr card, SCARD_ShareMode share, SCARD_Disposition initialization);
        public abstract void Disconnect(IntPtr card, SCARD_Disposition disposition);
        /// <summary>
        /// Sends a command APDU and returns the response APDU, status word included.
        /// </summary>
        public abstract byte[] Transmit(IntPtr card, byte[] apdu);
        /// <summary>
        /// The ATR of the connected card.
        /// </summary>
        public abstract byte[] GetATR(IntPtr card);
        /// <summary>
        /// The ATR of the card in a reader, or null when the reader holds none.
        /// </summary>
        public abstract byte[] GetReaderATR(string reader);
        public abstract void BeginTransaction(IntPtr card);
        public abstract void EndTransaction(IntPtr card, SCARD_Disposition disposition);
        public abstract byte[] Control(IntPtr card, uint controlCode, byte[] input);
        /// <summary>
        /// Starts a thread that raises ReaderChanged for every change.
        /// </summary>
        public abstract void StartWatching();
        public abstract void StopWatching();
        public abstract void Dispose();

        protected void OnReaderChanged(ReaderChangedArgs e)
        {
            // Copies the delegate into a local before the null check, so a handler that
            // unsubscribes on another thread between the check and the call cannot make it null;
            // with no subscribers nothing happens.
            EventHandler<ReaderChangedArgs> handler = ReaderChanged;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Control code for SCardControl, as pcsc-lite builds it.
        /// </summary>
        public static uint SCARD_CTL_CODE(uint code)
        {
            // Adds the base 0x42000000 to the reader-specific code: code 1 gives 0x42000001 and
            // 0x3400 gives 0x42003400. The sum wraps only for codes above 0xBDFFFFFF.
            return 0x42000000 + code;
        }

        /// <summary>
        /// Settings of the microSD smart-card transport: the path of the card's drive.
        /// </summary>
        public class microSdConfiguration
        {
            public microSdConfiguration(string path)
            {
                Path = path;
            }

            public string Path { get; private set; }
        }

        /// <summary>
        /// The local PC/SC service (pcsc-lite on 64-bit Unix: DWORD and handles are 8 bytes).
        /// </summary>
        public class pcscWrapperLocal : pcscWrapper
        {
            private const string Lib = "libpcsclite.so.1";
            /// <summary>
            /// Name of the pseudo reader that pcsc-lite uses to signal readers being added or
            /// removed; Watch passes it in every wait but never stores it among the known readers.
            /// </summary>
            private const string PnPReader = "\\\\?PnP?\\Notification";
            private const ulong SCARD_PROTOCOL_T0 = 1, SCARD_PROTOCOL_T1 = 2;
            /// <summary>
            /// Event-state bits read from dwEventState; CHANGED is masked off before a state is
            /// stored so it never counts as a difference, and PRESENT alone decides whether a card
            /// is in.
            /// </summary>
            private const ulong SCARD_STATE_CHANGED = 0x0002, SCARD_STATE_UNKNOWN = 0x0004,
                SCARD_STATE_UNAVAILABLE = 0x0008, SCARD_STATE_EMPTY = 0x0010, SCARD_STATE_PRESENT = 0x0020;
            /// <summary>
            /// Return codes that are not always turned into exceptions: no readers gives an empty
            /// list, cancellation ends the watch loop and timeout is the normal end of a one-second
            /// wait.
            /// </summary>
            private const long SCARD_E_TIMEOUT = 0x8010000A, SCARD_E_CANCELLED = 0x80100002,
                SCARD_E_NO_READERS_AVAILABLE = 0x8010002E;

            /// <summary>
            /// Two 8-byte fields make 16 bytes, matching pcsc-lite on 64-bit Unix, where its DWORD
            /// is an unsigned long.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            private struct SCARD_IO_REQUEST
            {
                public ulong dwProtocol;
                public ulong cbPciLength;
            }

            [DllImport(Lib)] private static extern long SCardEstablishContext(ulong scope, IntPtr r1, IntPtr r2, out IntPtr context);
            [DllImport(Lib)] private static extern long SCardReleaseContext(IntPtr context);
            [DllImport(Lib)] private static extern long SCardListReaders(IntPtr context, string groups, byte[] readers, ref ulong length);
            [DllImport(Lib)] private static extern long SCardConnect(IntPtr context, string reader, ulong share, ulong protocols, out IntPtr card, out ulong activeProtocol);
            [DllImport(Lib)] private static extern long SCardReconnect(IntPtr card, ulong share, ulong protocols, ulong initialization, out ulong activeProtocol);
            [DllImport(Lib)] private static extern long SCardDisconnect(IntPtr card, ulong disposition);
            [DllImport(Lib)] private static extern long SCardBeginTransaction(IntPtr card);
            [DllImport(Lib)] private static extern long SCardEndTransaction(IntPtr card, ulong disposition);
            [DllImport(Lib)] private static extern long SCardTransmit(IntPtr card, ref SCARD_IO_REQUEST sendPci, byte[] send, ulong sendLength, IntPtr recvPci, byte[] recv, ref ulong recvLength);
            [DllImport(Lib)] private static extern long SCardStatus(IntPtr card, byte[] readerName, ref ulong readerLength, out ulong state, out ulong protocol, byte[] atr, ref ulong atrLength);
            [DllImport(Lib)] private static extern long SCardControl(IntPtr card, ulong code, byte[] send, ulong sendLength, byte[] recv, ulong recvLength, out ulong returned);
            [DllImport(Lib)] private static extern long SCardGetStatusChange(IntPtr context, ulong timeout, [In, Out] READERSTATE64[] states, ulong count);
            [DllImport(Lib)] private static extern long SCardCancel(IntPtr context);

            /// <summary>
            /// context serves every caller; watchContext belongs to the watcher, so SCardCancel on
            /// it ends only the watcher's blocking wait and leaves callers' calls alone.
            /// </summary>
            private IntPtr context;
            private IntPtr watchContext;
            private Thread watcher;
            private volatile bool stopWatching;
            /// <summary>
            /// Maps each card handle to its negotiated protocol; every access is locked so calls
            /// from several threads cannot corrupt it.
            /// </summary>
            private readonly Dictionary<IntPtr, ulong> protocols = new Dictionary<IntPtr, ulong>();

            public pcscWrapperLocal()
            {
                Check(SCardEstablishContext((ulong)SCARD_CardScope.SCARD_SCOPE_SYSTEM, IntPtr.Zero, IntPtr.Zero, out context), "SCardEstablishContext");
            }

            private static void Check(long rc, string call)
            {
                // Every nonzero code throws, with the call's name in the message; code that treats
                // some return values as normal tests for them before calling Check.
                if (rc != 0) throw new PCSCException(call, rc);
            }

            public override string[] ListReaders()
            {
                return ListReaders(context);
            }

            /// <summary>
            /// Static and given the context, so the watcher can list readers on its own context.
            /// The first call passes a null buffer to learn the length in bytes, and the second
            /// call fills a buffer of that size.
            /// </summary>
            private static string[] ListReaders(IntPtr ctx)
            {
                ulong length = 0;
                long rc = SCardListReaders(ctx, null, null, ref length);
                // No readers comes back as an error code and becomes an empty array; it is tested
                // again after the second call because a reader can go away between the two calls.
                if (rc == SCARD_E_NO_READERS_AVAILABLE) return new string[0];
                Check(rc, "SCardListReaders");
                byte[] buffer = new byte[length];
                rc = SCardListReaders(ctx, null, buffer, ref length);
                if (rc == SCARD_E_NO_READERS_AVAILABLE) return new string[0];
                Check(rc, "SCardListReaders");
                // Names are separated by NUL and ended by a second NUL; RemoveEmptyEntries drops
                // the empty pieces, so "A\0B\0\0" gives A and B.
                return Encoding.UTF8.GetString(buffer, 0, (int)length).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
            }

            public override IntPtr Connect(string reader, SCARD_ShareMode share)
            {
                IntPtr card;
                ulong active;
                Check(SCardConnect(context, reader, (ulong)share, SCARD_PROTOCOL_T0 | SCARD_PROTOCOL_T1, out card, out active), "SCardConnect");
                // The protocol the service chose from T0 | T1 is stored under the new handle for
                // Transmit, replacing any entry left under the same handle value.
                lock (protocols) protocols[card] = active;
                return card;
            }

            public override void Reconnect(IntPtr card, SCARD_ShareMode share, SCARD_Disposition initialization)
            {
                ulong active;
                Check(SCardReconnect(card, (ulong)share, SCARD_PROTOCOL_T0 | SCARD_PROTOCOL_T1, (ulong)initialization, out active), "SCardReconnect");
                lock (protocols) protocols[card] = active;
            }

            public override void Disconnect(IntPtr card, SCARD_Disposition disposition)
            {
                // The entry is removed before the native call, so it is gone even when
                // SCardDisconnect fails and throws.
                lock (protocols) protocols.Remove(card);
                Check(SCardDisconnect(card, (ulong)disposition), "SCardDisconnect");
            }

            public override byte[] Transmit(IntPtr card, byte[] apdu)
            {
                SCARD_IO_REQUEST pci = new SCARD_IO_REQUEST();
                // A handle with no recorded protocol is sent as T1.
                lock (protocols) pci.dwProtocol = protocols.ContainsKey(card) ? protocols[card] : SCARD_PROTOCOL_T1;
                pci.cbPciLength = (ulong)Marshal.SizeOf(typeof(SCARD_IO_REQUEST));
                // 65538 bytes hold the largest extended-length response, 65536 data bytes, plus
                // the two status-word bytes.
                byte[] buffer = new byte[65538];
                ulong length = (ulong)buffer.Length;
                // length goes in as the buffer size and comes back as the number of bytes
                // received, so only those bytes are copied out below.
                Check(SCardTransmit(card, ref pci, apdu, (ulong)apdu.Length, IntPtr.Zero, buffer, ref length), "SCardTransmit");
                byte[] response = new byte[length];
                Array.Copy(buffer, response, (int)length);
                return response;
            }

            public override byte[] GetATR(IntPtr card)
            {
                byte[] name = new byte[1024];
                ulong nameLength = (ulong)name.Length;
                byte[] atr = new byte[36];
                ulong atrLength = (ulong)atr.Length;
                ulong state, protocol;
                Check(SCardStatus(card, name, ref nameLength, out state, out protocol, atr, ref atrLength), "SCardStatus");
                // atrLength comes back as the real ATR length; the reader name, state and protocol
                // are read but dropped.
                byte[] result = new byte[atrLength];
                Array.Copy(atr, result, (int)atrLength);
                return result;
            }

            public override byte[] GetReaderATR(string reader)
            {
                // A current state of 0 with timeout 0 asks for the present state without waiting
                // for a change.
                READERSTATE64[] states = { NewState(reader, 0) };
                Check(SCardGetStatusChange(context, 0, states, 1), "SCardGetStatusChange");
                // An empty, unavailable or unknown reader lacks the PRESENT bit and gives null
                // instead of an ATR.
                if ((states[0].dwEventState & SCARD_STATE_PRESENT) == 0) return null;
                return AtrOf(states[0]);
            }

            public override void BeginTransaction(IntPtr card)
            {
                Check(SCardBeginTransaction(card), "SCardBeginTransaction");
            }

            public override void EndTransaction(IntPtr card, SCARD_Disposition disposition)
            {
                Check(SCardEndTransaction(card, (ulong)disposition), "SCardEndTransaction");
            }

            public override byte[] Control(IntPtr card, uint controlCode, byte[] input)
            {
                byte[] buffer = new byte[1024];
                ulong returned;
                // A null input is sent as an empty command, so commands without data need no
                // array.
                input = input ?? new byte[0];
                Check(SCardControl(card, controlCode, input, (ulong)input.Length, buffer, (ulong)buffer.Length, out returned), "SCardControl");
                byte[] result = new byte[returned];
                Array.Copy(buffer, result, (int)returned);
                return result;
            }

            private static READERSTATE64 NewState(string reader, ulong current)
            {
                READERSTATE64 state = new READERSTATE64();
                state.szReader = reader;
                state.dwCurrentState = current;
                state.rgbAtr = new byte[36];
                return state;
            }

            private static byte[] AtrOf(READERSTATE64 state)
            {
                // Caps the copy at 33 bytes: cbAtr 20 gives 20 bytes, and cbAtr 40 gives 33.
                int length = (int)Math.Min(state.cbAtr, 33UL);
                byte[] atr = new byte[length];
                Array.Copy(state.rgbAtr, atr, length);
                return atr;
            }

            public override void StartWatching()
            {
                // A second call while a watcher exists does nothing, so there is never more than
                // one watcher thread and one watch context.
                if (watcher != null) return;
                Check(SCardEstablishContext((ulong)SCARD_CardScope.SCARD_SCOPE_SYSTEM, IntPtr.Zero, IntPtr.Zero, out watchContext), "SCardEstablishContext");
                stopWatching = false;
                watcher = new Thread(Watch);
                watcher.IsBackground = true;
                watcher.Name = "PC/SC watcher";
                watcher.Start();
            }

            public override void StopWatching()
            {
                Thread t = watcher;
                if (t == null) return;
                stopWatching = true;
                // Cancelling ends a pending SCardGetStatusChange with SCARD_E_CANCELLED; without
                // it the watcher could stay up to one second in its wait.
                SCardCancel(watchContext);
                // Waits at most two seconds; the watch context is released after that whether or
                // not the thread has ended, and clearing the field below lets StartWatching run
                // again.
                t.Join(2000);
                SCardReleaseContext(watchContext);
                watcher = null;
            }

            /// <summary>
            /// Keeps the last known state of every reader and raises an event for each difference.
            /// The PnP pseudo reader wakes the loop when a reader is added or removed.
            /// </summary>
            private void Watch()
            {
                // Starting from a snapshot means readers and cards already present raise no
                // events; a reader whose query fails here shows up as newly added on the first
                // pass.
                Dictionary<string, ulong> known = new Dictionary<string, ulong>();
                foreach (string reader in ListReaders(watchContext))
                {
                    READERSTATE64[] s = { NewState(reader, 0) };
                    if (SCardGetStatusChange(watchContext, 0, s, 1) == 0) known[reader] = s[0].dwEventState & ~SCARD_STATE_CHANGED;
                }
                while (!stopWatching)
                {
                    List<READERSTATE64> states = new List<READERSTATE64>();
                    foreach (KeyValuePair<string, ulong> k in known) states.Add(NewState(k.Key, k.Value));
                    // For the pseudo reader, the upper 16 bits of the current state carry the
                    // known reader count: with 2 readers it is 2 << 16 = 0x20000, and the service
                    // signals when the real count differs.
                    states.Add(NewState(PnPReader, (ulong)known.Count << 16));
                    READERSTATE64[] array = states.ToArray();
                    // Each reader is passed with its last known state, so the wait returns as soon
                    // as one differs, or after 1000 ms; the rescan below runs either way.
                    long rc = SCardGetStatusChange(watchContext, 1000, array, (ulong)array.Length);
                    if (stopWatching || rc == SCARD_E_CANCELLED) break;
                    if (rc != 0 && rc != SCARD_E_TIMEOUT)
                    {
                        // Any other error pauses 500 ms so the loop does not spin, then the rescan
                        // runs as usual.
                        Thread.Sleep(500);
                    }

                    string[] present = ListReaders(watchContext);
                    // Iterates over a copy of the keys because the loop removes entries from
                    // known.
                    foreach (string gone in new List<string>(known.Keys))
                    {
                        if (Array.IndexOf(present, gone) >= 0) continue;
                        known.Remove(gone);
                        // A reader that is gone raises one reader-removed event with no ATR; no
                        // card-removed event is raised for a card it held.
                        Raise(new ReaderChangedArgs(gone, false, true, false, false, null));
                    }
                    foreach (string reader in present)
                    {
                        READERSTATE64[] s = { NewState(reader, 0) };
                        if (SCardGetStatusChange(watchContext, 0, s, 1) != 0) continue;
                        ulong now = s[0].dwEventState & ~SCARD_STATE_CHANGED;
                        ulong before;
                        if (!known.TryGetValue(reader, out before))
                        {
                            known[reader] = now;
                            // A new reader raises a reader-added event, then a card-inserted event
                            // with the ATR if a card is already in it.
                            Raise(new ReaderChangedArgs(reader, true, false, false, false, null));
                            if ((now & SCARD_STATE_PRESENT) != 0) Raise(new ReaderChangedArgs(reader, false, false, true, false, AtrOf(s[0])));
                            continue;
                        }
                        known[reader] = now;
                        bool wasPresent = (before & SCARD_STATE_PRESENT) != 0, isPresent = (now & SCARD_STATE_PRESENT) != 0;
                        // The upper 16 bits count card events, so a quick swap shows as a new count.
                        bool swapped = wasPresent && isPresent && (before >> 16) != (now >> 16);
                        // Removal is raised before insertion, so a swap gives both in order:
                        // before 0x00030020 and now 0x00040020 are both present with counts 3 and
                        // 4, which gives card-removed and then card-inserted with the new ATR.
                        if ((wasPresent && !isPresent) || swapped) Raise(new ReaderChangedArgs(reader, false, false, false, true, null));
                        if ((!wasPresent && isPresent) || swapped) Raise(new ReaderChangedArgs(reader, false, false, true, false, AtrOf(s[0])));
                    }
                }
            }

            private void Raise(ReaderChangedArgs e)
            {
                // Catches whatever a handler throws so one failing subscriber cannot end the
                // watcher thread; later events still go out.
                try
                {
                    OnReaderChanged(e);
                }
                catch (Exception ex)
                {
                    HelperClass.DebugMac("ReaderChanged handler failed: " + ex.Message);
                }
            }

            public override void Dispose()
            {
                // Stops the watcher first so its context is released before the main one; zeroing
                // the handle makes a second Dispose skip the release.
                StopWatching();
                if (context != IntPtr.Zero) SCardReleaseContext(context);
                context = IntPtr.Zero;
            }
        }
    }

    /// <summary>
    /// A PC/SC call that did not succeed; ErrorCode is the PC/SC return code.
    /// </summary>
    public class PCSCException : Exception
    {
        /// <summary>
        /// The message gives the call and the code as eight hex digits: SCardConnect with
        /// 0x8010000A gives "SCardConnect failed: 0x8010000A".
        /// </summary>
        public PCSCException(string call, long errorCode)
            : base(call + " failed: 0x" + errorCode.ToString("X8"))
        {
            ErrorCode = errorCode;
        }

        public long ErrorCode { get; private set; }
    }
}
