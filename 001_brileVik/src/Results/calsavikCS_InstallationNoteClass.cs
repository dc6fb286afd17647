using System;
using System.Collections.Generic;
using Newtonsoft.Json;

//A class used as a template to contain information pertaining to Installation Notes


namespace solsaFen.Results
{
    public class calsavikCS_InstallationNote
    {
        private string mProduct;
        private bool mInMenu;
        private List<string> mSubNotes;
        /// <summary>
        /// These default to "", so Caption, ToString and the Pretty* getters do not meet null
        /// unless null is assigned. Product and Group start as null.
        /// </summary>
        private string mShortText = "";
        private string mImageName = "";
        private string mUniqueID = "";
        private string mNoteID = "";
        private string mCaption = "";


        /// <summary>
        /// Splits a comma separated string into the sub notes
        /// </summary>
        internal string SetSubNotes { set
            { 
                string[] Splitarr;

                // Split without a comma already yields a one-element array, so both branches give
                // the same list. Pieces are not trimmed and empty pieces are kept ("a,,b" gives
                // three). A null value throws.
                if (value.Contains(((char)44).ToString()))
                {
                    Splitarr = value.Split((char)44);
                }
                else
                {
                    Splitarr = new string[1] { value };
                }

            // Each assignment replaces the previous list rather than appending to it.
            mSubNotes = new List<string>(Splitarr);
            
            } }

        public string Group { get; set; }



        [JsonIgnore]
        public System.Collections.Generic.List<string> GroupList
        {

            get
            {

                // This function generates a list based on the concatenated values in Group

                List <string> ret = new List<string>();

                // Group has no default, so this throws while it is still null. An empty Group
                // gives an empty list. "a," gives "a" and "", untrimmed.
                if (Group.Contains(","))
                {

                    foreach (string _v in Group.Split(','))
                    {
                        ret.Add(_v);
                    }

                }

                else if (Group.Length > 0)
                {
                    ret.Add(Group);
                }

                return ret;

            }

        }


        public List<string> SubNotes
        {
            get { return mSubNotes; }
            set { mSubNotes = value; }
        }

        /// <summary>
        /// UniqueID is used for Combo Items and when identifying a unique note
        /// </summary>
        public string UniqueID
        {

            get { return mUniqueID; }
            set { mUniqueID = value; }
        }

        /// <summary>
        /// Prefix text i.e "REF Below table X2.1.5"... Action Required
        /// </summary>
        public string NoteID
        {
            get { return mNoteID; }
            set { mNoteID = value; }
        }

        public string Product
        {
            get { return mProduct; }
            set { mProduct = value; }
        }

        /// <summary>
        /// Shorttext (MasterString in SQL tables) is the primary trigger for generating a "issue" or "Baloon" 
        /// any sucessful match blow will also move the note to Notes.
        /// </summary>
        public string ShortText
        {
            get { return mShortText; }
            set { mShortText = value; }
        }

        /// <summary>
        /// Name of the image associated with the note
        /// </summary>
        public string ImageName
        {
            get { return mImageName; }
            set { mImageName = value; }
        }

        public string Caption
        {
            get { return mCaption; }
            set { mCaption = value; }
        }

        /// <summary>
        /// Installation notes will be collectively show as a dropdown in the ribbon section
        /// </summary>
        public bool InMenu
        {
            get { return mInMenu; }
            set { mInMenu = value; }
        }


        /// <summary>
        /// Caption normally has a prefix, i.e. "Detail R6 - Framing Anchor";
        /// this returns the prefix only, e.g. "Detail R6".
        /// </summary>
        public string PrettyNoteID
        {
            get
            {
                string ret = "";
                // The first dash splits the caption. The character just before it is dropped as
                // well as the dash, so "Detail R6 - Framing Anchor" gives "Detail R6". Captions
                // not starting with "Detail" are returned whole.
                if (Caption.ToUpper().StartsWith("DETAIL") & Caption.Contains("-"))
                {
                    int _a = Caption.IndexOf("-", StringComparison.OrdinalIgnoreCase);
                    if (_a >= 0)
                    {
                        ret = Caption.Substring(0, _a - 1);
                    }
                }
                else
                {
                    ret = Caption;
                }
                return ret.Trim();

            }
        }

        /// <summary>
        /// Returns the part of a "Detail" caption after the prefix, e.g. "Framing Anchor".
        /// </summary>
        public string PrettyCaption
        {
            get
            {
                string ret = "";
                // Unlike PrettyNoteID, captions that are not "Detail ... - ..." yield "" here.
                // "Detail R6 - Framing Anchor" gives "Framing Anchor".
                if (Caption.ToUpper().StartsWith("DETAIL") & Caption.Contains("-"))
                {
                    int _a = Caption.IndexOf("-", StringComparison.OrdinalIgnoreCase);
                    if (_a >= 0)
                    {
                        ret = Caption.Substring(_a + 1);
                    }
                }
                return ret.Trim();

            }
        }



        /// <summary>
        /// Constructor with the Shorttext trigger.
        /// </summary>
        /// <param name="NoteString"></param>
        public calsavikCS_InstallationNote(string NoteString) : this()
        {

            this.ShortText = NoteString;


        }


        public calsavikCS_InstallationNote()
        {
        }

        public override string ToString()
        {
            return mNoteID;
        }
        /// <summary>
        /// Returns a shallow copy of this note.
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        public calsavikCS_InstallationNote Clone()
        {
            // The SubNotes list is shared, so editing it through the clone also changes the
            // original.
            return (calsavikCS_InstallationNote)MemberwiseClone();
        }
    }
}
