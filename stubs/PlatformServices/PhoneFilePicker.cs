// Stand-in for the phone platform's IFilePicker: the platform's file chooser and save-as box. Here the user of the
// phone types the path (PhonePlatform.ShowPrompt: the phone prints a PROMPT and `answer <path>` answers it, `back`
// cancels). PickFile gives the chosen file; SaveFile copies the file the app wrote (in its temporary folder) to the
// chosen path; SaveFileLocal copies it into the projects folder of this device (PhoneServices.ProjectsFolder).
using System;
using System.IO;
using System.Threading.Tasks;
using designIT_Mobile.Services;
using Xamarin.Forms;

namespace PlatformServices
{
    public sealed class PhoneFilePicker : IFilePicker
    {
        /// <summary>How many times a path that names no file is asked again before the chooser gives up.</summary>
        private const int MaxAsks = 5;

        public async Task<FileData> PickFile()
        {
            string message = "path of the file to open?";
            for (int ask = 0; ask < MaxAsks; ask++)
            {
                string path = FullPath(await PhonePlatform.ShowPrompt("Open a file", message));
                if (path == null)
                    return null;
                if (File.Exists(path))
                    return Data(path);
                message = "there is no file " + path + "; path of the file to open?";
            }
            return null;
        }

        public async Task<FileData> SaveFile(string FilePath)
        {
            string name = Path.GetFileName(FilePath);
            string path = FullPath(await PhonePlatform.ShowPrompt("Save " + name, "path to save it to? (a folder keeps the name " + name + ")"));
            if (path == null)
                return null;
            if (Directory.Exists(path))
                path = Path.Combine(path, name);
            return Copy(FilePath, path);
        }

        public Task<FileData> SaveFileLocal(string FilePath)
        {
            return Task.FromResult(Copy(FilePath, Path.Combine(PhoneServices.ProjectsFolder, Path.GetFileName(FilePath))));
        }

        private static FileData Copy(string from, string to)
        {
            string folder = Path.GetDirectoryName(to);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            if (!string.Equals(Path.GetFullPath(from), to, StringComparison.Ordinal))
                File.Copy(from, to, true);
            return Data(to);
        }

        /// <summary>The file's data as the app reads it: FilePath is the whole path, FileName the name.</summary>
        private static FileData Data(string path)
        {
            return new FileData(path, Path.GetFileName(path), () => File.OpenRead(path));
        }

        /// <summary>The typed path made whole: ~ is the home folder, a relative path is from the current folder.</summary>
        private static string FullPath(string typed)
        {
            if (string.IsNullOrWhiteSpace(typed))
                return null;
            string path = typed.Trim().Trim('"');
            if (path == "~" || path.StartsWith("~/"))
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), path.Substring(1).TrimStart('/'));
            return Path.GetFullPath(path);
        }
    }
}
