/*
 * Wraps raw image bytes as a document element and renders them inline as an HTML img tag whose
 * source is a base64 data URI, optionally with a width.
 */
using System;

namespace solsaFen.Members
{
    public class calsavikCS_DCElementBase64Image : calsavikCS_DCElement
    {
        private byte[] mImageBytes;

        public calsavikCS_DCElementBase64Image(byte[] bytes) 
        {
            mImageBytes = bytes;
            mElementType = CALSAVIKEnumDCElementType.ImageBase64;
        }
         

        public string Base64Image()
        {
            string Img = Convert.ToBase64String(mImageBytes);
            return "<img src=\"data:image/bmp;base64," + Img + "\">";
        }

        /// <summary>
        /// The width is written as a bare number, so 300 gives Width="300".
        /// </summary>
        public string Base64Image(int wid)
        {
            string Img = Convert.ToBase64String(mImageBytes);
            return "<img src=\"data:image/bmp;base64," + Img + "\" Width=\"" + wid.ToString() +"\">";
        }
    }
}
