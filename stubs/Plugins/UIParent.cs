// Stand-in for MSAL 2.x's Microsoft.Identity.Client.UIParent (no served MSAL version has it): the parent of
// the sign-in window. The app only declares a static field of this type; there is no sign-in on this machine.
namespace Microsoft.Identity.Client
{
    public sealed class UIParent
    {
    }
}
