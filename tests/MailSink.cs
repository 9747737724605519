/*
 * Starts an external aiosmtpd SMTP server on a loopback port and waits until it accepts
 * connections. The port comes from briefly binding a listener to port 0. Messages are stored as
 * maildir files in a fresh temporary directory and read back through Mails. Dispose stops the
 * process and deletes that directory.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// The mail stand-in of the README (aiosmtpd) on a free port, writing each message into a maildir.
    /// </summary>
    sealed class MailSink : IDisposable
    {
        readonly Process _server;
        readonly string _dir = Path.Combine(Path.GetTempPath(), "mails-" + Guid.NewGuid().ToString("N"));
        public readonly int Port;

        public MailSink()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // Binding to port 0 lets the OS choose a free port, and LocalEndpoint gives its number
            // after Start; the listener is then stopped so the server can bind the same port.
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _server = Process.Start(new ProcessStartInfo("aiosmtpd", $"-n -l 127.0.0.1:{Port} -c aiosmtpd.handlers.Mailbox {_dir}") { UseShellExecute = false });
            // Polls up to 100 times at 100 ms, about ten seconds; the first connection that
            // succeeds returns from the constructor.
            for (int i = 0; i < 100; i++)
            {
                try { using (new TcpClient("127.0.0.1", Port)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new Exception("mail stand-in did not start");
        }

        public string[] Mails
        {
            get
            {
                string dir = Path.Combine(_dir, "new");
                // Maildir puts delivered messages under "new", which may not exist before the
                // first message, so an empty array is returned then.
                return Directory.Exists(dir) ? Directory.GetFiles(dir).Select(File.ReadAllText).ToArray() : new string[0];
            }
        }

        public void Dispose()
        {
            _server.Kill();
            _server.WaitForExit();
            Directory.Delete(_dir, true);
        }
    }
}
