namespace designIT_Mobile.Models
{
    // This one can be declared as usual
    // This one contains the required information to perform the DownLoad
    // The URL of the file, and to where the file shoudl be saved
    public class DownLoadItem
    {
        public string URL { get; set; }
        public string TargetFolder { get; set; }
        public string TargetFileName { get; set; }

        /// <summary>
        /// Arguments go URL, folder, file name; folder and file name are stored separately and
        /// never joined into a path here.
        /// </summary>
        public DownLoadItem(string inURL, string inTargetFolder, string intargetFileName)
        {
            {
                var withBlock = this;
                withBlock.URL = inURL;
                withBlock.TargetFileName = intargetFileName;
                withBlock.TargetFolder = inTargetFolder;
            }
        }
    }
}
