/*
 * Pairs a file name with a flag for whether it has been downloaded; the constructor sets both, and
 * both stay writable.
 */
using System;

namespace designIT_Mobile.Models
{
    public class DownLoadFileStatus
    {
        public string FileName { get; set; }
        public bool  DownLoaded { get; set; }
       
        public DownLoadFileStatus(string filename, Boolean downloaded)
        {
            {
                var withBlock = this;
                withBlock.FileName = filename;
                withBlock.DownLoaded = downloaded;
            }
        }
    }
}
