// Part of VirtualCard, the stand-in for the smart card (see Program.cs): the vpcd link.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace VirtualCard
{
    /// <summary>
    /// The link to vpcd: a TCP client; every message is a 2-byte big-endian length and a payload.
    /// A 1-byte payload is a control (00 power off, 01 power on, 02 reset, 04 get ATR), anything
    /// else a command APDU answered with the response APDU. Connects again whenever vpcd goes away.
    /// </summary>
    class VpcdTransport
    {
        readonly string host;
        readonly int port;
        readonly Card card;

        public VpcdTransport(string host, int port, Card card)
        {
            this.host = host;
            this.port = port;
            this.card = card;
        }

        public void Run()
        {
            bool waiting = false;
            while (true)
            {
                try
                {
                    using (TcpClient client = new TcpClient(host, port))
                    {
                        Console.WriteLine("connected to vpcd at {0}:{1}", host, port);
                        waiting = false;
                        card.Reset();
                        Serve(client.GetStream());
                    }
                    Console.WriteLine("vpcd closed the connection");
                }
                catch (SocketException e)
                {
                    if (!waiting) Console.WriteLine("waiting for vpcd at {0}:{1} ({2})", host, port, e.Message);
                    waiting = true;
                }
                catch (IOException e)
                {
                    Console.WriteLine("connection lost: {0}", e.Message);
                }
                Thread.Sleep(1000);
            }
        }

        void Serve(Stream stream)
        {
            byte[] message;
            while ((message = Receive(stream)) != null)
            {
                if (message.Length == 1)
                {
                    if (message[0] == 0x04) Send(stream, card.Atr);
                    else if (message[0] <= 0x02) card.Reset();
                    continue;
                }
                byte[] response;
                try
                {
                    response = card.Process(message);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: {0}", e);
                    response = new byte[] { 0x6F, 0x00 };
                }
                Console.WriteLine("> {0}\n< {1}", Codec.ToHex(message), Codec.ToHex(response));
                Send(stream, response);
            }
        }

        static byte[] Receive(Stream stream)
        {
            byte[] length = ReadFully(stream, 2);
            return length == null ? null : ReadFully(stream, (length[0] << 8) | length[1]);
        }

        static byte[] ReadFully(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int got = 0, n; got < count; got += n)
            {
                n = stream.Read(buffer, got, count - got);
                if (n <= 0) return null;
            }
            return buffer;
        }

        static void Send(Stream stream, byte[] payload)
        {
            byte[] message = new byte[payload.Length + 2];
            message[0] = (byte)(payload.Length >> 8);
            message[1] = (byte)payload.Length;
            Array.Copy(payload, 0, message, 2, payload.Length);
            stream.Write(message, 0, message.Length);
        }
    }
}
