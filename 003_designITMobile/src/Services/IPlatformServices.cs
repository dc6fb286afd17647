using System;
using System.Threading.Tasks;

namespace designIT_Mobile.Services
{
    // The services each platform registers with the DependencyService before the app starts.

    /// <summary>
    /// Lets the user choose a project file to open, or where to save one.
    /// </summary>
    public interface IFilePicker
    {
        Task<FileData> PickFile();
        Task<FileData> SaveFile(string FilePath);
        Task<FileData> SaveFileLocal(string FilePath);
    }

    /// <summary>
    /// Makes a PDF file of an HTML document, then raises PDFComplete with the file's path.
    /// </summary>
    public interface IhtmlToPdfService
    {
        void htmlToPdf(string html, string filename);
        event EventHandler<string> PDFComplete;
    }

    /// <summary>
    /// Sends a file to a folder of an FTP server; gives the server's last reply (2xx once the file is stored), or what went wrong.
    /// </summary>
    public interface IFtpWebRequest
    {
        string upload(string FtpUrl, string fileName, string userName, string password, string UploadDirectory);
    }

    /// <summary>
    /// Scales image bytes to a width and height.
    /// </summary>
    public interface IImageResize
    {
        byte[] ResizeImage(byte[] imageData, float width, float height);
    }

    /// <summary>
    /// The size in pixels of a named image.
    /// </summary>
    public interface IImageMetrics
    {
        Xamarin.Forms.Size GetImageMetric(string ImageName);
    }
}
