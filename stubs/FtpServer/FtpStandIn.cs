// Stand-in for the FTP server the registration form uploads its file to. It listens on 127.0.0.1 only, takes one
// session at a time, and speaks enough FTP for an upload: USER, PASS, SYST, FEAT, OPTS, NOOP, PWD, CWD, CDUP, MKD,
// TYPE, MODE, STRU, PASV, EPSV, STOR, SIZE and QUIT (passive mode only). The server's "/" is a folder of this
// machine; files are stored below it at the path the client names. Every wait has a time limit and a session a
// limit of commands.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace FtpServer
{
    /// <summary>
    /// Serves FTP sessions from a loopback listener, one after another. Serve accepts a client and
    /// hands it to Session, which reads one command a line and keeps that session's login, current
    /// folder and passive listener. STOR goes to Store, which takes one data connection on that
    /// listener and writes the bytes below the root; Combine and Local turn the client's paths into
    /// files of this machine.
    /// </summary>
    public sealed class FtpStandIn : IDisposable
    {
        private const int MaxCommands = 500;
        private const int TimeoutMs = 60000;
        private const long MaxFileBytes = 64L * 1024 * 1024;

        private readonly string mRoot;
        private readonly string mUser;
        private readonly string mPassword;
        private readonly TcpListener mListener;
        private int mUploads;

        /// <summary>Raised with the path of each file stored.</summary>
        public event EventHandler<string> Stored;

        /// <param name="root">the folder that is the server's "/"</param>
        /// <param name="port">the port on 127.0.0.1 (0 for any free one)</param>
        /// <param name="user">the only user name taken, or null to take any</param>
        /// <param name="password">the only password taken, or null to take any</param>
        public FtpStandIn(string root, int port, string user, string password)
        {
            mRoot = Path.GetFullPath(root);
            Directory.CreateDirectory(mRoot);
            mUser = user;
            mPassword = password;
            mListener = new TcpListener(IPAddress.Loopback, port);
            mListener.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)mListener.LocalEndpoint).Port; }
        }

        public string Root
        {
            get { return mRoot; }
        }

        /// <summary>How many files have been stored.</summary>
        public int Uploads
        {
            get { return mUploads; }
        }

        /// <summary>
        /// Serves sessions one after another until stop is cancelled, maxUploads files have been stored (0: no such
        /// limit), or no client has come for idle.
        /// </summary>
        public async Task Serve(int maxUploads, TimeSpan idle, CancellationToken stop)
        {
            while (!stop.IsCancellationRequested && (maxUploads <= 0 || mUploads < maxUploads))
            {
                TcpClient client;
                using (CancellationTokenSource wait = CancellationTokenSource.CreateLinkedTokenSource(stop))
                {
                    wait.CancelAfter(idle);
                    try
                    {
                        client = await mListener.AcceptTcpClientAsync(wait.Token);
                    }
                    catch (OperationCanceledException)
                    {
                        return;
                    }
                }
                using (client)
                {
                    try
                    {
                        await Session(client, stop);
                    }
                    catch (Exception ex) when (ex is IOException || ex is SocketException || ex is OperationCanceledException)
                    {
                    }
                }
            }
        }

        public void Dispose()
        {
            mListener.Stop();
        }

        private async Task Session(TcpClient client, CancellationToken stop)
        {
            client.ReceiveTimeout = TimeoutMs;
            client.SendTimeout = TimeoutMs;
            NetworkStream stream = client.GetStream();
            StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
            StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
            string user = null;
            bool loggedIn = false;
            string cwd = "/";
            TcpListener passive = null;
            try
            {
                await writer.WriteLineAsync("220 designIT FTP stand-in ready");
                for (int n = 0; n < MaxCommands && !stop.IsCancellationRequested; n++)
                {
                    string line = await reader.ReadLineAsync().WaitAsync(TimeSpan.FromMilliseconds(TimeoutMs), stop);
                    if (line == null)
                        return;
                    int space = line.IndexOf(' ');
                    string command = (space < 0 ? line : line.Substring(0, space)).Trim().ToUpperInvariant();
                    string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
                    if (!loggedIn && command != "USER" && command != "PASS" && command != "QUIT" && command != "SYST" && command != "FEAT" && command != "OPTS")
                    {
                        await writer.WriteLineAsync("530 Please log in with USER and PASS");
                        continue;
                    }
                    switch (command)
                    {
                        case "USER":
                            user = argument;
                            loggedIn = false;
                            await writer.WriteLineAsync("331 Password required for " + user);
                            break;
                        case "PASS":
                            // PASS without an earlier USER fails even when user and password are
                            // both null, so the take-any mode still needs a USER line first.
                            loggedIn = user != null && (mUser == null || user == mUser) && (mPassword == null || argument == mPassword);
                            await writer.WriteLineAsync(loggedIn ? "230 Logged in" : "530 Login incorrect");
                            break;
                        case "SYST":
                            await writer.WriteLineAsync("215 UNIX Type: L8");
                            break;
                        case "FEAT":
                            await writer.WriteLineAsync("211-Features:\r\n PASV\r\n EPSV\r\n SIZE\r\n UTF8\r\n211 End");
                            break;
                        case "OPTS":
                        case "NOOP":
                            await writer.WriteLineAsync("200 OK");
                            break;
                        case "PWD":
                        case "XPWD":
                            await writer.WriteLineAsync("257 \"" + cwd + "\" is the current directory");
                            break;
                        case "CWD":
                        case "XCWD":
                        case "CDUP":
                            string to = Combine(cwd, command == "CDUP" ? ".." : argument);
                            if (to != null && Directory.Exists(Local(to)))
                            {
                                cwd = to;
                                await writer.WriteLineAsync("250 Directory is now " + cwd);
                            }
                            else
                                await writer.WriteLineAsync("550 No such directory");
                            break;
                        case "MKD":
                        case "XMKD":
                            string made = Combine(cwd, argument);
                            if (made == null || made == "/" || Directory.Exists(Local(made)) || File.Exists(Local(made)))
                                await writer.WriteLineAsync("550 Directory already exists");
                            else if (!Directory.Exists(Path.GetDirectoryName(Local(made))))
                                await writer.WriteLineAsync("550 No such parent directory");
                            else
                            {
                                Directory.CreateDirectory(Local(made));
                                await writer.WriteLineAsync("257 \"" + made + "\" created");
                            }
                            break;
                        case "TYPE":
                            string type = argument.ToUpperInvariant();
                            // TYPE A is accepted, but the bytes are stored as they arrive with no
                            // line-end conversion, unlike a standard server in ASCII mode.
                            await writer.WriteLineAsync(type.StartsWith("A") || type.StartsWith("I") ? "200 Type set to " + type : "504 Type not offered");
                            break;
                        case "MODE":
                        case "STRU":
                            await writer.WriteLineAsync(argument.ToUpperInvariant() == (command == "MODE" ? "S" : "F") ? "200 OK" : "504 Not offered");
                            break;
                        case "PASV":
                        case "EPSV":
                            passive?.Stop();
                            passive = new TcpListener(IPAddress.Loopback, 0);
                            passive.Start();
                            int port = ((IPEndPoint)passive.LocalEndpoint).Port;
                            await writer.WriteLineAsync(command == "PASV"
                                ? "227 Entering Passive Mode (127,0,0,1," + (port / 256) + "," + (port % 256) + ")"
                                : "229 Entering Extended Passive Mode (|||" + port + "|)");
                            break;
                        case "PORT":
                        case "EPRT":
                            await writer.WriteLineAsync("502 Only passive mode (PASV, EPSV) is offered");
                            break;
                        case "STOR":
                            await Store(writer, passive, Combine(cwd, argument), stop);
                            passive?.Stop();
                            passive = null;
                            break;
                        case "SIZE":
                            string sized = Combine(cwd, argument);
                            if (sized != null && File.Exists(Local(sized)))
                                await writer.WriteLineAsync("213 " + new FileInfo(Local(sized)).Length);
                            else
                                await writer.WriteLineAsync("550 No such file");
                            break;
                        case "QUIT":
                            await writer.WriteLineAsync("221 Goodbye");
                            return;
                        default:
                            // RETR, LIST, NLST, DELE, APPE and REST land here with 502, so a
                            // client can store files but not list, fetch, delete or resume them.
                            await writer.WriteLineAsync("502 Command not implemented");
                            break;
                    }
                }
            }
            finally
            {
                passive?.Stop();
            }
        }

        private async Task Store(StreamWriter writer, TcpListener passive, string path, CancellationToken stop)
        {
            if (passive == null)
            {
                await writer.WriteLineAsync("425 Use PASV or EPSV first");
                return;
            }
            if (path == null || path == "/" || !Directory.Exists(Path.GetDirectoryName(Local(path))))
            {
                await writer.WriteLineAsync("553 No such directory for the file");
                return;
            }
            await writer.WriteLineAsync("150 Opening data connection for " + path);
            string file = Local(path);
            using (CancellationTokenSource wait = CancellationTokenSource.CreateLinkedTokenSource(stop))
            {
                wait.CancelAfter(TimeoutMs);
                using (TcpClient data = await passive.AcceptTcpClientAsync(wait.Token))
                using (NetworkStream input = data.GetStream())
                using (FileStream output = File.Create(file))
                {
                    byte[] buffer = new byte[81920];
                    int read;
                    while ((read = await input.ReadAsync(buffer, 0, buffer.Length, wait.Token)) > 0)
                    {
                        // A file over 64 MiB is cut off: the part already written is deleted and
                        // 552 is sent, and neither the upload count nor Stored changes.
                        if (output.Length + read > MaxFileBytes)
                        {
                            output.Close();
                            File.Delete(file);
                            await writer.WriteLineAsync("552 The file is larger than this server takes");
                            return;
                        }
                        await output.WriteAsync(buffer, 0, read, wait.Token);
                    }
                }
            }
            Interlocked.Increment(ref mUploads);
            await writer.WriteLineAsync("226 Transfer complete");
            // Stored gets the file's path on this machine, not the server path the client named.
            Stored?.Invoke(this, file);
        }

        /// <summary>The server path of name from the folder cwd, or null when it would leave "/".</summary>
        private static string Combine(string cwd, string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            string[] parts = ((name.StartsWith("/") ? "" : cwd) + "/" + name).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            System.Collections.Generic.List<string> kept = new System.Collections.Generic.List<string>();
            foreach (string part in parts)
            {
                if (part == "..")
                {
                    if (kept.Count == 0)
                        return null;
                    kept.RemoveAt(kept.Count - 1);
                }
                else if (part != ".")
                    kept.Add(part);
            }
            return "/" + string.Join("/", kept);
        }

        /// <summary>The file of this machine that a server path stands for.</summary>
        private string Local(string path)
        {
            return Path.Combine(mRoot, path.TrimStart('/').Replace('/', Path.DirectorySeparatorChar));
        }
    }
}
