using galriTia;
using designIT_Mobile.CustomControls;

using Xamarin.Forms;

/// <summary>
/// I don'think this is used anymore, Its usefull if you want ot get quick access to a vontrol as apoosed too naing them via the Corvisponding dictonary
/// </summary>
namespace designIT_Mobile.Models
{
    public class InpFldXrefItem
    {

        /// <summary>
        /// Name starts non-null, but the constructor overwrites it with whatever is passed.
        /// </summary>
        public string Name { get; set; } = "";
        public chhRelativeLayout Container { get; set; }
        public View ViewFld { get; set; }
        public Label ErrorLabel { get; set; }
        public calsavikLabel FieldLabel { get; set; }
        public calsavikSCR_InputField InpFld { get; set; }

        /// <summary>
        /// FieldLabel is not a constructor argument and stays null until assigned; ErrorLabel may
        /// be omitted and is then null.
        /// </summary>
        public InpFldXrefItem(string inName, chhRelativeLayout inContainer, View inViewFld, calsavikSCR_InputField inInpFld, Label inErrorLabel = null)
        {
            {
                var withBlock = this;
                withBlock.Name = inName;
                withBlock.Container = inContainer;
                withBlock.ViewFld = inViewFld;
                withBlock.InpFld = inInpFld;
                withBlock.ErrorLabel = inErrorLabel;
            }
        }

    }
}
