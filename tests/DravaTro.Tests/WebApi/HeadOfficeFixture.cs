using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ComBusinessLayer.BaseBusiness;
using ComBusinessLayer.WebApiBusiness;
using Xunit;

namespace DravaTro.Tests.WebApi
{
    /// <summary>
    /// Starts the head-office stand-in (stubs/HeadOffice/headoffice.py) on a free port of 127.0.0.1,
    /// points Constants.SERVER_URL at it and builds the local database, as Program.Main does with
    /// the TestURL setting.
    /// </summary>
    public class HeadOfficeFixture : IDisposable
    {
        readonly Process _server;
        public readonly string Url;
        /// <summary>The stand-in's file server (FTP), where the log upload sends its archives.</summary>
        public readonly int FtpPort = FreePort();

        public HeadOfficeFixture()
        {
            DravaTro.Tests.SeviceLayer.ProgramFolderCopy.EnoughPoolThreads();
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs", "HeadOffice", "headoffice.py")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            int port = FreePort();
            _server = Process.Start(new ProcessStartInfo("python3",
                $"\"{Path.Combine(root, "stubs", "HeadOffice", "headoffice.py")}\" --port {port} --ftp-port {FtpPort}")
            { UseShellExecute = false, RedirectStandardOutput = true });
            _server.OutputDataReceived += (s, e) => { };
            _server.BeginOutputReadLine();
            for (int i = 0; i < 100 && !Listening(port); i++) Thread.Sleep(100);
            Url = "http://127.0.0.1:" + port + "/";
            Constants.SERVER_URL = Url;
            // the client signs its requests with the store read from the local database
            new DBModelHelper().CheckModelUpdate();
            WarmUp(Url);
        }

        /// <summary>
        /// A first request through the client's own path, so that the calls with a loading window
        /// (which show it, a WPF window, when the reply takes over one second) do not pay for the
        /// first connection and compiling. Each AppDomain pays anew: a probe in a ProgramFolderCopy
        /// calls this once its set-up is made, before its first head-office call.
        /// </summary>
        public static void WarmUp(string url)
        {
            ClientSynBusiness.ZMHttpRequest(url + "ping", new Dictionary<string, string>(), 10);
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static bool Listening(int port)
        {
            try { using (var c = new TcpClient()) { c.Connect(IPAddress.Loopback, port); return true; } }
            catch (SocketException) { return false; }
        }

        public void Dispose()
        {
            if (!_server.HasExited) _server.Kill();
        }
    }

    [CollectionDefinition("HeadOffice")]
    public class HeadOfficeCollection : ICollectionFixture<HeadOfficeFixture> { }
}
