/*
 * Holds the design-certificate settings for one field: whether it appears, its text, its format,
 * an alternate value and an ID. An instance is built either by parsing a tilde-separated string or
 * from explicit values, and Clone gives a shallow copy.
 */
using System;

namespace solsaFen.Members
{
    public class calsavikCS_DesignCertFieldData
    {
        private string mDesignCertText = "";
        private string mDesignCertFormat = "";
        private string mAlternateValue = "";
        string mID;
        bool mShowInDesignCert;

        public calsavikCS_DesignCertFieldData Clone()
        {
            // MemberwiseClone copies every field, and strings are immutable, so the copy can be
            // edited without affecting the source.
            return (calsavikCS_DesignCertFieldData)MemberwiseClone();
        }

        private calsavikCS_DesignCertFieldData()
        {
        }

        public calsavikCS_DesignCertFieldData(string DCData)
        {
            // Input without "~" leaves every default in place: not shown, empty strings and a null
            // ID. A null DCData throws NullReferenceException here. This constructor never sets
            // mID.
            if (DCData.Contains("~"))
            {
                string[] Fields = DCData.Split('~');
                // Any first field other than "0" or empty turns display on. For example,
                // "1~Beam~0.0~N/A" gives text "Beam", format "0.0" and alternate "N/A", while
                // "0~Beam" keeps the text empty.
                if (Fields[0] == "0" || Fields[0] == "")
                    mShowInDesignCert = false;
                else
                {
                    mShowInDesignCert = true;
                    if (Fields.Length > 1)
                        mDesignCertText = Fields[1];
                    if (Fields.Length > 2)
                        mDesignCertFormat = Fields[2];
                    if (Fields.Length > 3)
                        mAlternateValue = Fields[3];
                }
            }
        }

        public calsavikCS_DesignCertFieldData(string inID, string inFormat, string inText, bool inShowInReport, string inAlternateValue)
        {
            mID = inID;
            mDesignCertFormat = inFormat;
            mDesignCertText = inText;
            mShowInDesignCert = inShowInReport;
            mAlternateValue = inAlternateValue;
        }

        public string AlternateValue
        {
            get { return mAlternateValue; }
            set { mAlternateValue = value; }
        }

        public string DesignCertFormat
        {
            get { return mDesignCertFormat; }
            set { mDesignCertFormat = value; }
        }

        public string DesignCertText
        {
            get { return mDesignCertText; }
            set { mDesignCertText = value; }
        }

        public string ID
        {
            get { return mID; }
            set { mID = value; }
        }

        public bool ShowInDesignCertificate
        {
            get { return mShowInDesignCert; }
            set { mShowInDesignCert = value; }
        }
    }
}
