

/*
 * Carries option switches and overrides, where a section override of -1 is the default, along with
 * an alternative limit set and a custom user string.
 */
namespace solsaFen.Parameters
{
    public class calsavikCS_SpecialOptions
    {
    public bool CALSAVIKOption_ShowAllOutput { get; set; }
    public bool CALSAVIKOption_ShowAllSolid { get; set; }
    public int CALSAVIKOption_MaxSectionOverride { get; set; } = -1;
    public bool CALSAVIKOption_RunSpanTables { get; set; }
    public calsavikLimit CALSAVIKOption_AlternativeLimits { get; set; }
    public string CALSAVIKOption_CustomUser { get; set; } = "";

    }
}
