namespace designIT_Mobile.Models
{
    /// <summary>
    /// How far a download has got.
    /// </summary>
    public class DownloadBytesProgress
    {
        /// <summary>
        /// Values are stored as given; nothing checks that received is at most total.
        /// </summary>
        public DownloadBytesProgress(string fileName, long bytesReceived, long totalBytes)
        {
            Filename = fileName;
            BytesReceived = bytesReceived;
            TotalBytes = totalBytes;
        }

        public string Filename { get; private set; }
        public long BytesReceived { get; private set; }
        public long TotalBytes { get; private set; }

        // Fraction done, 0 to 1, as a progress bar takes it
        public double PercentComplete
        {
            // A total of zero or less gives 0 instead of dividing by zero, e.g. 512 of 2048 gives
            // 0.25.
            get { return TotalBytes <= 0 ? 0 : (double)BytesReceived / TotalBytes; }
        }
    }

    public enum eMenuType { NewProject }

    /// <summary>
    /// What to do with a literature item's animation: play the downloaded copy, download it, play it from the web, or nothing.
    /// </summary>
    public enum chhAnimationAction { Cancel, DownLoadThis, Found, RunFromWeb }
}
