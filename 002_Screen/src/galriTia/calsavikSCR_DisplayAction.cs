using System;

namespace galriTia
{
    public class calsavikSCR_DisplayAction
    {
        //either internal charm number like "3.1.16" or standard charm title
        //  "volumeCalculation".  It may be possible to use either, but at the
        //  moment, only charm numbers are used.
        private string mID;
        //caption that will appear on screens
        private string mCaption;
        //path of image file to load into picture box upon loading the screen
        private string[] mFilePaths;
        //character to be appended to the filename of the file as given in
        //  db_navigate.xml prior to the period and the suffix, or "" if not used
        //for example, if image file is given in db_navigate.xml as "act12.jpg" and
        //  ImagePathModifier is "m", then AlternateFilePaths will
        //  be "act12m.jpg"
        private string[] mAltFilePaths;
        //list of the "id" properties of the actions that should be displayed in
        //  the browser if the user clicks on a button on this screen
        private string[] mChildActions;

        //object for calculator functionality
        private calsavikSCR_InputFieldCollection mInputFieldCalculator;

        //whether clicking "calculate" the second time should have no effect
        private bool mNoActionOnCalc;

        public string ID { get { return mID; } }

        public bool NoActionOnCalc { get { return mNoActionOnCalc; } }

        //default constructor
        // arguments:
        //  1) permanent internal id
        //  2) caption to be displayed in figure number field
        //  3) path of image file to show in picture box
        //  4) id's of actions to be displayed in browser menu
        //  5) objInputFieldCalc: if this object is nothing, this is not an input
        //      field screen, so the attribute mInputFieldCalculator = nothing.  if
        //      this object is not nothing, this is an input field screen with an 
        //      input field calculator, so the attribute is instantiated
        //  6) bNoActionOnCalc: whether clicking "calculate" the second time
        //      should have no effect
        //  7) ImagePathModifier: optional modifier (a letter) that can be appended
        //      to picture path when being loaded in the second pass
        public calsavikSCR_DisplayAction(string sID, string sCaption, string[] sFilePaths,
                string[] arChildActionIDs, calsavikSCR_InputFieldCollection objInputFieldCalc,
                bool bNoActionOnCalc, string ImagePathModifier)
        {
            mID = sID;
            mCaption = sCaption;
            mFilePaths = sFilePaths;
            mChildActions = arChildActionIDs;
            mInputFieldCalculator = objInputFieldCalc;
            mNoActionOnCalc = bNoActionOnCalc;

            // Always sized to match mFilePaths, so both arrays share indices. With an empty
            // modifier, every entry stays null rather than falling back to the plain path. A null
            // sFilePaths throws NullReferenceException here.
            mAltFilePaths = new string[mFilePaths.Length];
            // A null modifier passes this test, and concatenating null adds nothing, so each
            // alternate path equals its original.
            if (ImagePathModifier != "")
            {
                //e.g. "act12.jpg" -> "act12m.jpg"
                int k;
                string[] buildingBlocks;
                for (k = 0; k < mFilePaths.Length; k++)
                {
                    // Only the first two pieces are used. A path without a period throws
                    // IndexOutOfRangeException. A path with more periods keeps only the text up to
                    // the second one, e.g. "img.v2.jpg" with "m" gives "imgm.v2".
                    buildingBlocks = mFilePaths[k].Split('.');
                    mAltFilePaths[k] = buildingBlocks[0] + ImagePathModifier
                            + "." + buildingBlocks[1];
                }
            }
        }

        public string Caption
        {
            get
            { return mCaption; }
        }

        /// <summary>
        /// The stored array is returned, not a copy, so changes a caller makes are seen by this
        /// object.
        /// </summary>
        public string[] FilePaths
        {
            get
            { return mFilePaths; }
        }

        public string[] AlternateFilePaths
        {
            get
            { return mAltFilePaths; }
        }

        public string[] ChildActions
        {
            get
            { return mChildActions; }
        }

        public calsavikSCR_InputFieldCollection InputFieldCalculator
        {
            get
            { return mInputFieldCalculator; }
        }
    }

}
