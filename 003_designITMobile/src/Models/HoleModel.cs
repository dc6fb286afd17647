/*
 * Extends calsavikMemberHole with a design status that drives display: HasError, MessageColor and
 * MessageVisible all derive from HoleStatus, and ResetStatus returns a hole to the undesigned
 * state.
 */
using System;
using solsaFen;
using Xamarin.Forms;

namespace designIT_Mobile.Models
{
    public class HoleModel : calsavikMemberHole
    {
        /// <summary>
        /// Zero is also the enum default, so a new HoleModel starts as notDesigned.
        /// </summary>
        public enum eHoleStatus
        {
            notDesigned = 0,
            Failed = 1,
            Ok = 2
        }

        public eHoleStatus HoleStatus { get; set; }

        public HoleModel(int CentrePosition, calsavikEnumHoleShape HoleShape, int HeightDiameter, int Width) : base(CentrePosition, HoleShape, HeightDiameter, Width)
        {
        }

        /// <summary>
        /// Copy constructor: the geometry goes through the base constructor, then status, error
        /// message and label are copied.
        /// </summary>
        public HoleModel(HoleModel Orig) : base(Orig.CentrePosition, Orig.HoleShape, Orig.HeightDiameter, Orig.Width)
        {
            HoleStatus = Orig.HoleStatus;
            HoleErrorMessage = Orig.HoleErrorMessage;
            HoleLabel = Orig.HoleLabel;
        }
        public HoleModel()
        {
        }
        public Boolean HasError
        {
            get { return (HoleStatus == eHoleStatus.Failed); }
        }
        /// <summary>
        /// Orange for notDesigned or any unlisted value, red for Failed, green for Ok.
        /// </summary>
        public Color MessageColor
        {
            get
            {
                Color hbc = Color.Orange;
                switch (HoleStatus)
                {
                    case eHoleStatus.Failed:
                        hbc = Color.Red;
                        break;
                    case eHoleStatus.Ok:
                        hbc = Color.Green;
                        break;
                }
                return hbc;
            }
        }
        public void ResetStatus()
        {
            HoleErrorMessage = "Not designed";
            HoleStatus = eHoleStatus.notDesigned;
        }
        public Boolean MessageVisible
        {
            // Right after ResetStatus this is false even though the message is set, because the
            // status is notDesigned.
            get { return !string.IsNullOrEmpty(HoleErrorMessage) & (HoleStatus != eHoleStatus.notDesigned); }
        }
    }
}
