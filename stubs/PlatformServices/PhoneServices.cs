// The phone platform's start-up part for 003's services: the platform projects (not part of this source)
// registered their implementations of the interfaces in IPlatformServices.cs with DependencyService before they
// made the App; Register does that here. The settings that point the services at this machine are read here too.
using System;
using System.IO;
using designIT_Mobile.Services;
using Plugin.Settings;
using Xamarin.Forms;

namespace PlatformServices
{
    public static class PhoneServices
    {
        /// <summary>The FTP host the registration upload goes to when DESIGNIT_FTP_HOST does not name one.</summary>
        public const string DefaultFtpHost = "127.0.0.1:2121";

        /// <summary>Registers the phone's implementation of each of the app's platform services.</summary>
        public static void Register()
        {
            DependencyService.Register<IFilePicker, PhoneFilePicker>();
            DependencyService.Register<IhtmlToPdfService, PhoneHtmlToPdfService>();
            DependencyService.Register<IFtpWebRequest, PhoneFtpWebRequest>();
            DependencyService.Register<IImageResize, PhoneImageResize>();
            DependencyService.Register<IImageMetrics, PhoneImageMetrics>();
        }

        /// <summary>
        /// host:port of the FTP server that stands for the one the app names: $DESIGNIT_FTP_HOST, else 127.0.0.1:2121
        /// (the FTP server stand-in, stubs/FtpServer).
        /// </summary>
        public static string FtpHost
        {
            get
            {
                string host = Environment.GetEnvironmentVariable("DESIGNIT_FTP_HOST");
                return string.IsNullOrWhiteSpace(host) ? DefaultFtpHost : host.Trim();
            }
        }

        /// <summary>The folder of the projects kept on this device: projects/ in the data folder ($DESIGNIT_HOME).</summary>
        public static string ProjectsFolder
        {
            get
            {
                string folder = Path.Combine(DataFolder.Path, "projects");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }
}
