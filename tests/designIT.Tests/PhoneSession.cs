using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace designIT.Tests
{
    /// <summary>
    /// Runs the app as a user does: starts the phone (stubs/Phone) with a fresh data folder, types the
    /// script's lines at it and gives back what it showed.
    /// </summary>
    internal sealed class PhoneSession
    {
        /// <summary>
        /// Each session gets its own folder under the temp path, so runs never share app data.
        /// </summary>
        internal string Home { get; } = Path.Combine(Path.GetTempPath(), "designIT-test-" + Guid.NewGuid().ToString("N"));

        internal string Run(string script, bool tablet = false, Dictionary<string, string> settings = null)
        {
            string root = AppContext.BaseDirectory;
            // Walks up from the test binaries to the folder holding designIT.sln; if none is
            // found, root becomes null and Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "designIT.sln")))
                root = Path.GetDirectoryName(root);
            // Takes the most recently written Phone.dll of any build configuration under the
            // stub's bin folder.
            string phone = Directory.GetFiles(Path.Combine(root, "stubs", "Phone", "bin"), "Phone.dll", SearchOption.AllDirectories)
                .OrderByDescending(File.GetLastWriteTimeUtc).First();
            ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + phone + "\"" + (tablet ? " --tablet" : ""))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            // Points the app at this session's data folder.
            start.Environment["DESIGNIT_HOME"] = Home;
            foreach (KeyValuePair<string, string> setting in settings ?? new Dictionary<string, string>())
                start.Environment[setting.Key] = setting.Value;
            using (Process p = Process.Start(start))
            {
                // Carriage returns are stripped and quit is appended so that the app ends after
                // the script; closing stdin then signals end of input.
                p.StandardInput.Write(script.Replace("\r", "") + "\nquit\n");
                p.StandardInput.Close();
                // All output is read before waiting, so a full output pipe cannot stall the app.
                string shown = p.StandardOutput.ReadToEnd();
                // The wait is capped at 2 minutes, and whatever was shown is returned either way.
                p.WaitForExit(120000);
                return shown;
            }
        }

        /// <summary>
        /// The script of a first run: the licence accepted, New Zealand chosen, the specifier entered, registration put off.
        /// </summary>
        internal const string FirstRun = "tap Accept\nanswer New Zealand\ntype txtSpecifierName = Ann Smith\ntype txtSpecifierBusiness = Smith Builders\n"
            + "type txtSpecifierEmail = ann@example.com\ntap Next\ntap Next\ntap Not now\n";

        /// <summary>
        /// The script of a tablet's first run: as the phone's, but a tablet asks for no registration.
        /// </summary>
        internal static readonly string TabletFirstRun = FirstRun.Replace("tap Not now\n", "");
    }
}
