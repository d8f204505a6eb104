// Test helper: a network ticket printer on 127.0.0.1:9100 (the port the built network sender RePrintInfoDetailIP connects to);
// it keeps the text of every ticket sent to it, decoded as the sender encodes it (Encoding.Default).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DravaTro.Tests.Print
{
    public sealed class TicketPrinter : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 9100);
        private readonly List<string> _tickets = new List<string>();

        public TicketPrinter()
        {
            _listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var client = _listener.AcceptTcpClient();
                    new Thread(() =>
                    {
                        using (client)
                        using (var data = new MemoryStream())
                        {
                            try { client.GetStream().CopyTo(data); } catch (IOException) { }
                            lock (_tickets) { _tickets.Add(Encoding.Default.GetString(data.ToArray())); Monitor.PulseAll(_tickets); }
                        }
                    }) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        /// <summary>The first ticket received (now or within the timeout) that holds every text given; null if none arrives.</summary>
        public string WaitFor(int timeoutMs, params string[] texts)
        {
            var end = DateTime.Now.AddMilliseconds(timeoutMs);
            lock (_tickets)
            {
                while (true)
                {
                    foreach (var t in _tickets)
                        if (Array.TrueForAll(texts, x => t.Contains(x))) return t;
                    var left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(_tickets, left)) return null;
                }
            }
        }

        /// <summary>Every ticket received so far, joined (for a failing assertion's message).</summary>
        public string All()
        {
            lock (_tickets) return string.Join("\n----\n", _tickets);
        }

        public void Dispose() => _listener.Stop();
    }
}
