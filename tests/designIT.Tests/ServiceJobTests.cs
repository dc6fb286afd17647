/*
 * Runs scripted app sessions through PhoneSession against servers on the loopback address and
 * checks three things: what the app showed, the server's request log and the files left under the
 * session's home folder. Each test points the app at a local port through an environment variable
 * (DESIGNIT_FTP_HOST or DESIGNIT_DOWNLOADS_URL) given to Run. Any server must be listening before
 * Run starts and is waited on or stopped after it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace designIT.Tests
{
    /// <summary>
    /// The jobs that reach a server, run from the app's pages against the stand-ins on this machine.
    /// </summary>
    public class ServiceJobTests
    {
        /// <summary>
        /// Binding to port 0 makes the operating system choose an unused loopback port. The
        /// listener is stopped at once, so the port is only known to have been free at that moment.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void RegistrationSendsItsFileToTheFtpServer()
        {
            var phone = new PhoneSession();
            using (var ftp = new FtpServer.FtpStandIn(Path.Combine(phone.Home, "ftp"), 0, null, null))
            {
                // Serving starts before the app runs so the upload finds a listener. The wait
                // afterwards lets the transfer finish before the folder is read.
                Task serving = ftp.Serve(1, TimeSpan.FromSeconds(60), CancellationToken.None);
                // Replacing the first-run step "tap Not now" with "tap Register designIT" makes
                // the session send the registration instead of skipping it.
                string shown = phone.Run(PhoneSession.FirstRun.Replace("tap Not now", "tap Register designIT"), false,
                    new Dictionary<string, string> { ["DESIGNIT_FTP_HOST"] = "127.0.0.1:" + ftp.Port });
                serving.Wait(TimeSpan.FromSeconds(10));
                Assert.Contains("The registration has been sent", shown);
                // Single also checks that exactly one file reached the registration folder under
                // the FTP root.
                string sent = Directory.GetFiles(Path.Combine(phone.Home, "ftp", "httpdocs", "designIT", "designITReg")).Single();
                Assert.Contains("ann@example.com", File.ReadAllText(sent));
            }

            // no server: the app says so and the form stays
            string failed = new PhoneSession().Run(PhoneSession.FirstRun.Replace("tap Not now", "tap Register designIT"), false,
                new Dictionary<string, string> { ["DESIGNIT_FTP_HOST"] = "127.0.0.1:" + FreePort() });
            // Nothing listens on the freshly freed port, so the connection fails and the failure
            // alert must be shown.
            Assert.Contains("ALERT: designIT registration - The registration could not be sent", failed);
            Assert.DoesNotContain("has been sent", failed);
        }

        // Runs a first run and the script with the downloads server (stubs/downloads, or the folder given) on a free port; gives what the phone showed and the server's log.
        private static string RunWithDownloadsServer(PhoneSession phone, string script, out string log, string downloads = null)
        {
            int port = FreePort();
            // By default, the path climbs five folders from the test assembly's location to reach
            // stubs/downloads.
            downloads = downloads ?? Path.Combine(Path.GetDirectoryName(typeof(PhoneSession).Assembly.Location), "..", "..", "..", "..", "..", "stubs", "downloads");
            // Python's http.server writes its request log to standard error. That stream is
            // redirected so the tests can assert on the requested paths and status codes.
            using (Process server = Process.Start(new ProcessStartInfo("python3", "-m http.server " + port + " --bind 127.0.0.1 --directory \"" + downloads + "\"") { UseShellExecute = false, RedirectStandardError = true }))
            {
                try
                {
                    // The one-second pause gives the Python process time to bind its port before
                    // the app makes its first request.
                    Thread.Sleep(1000);
                    return phone.Run(PhoneSession.FirstRun + script, false,
                        new Dictionary<string, string> { ["DESIGNIT_DOWNLOADS_URL"] = "http://127.0.0.1:" + port + "/" });
                }
                finally
                {
                    // The server is killed even when Run throws, and the log is read only after
                    // the kill so it holds every request made.
                    server.Kill();
                    log = server.StandardError.ReadToEnd();
                }
            }
        }

        [Fact]
        public void ALiteratureDocumentIsDownloadedAndShown()
        {
            const string OpenTheGuide = "tap LITERATURE\ntap Using the span tables\nanswer Download and View this PDF\n";
            var phone = new PhoneSession();
            string log;
            string shown = RunWithDownloadsServer(phone, OpenTheGuide, out log);
            string pdf = Path.Combine(phone.Home, "downloads", "span_tables_guide.pdf");
            Assert.Contains("web: " + pdf + " - loaded", shown);
            Assert.StartsWith("%PDF", File.ReadAllText(pdf));

            // a server that has not the document: nothing is kept as it
            phone = new PhoneSession();
            // An empty temporary folder makes the server answer 404, and the test then checks that
            // no partial PDF is saved.
            shown = RunWithDownloadsServer(phone, OpenTheGuide, out log, Directory.CreateTempSubdirectory().FullName);
            Assert.Contains("GET /designIT/dit_literature/span_tables_guide.pdf HTTP/1.1\" 404", log);
            Assert.False(File.Exists(Path.Combine(phone.Home, "downloads", "span_tables_guide.pdf")), shown);
        }

        [Fact]
        public void ASafetyDataSheetIsLoadedFromTheDownloadsServer()
        {
            string log;
            string shown = RunWithDownloadsServer(new PhoneSession(), "tap HEALTH AND SAFETY\ntap Daltenia LVL SDS H1.2\n", out log);
            Assert.Contains("GET /chhlvl_sds_h1_2_nz.pdf", log);
            // The pattern requires a byte count and the application/pdf content type, so an error
            // page would not match.
            Assert.Matches(@"web: http://127\.0\.0\.1:\d+/chhlvl_sds_h1_2_nz\.pdf - loaded \d+ bytes, application/pdf", shown);
        }

        [Fact]
        public void TheDesignCertificateIsMadeIntoAPdfAndEmailed()
        {
            var phone = new PhoneSession();
            phone.Run(PhoneSession.FirstRun + "tap FLOOR JOISTS\ntap Supporting floor loads only\ntype Span (m) = 3.6\n"
                + "pick Floor live load = 1.5\ntap Calculate\ntap x 45 SG8\ntap btnAdd\nanswer Go to project\ntap projects.png\n"
                + "type txtProjectName = House A\ntap Save as\ntap Save\nanswer On this device\nanswer OK\ntap Email\nanswer Design Certificate PDF\nwait 2\n"
                + "tap Email\nanswer Design Certificate PDF\nwait 2\n");
            // each Email sends one message
            string[] sent = Directory.GetDirectories(Path.Combine(phone.Home, "outbox"));
            // The script taps Email twice, so two message folders in the outbox show that each tap
            // sent exactly one message.
            Assert.Equal(2, sent.Length);
            Assert.All(sent, message => Assert.Contains("Subject: designIT Design Certificate PDF", File.ReadAllText(Path.Combine(message, "message.txt"))));
            Assert.All(sent, message => Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(message, "House A.pdf"))));
        }
    }
}
