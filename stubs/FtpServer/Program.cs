// The FTP server stand-in as a program (README.md "Start"): serves on 127.0.0.1 at the port of $DESIGNIT_FTP_HOST
// (else 2121) and stores into $DESIGNIT_HOME/ftp, until a line "stop" on standard input, Ctrl+C or SIGTERM, the
// --uploads count of files stored, or --idle seconds without a client (30 minutes by default).
//   dotnet run --project stubs/FtpServer [-- --port N] [--root DIR] [--uploads N] [--idle SECONDS]
// $DESIGNIT_FTP_USER and $DESIGNIT_FTP_PASSWORD, when set, are the only login taken; else any is.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Plugin.Settings;

namespace FtpServer
{
    internal static class Program
    {
        private const int DefaultPort = 2121;
        private const int DefaultIdleSeconds = 1800;

        private static int Main(string[] args)
        {
            int port = HostPort(Environment.GetEnvironmentVariable("DESIGNIT_FTP_HOST"));
            string root = null;
            int uploads = 0;
            int idle = DefaultIdleSeconds;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port":
                        port = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
                        break;
                    case "--root":
                        root = args[i + 1];
                        break;
                    case "--uploads":
                        uploads = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
                        break;
                    case "--idle":
                        idle = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
                        break;
                    default:
                        Console.Error.WriteLine("options: --port N, --root DIR, --uploads N, --idle SECONDS");
                        return 2;
                }
            }
            if (root == null)
                root = Path.Combine(DataFolder.Path, "ftp");
            string user = Environment.GetEnvironmentVariable("DESIGNIT_FTP_USER");
            string password = Environment.GetEnvironmentVariable("DESIGNIT_FTP_PASSWORD");

            using (CancellationTokenSource stop = new CancellationTokenSource())
            using (FtpStandIn server = new FtpStandIn(root, port, string.IsNullOrEmpty(user) ? null : user, string.IsNullOrEmpty(password) ? null : password))
            using (PosixSignalRegistration term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Cancel(); }))
            {
                Console.CancelKeyPress += (s, e) =>
                {
                    e.Cancel = true;
                    stop.Cancel();
                };
                server.Stored += (s, file) => Console.WriteLine("[ftp] stored " + file);
                Thread input = new Thread(() =>
                {
                    string line;
                    while ((line = Console.ReadLine()) != null)
                    {
                        if (line.Trim() == "stop")
                        {
                            stop.Cancel();
                            return;
                        }
                    }
                }) { IsBackground = true };
                input.Start();
                Console.WriteLine("[ftp] serving ftp://127.0.0.1:" + server.Port + "/ from " + server.Root);
                server.Serve(uploads, TimeSpan.FromSeconds(idle), stop.Token).GetAwaiter().GetResult();
                Console.WriteLine("[ftp] stopped after " + server.Uploads + " upload(s)");
            }
            return 0;
        }

        /// <summary>The port of a host:port setting, else the default.</summary>
        private static int HostPort(string host)
        {
            int colon = host == null ? -1 : host.LastIndexOf(':');
            int port;
            if (colon >= 0 && int.TryParse(host.Substring(colon + 1), NumberStyles.None, CultureInfo.InvariantCulture, out port))
                return port;
            return DefaultPort;
        }
    }
}
