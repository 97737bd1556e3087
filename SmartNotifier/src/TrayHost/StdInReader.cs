/*
 * Reads length-prefixed UTF-8 messages from stdin in a loop on the caller's thread, raising the
 * data event for each non-empty one, and writes replies back in the same framing as a compact JSON
 * object with a text property. Handlers are added and removed with lock-free compare-and-swap, so
 * registration may happen from any thread while Listen runs. The loop ends at the first exception,
 * which includes stdin closing.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using libPCSC;
using libInterface;
using Newtonsoft;
using Newtonsoft.Json.Linq;

namespace TrayHost
{
    class StdInReader
    {
        /// <summary>
        /// Checked only between messages; since ReadInput blocks, setting it takes effect only
        /// after the next message or the end of stdin.
        /// </summary>
        public bool stopRequested = false;
        private EventHandler<StdInCMD> EventStdIn;

        public void AddDataReceived(EventHandler<StdInCMD> handler)
        {
            EventHandler<StdInCMD> current, expected;
            current = this.EventStdIn;
            do
            {
                expected = current;
                EventHandler<StdInCMD> newHandler = (EventHandler<StdInCMD>)Delegate.Combine(expected, handler);
                // CompareExchange returns the value the field held; if another thread changed it
                // after it was read, the loop retries with that fresh value, so no concurrent
                // registration is lost.
                current = System.Threading.Interlocked.CompareExchange(ref this.EventStdIn, newHandler, expected);
            } while (current != expected);
        }

        public void RemoveDataReceived(EventHandler<StdInCMD> handler)
        {
            EventHandler<StdInCMD> current, expected;
            current = this.EventStdIn;
            do
            {
                expected = current;
                // Removing a handler that is not in the list leaves the list unchanged.
                EventHandler<StdInCMD> newHandler = (EventHandler<StdInCMD>)Delegate.Remove(expected, handler);

                current = System.Threading.Interlocked.CompareExchange(ref this.EventStdIn, newHandler, expected);
            } while (current != expected);
        }


        // Follow these four links to learn how to work with native messaging:
        // https://developer.chrome.com/docs/apps/nativeMessaging/
        // https://developer.chrome.com/extensions/nativeMessaging
        // http://code.google.com/intl/en/chrome/extensions/nativeMessaging.html
        // https://blog.chromium.org/2012/02/native-messaging-for-chrome-extensions.html

        public static char[] ReadInput()
        {
            Stream stdin = Console.OpenStandardInput();

            // determine length of the message 
            // The first four bytes are the message length, read as a little-endian Int32. A closed
            // stdin throws EndOfStreamException, which ends Listen.
            int lchrInput = new BinaryReader(stdin).ReadInt32();
            if (lchrInput < 0)
            {
                // A negative length yields null; Listen skips it and reads the next header.
                return null;
            }

            // grow with the data actually received instead of trusting the announced length
            // The length counts UTF-8 bytes; they are read from stdin itself, since a reader that
            // buffers ahead would take the next message with it.
            MemoryStream message = new MemoryStream();
            byte[] buffer = new byte[4096];
            using (message)
            {
                // Stops at the announced length or at the end of the stream, so a stream that ends
                // early gives a shorter message; for example, a length of 10000 is read as chunks
                // of 4096, 4096 and 1808 bytes.
                while (message.Length < lchrInput)
                {
                    int read = stdin.Read(buffer, 0, (int)Math.Min(buffer.Length, lchrInput - message.Length));
                    if (read <= 0)
                    {
                        break;
                    }
                    message.Write(buffer, 0, read);
                }
            }
            // Decoding only after all bytes are in means a multi-byte character split across two
            // chunks still decodes correctly.
            char[] chrInput = Encoding.UTF8.GetChars(message.ToArray());
            return (chrInput);
        }

        public static void WriteOutput(JToken Content)
        {
            JObject json = new JObject();
            json["text"] = Content;
            // The content is stored under the key text, for example a string becomes
            // {"text":"..."}; Formatting.None keeps the output on one line.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(json.ToString(Newtonsoft.Json.Formatting.None));

            Stream stdout = Console.OpenStandardOutput();
            // The length prefix is written least significant byte first; a 300-byte body gives the
            // bytes 0x2C, 0x01, 0x00, 0x00.
            stdout.WriteByte((byte)((bytes.Length >> 0) & 0xFF));
            stdout.WriteByte((byte)((bytes.Length >> 8) & 0xFF));
            stdout.WriteByte((byte)((bytes.Length >> 16) & 0xFF));
            stdout.WriteByte((byte)((bytes.Length >> 24) & 0xFF));
            stdout.Write(bytes, 0, bytes.Length);
            // Flushing sends the reply at once, since the reader on the other end waits for the
            // full frame.
            stdout.Flush();
        }

        public void Listen()
        {
            // listen on stdin
            try
            {
                while (!stopRequested)
                {
                    char[] chr = ReadInput();
                    if (chr != null)
                    {
                        if (chr.Length != 0)
                        {
                            // The handler is copied to a local, so a concurrent removal cannot set
                            // it to null between the check and the call. An exception thrown by a
                            // handler also ends the loop.
                            EventHandler<StdInCMD> handler = EventStdIn;
                            if (handler != null)
                            {
                                StdInCMD eCMD = new StdInCMD(stdin_cmds.CMD_RAW, chr);
                                handler(this, eCMD);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
