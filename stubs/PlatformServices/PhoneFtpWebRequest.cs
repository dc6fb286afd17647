// Stand-in for the phone platform's IFtpWebRequest: sends a file by FTP (System.Net's FtpWebRequest, passive,
// binary) into a folder of the server, making the folder's levels first. The host the app names is never
// contacted: the file goes to PhoneServices.FtpHost ($DESIGNIT_FTP_HOST, else 127.0.0.1:2121, the FTP server
// stand-in of stubs/FtpServer), at the path the app names.
using System;
using System.IO;
using System.Net;
using designIT_Mobile.Services;

namespace PlatformServices
{
    public sealed class PhoneFtpWebRequest : IFtpWebRequest
    {
        private const int TimeoutMs = 30000;

        /// <summary>Uploads fileName into UploadDirectory; gives the server's last reply, or what went wrong.</summary>
        public string upload(string FtpUrl, string fileName, string userName, string password, string UploadDirectory)
        {
            try
            {
                NetworkCredential credentials = new NetworkCredential(userName, password);
                string folder = "ftp://" + PhoneServices.FtpHost + "/";
                string path = new Uri(FtpUrl).AbsolutePath + "/" + (UploadDirectory ?? "");
                foreach (string level in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    folder += Uri.EscapeDataString(level) + "/";
                    MakeDirectory(folder, credentials);
                }
                FtpWebRequest request = Request(folder + Uri.EscapeDataString(Path.GetFileName(fileName)), WebRequestMethods.Ftp.UploadFile, credentials);
                byte[] data = File.ReadAllBytes(fileName);
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    return response.StatusDescription.Trim();
                }
            }
            catch (Exception ex) when (ex is WebException || ex is IOException || ex is UriFormatException)
            {
                return ex.Message;
            }
        }

        /// <summary>Makes the folder; a folder that is there already (reply 550) is no error.</summary>
        private static void MakeDirectory(string folder, NetworkCredential credentials)
        {
            try
            {
                using (FtpWebResponse response = (FtpWebResponse)Request(folder, WebRequestMethods.Ftp.MakeDirectory, credentials).GetResponse())
                {
                }
            }
            catch (WebException ex) when ((ex.Response as FtpWebResponse)?.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
            {
            }
        }

        private static FtpWebRequest Request(string uri, string method, NetworkCredential credentials)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(uri);
            request.Method = method;
            request.Credentials = credentials;
            request.UseBinary = true;
            request.UsePassive = true;
            request.KeepAlive = false;
            request.Timeout = TimeoutMs;
            request.ReadWriteTimeout = TimeoutMs;
            return request;
        }
    }
}
