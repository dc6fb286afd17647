namespace galriTia
{
    /// <summary>
    /// Marker class: its assembly is the one that carries the pelveNo.Resources.StringsForAll resources.
    /// </summary>
    internal class calsavikSCR_Dummy
    {
    }

    /// <summary>
    /// The device the screens are built for; a phone first looks for the "_PHONE" variant of an action.
    /// </summary>
    public enum eTargetDevice
    {
        /// <summary>
        /// phone is the first member, so an unset eTargetDevice is phone.
        /// </summary>
        phone, tablet
    }

    /// <summary>
    /// The systems a screen can be offered in (ForSystem in dsScreens: DIT, DCF, PHN, TAB).
    /// </summary>
    public enum calsavikEnumSystems
    {
        DESIGNIT, DESIGNIT_COMMERCIAL, DESIGNIT_MOBILE, DESIGNIT_TABLET
    }

    /// <summary>
    /// The span type chosen on a screen; it selects the help action shown for the span fields.
    /// </summary>
    public enum calsavikSpanType
    {
        /// <summary>
        /// NotSet is the first member, so a span type that was never chosen reads as NotSet.
        /// </summary>
        NotSet, Single, Continuous, PlankSingleSpan, PlankContinuousSpan
    }
}
