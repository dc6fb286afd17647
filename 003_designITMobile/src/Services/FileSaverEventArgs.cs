/*
 * Event arguments carrying a saved file's name and path; the two-argument constructor sets the
 * name through the one-argument constructor, then sets the path.
 */
using System;

namespace designIT_Mobile.Services
{
    public class FileSaverEventArgs : EventArgs
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }

        public FileSaverEventArgs()
        {
        }

        public FileSaverEventArgs(string fileName)
        {
            FileName = fileName;
        }

        public FileSaverEventArgs(string fileName, string filePath) : this(fileName)
        {
            FilePath = filePath;
        }
    }
}
