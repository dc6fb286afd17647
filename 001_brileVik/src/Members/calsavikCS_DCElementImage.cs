/*
 * Image element that turns supplied image bytes into a paragraph holding an inline base64 img tag,
 * sized either by percentage or by pixel width. Each size setter zeroes the other setting, so the
 * one set last decides the style.
 */
using System;

namespace solsaFen.Members
{
    public class calsavikCS_DCElementImage : calsavikCS_DCElement
    {
        public enum enumOrientation { left,centre };


        private enumOrientation mOrientation;
        private int mSetWidth;
        private int mReducePerc;
        private string mImageName = "";


        public calsavikCS_DCElementImage(string inImageName, enumOrientation orientation = enumOrientation.centre)
        {
            mOrientation = orientation;
            mElementType = CALSAVIKEnumDCElementType.Image;
            mImageName = inImageName;
        }

        public int ReducePerc
        {
            get { return mReducePerc; }
            set {
                mReducePerc = value;
                mSetWidth = 0;
            }
        }


        public string ImageName
        {
            get { return mImageName; }
            set { mImageName = value; }
        }

        public int SetWidth
        {
            set
            {
                mSetWidth = value;
                mReducePerc = 0;
            }
        }

        /// <summary>
        /// The parameter holds raw bytes, and they are base64-encoded here.
        /// </summary>
        public string ImageString(byte[] ImgBase64)
        {
            string Img = Convert.ToBase64String(ImgBase64);

            // An empty image name gives an empty string, whatever bytes are passed in.
            if (mImageName == "")
            {
                return "";
            }

            string Style = "";
            // Percentage scales both dimensions; for example 50 gives
            // style="width:50%;height:50%;", while SetWidth 200 gives style="width:200px;". With
            // neither set, no style is written.
            if (mReducePerc > 0)
            {
                string w,h;
                w = mReducePerc.ToString() + "%;";
                h = mReducePerc.ToString() + "%;";
                Style = "style=\"width:" + w + "height:" + h + "\"";
            }
            else if (mSetWidth > 0)
            {
                string w;
                w = mSetWidth.ToString() + "px;";
                Style = "style=\"width:" + w + "\"";
            }

            return "<p>"+"<img src = \"data:image/bmp;base64," + Img + "\"" + Style + ">" + "</p>\n";
        }   
    }
}
