//#################################################################
// The following is here to make sure all nuget packages are downloaded
//#################################################################
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Forms;
using Plugin.Messaging;
using solsaFen;

//#################################################################

namespace designIT_Mobile.Helpers
{
    /// <summary>
    /// Has no members and does nothing; the using directives above are the reason the file exists.
    /// </summary>
    class Dummy
    {
        public Dummy()
        {
        }
    }
}
