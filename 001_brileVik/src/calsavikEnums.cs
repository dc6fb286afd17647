/*
 * Declares the plain enumerations the engineering classes share. Unless a member is given a value,
 * members are numbered from 0 in declared order, so the first member is the default of any unset
 * field, and inserting a member shifts every later number wherever numbers rather than names are
 * stored.
 */
namespace solsaFen
{
    // The enumerations shared by the engineering classes. Where a value is read from the
    // embedded data with Enum.Parse, the member names are the ones the data carries.
    public enum calsavikEnum_GLTAAServiceabilityCriteria
    {
        /// <summary>
        /// ToAS1720 has the same value as AS1720, so they compare equal and parsing either name
        /// gives one value; ToString of that value may return either name.
        /// </summary>
        AS1720, GLTAACriteria, ToAS1720 = AS1720
    }

    public enum calsavikEnum_GLTAAServiceClass
    {
        ServiceClass12, ServiceClass3
    }

    public enum calsavikEnumActionEffect
    {
        BendingAndCompression, TensionAndShear
    }

    public enum calsavikEnumActionEffectply
    {
        BendingAndshear, Compression
    }

    public enum calsavikEnumActionTypes
    {
        DeadLoad, LiveLoad, SnowLoad, WindLoad
    }

    public enum calsavikEnumAlignment
    {
        center, left, right, topleft
    }

    public enum calsavikEnumAppliedDeflectionCriteria
    {
        AS1720, GLTAACriteria
    }

    public enum calsavikEnumBracketState
    {
        /// <summary>
        /// The only member, so the default value 0 of any field of this type is Failed.
        /// </summary>
        Failed
    }

    public enum calsavikEnumCountry
    {
        Australia, NewZealand
    }

    public enum calsavikEnumCrossSection
    {
        /// <summary>
        /// Only two values exist: Timber, SolidSection, Regular, OpenWeb and MasterDFL all equal
        /// Solid (0) and IBeam equals iJoist (1), so a switch can hold just one case per value and
        /// ToString of 0 may return any of the Solid names.
        /// </summary>
        Solid, iJoist, Timber = Solid, SolidSection = Solid, Regular = Solid, OpenWeb = Solid, MasterDFL = Solid,
        IBeam = iJoist
    }

    public enum CALSAVIKEnumDCBorders
    {
        none
    }

    public enum CALSAVIKEnumDCElementType
    {
        Header, Heading1, Heading2, Image, ImageBase64, Line, Paragraph, Table, Text
    }

    public enum CALSAVIKEnumDCFormat
    {
        Bold, Normal, Underline
    }

    public enum calsavikEnumFastener
    {
        /// <summary>
        /// NotAssigned is 0, so a fastener field left unset reads as NotAssigned rather than as a
        /// fastener size.
        /// </summary>
        NotAssigned, dia2_8Nail, dia3_15Nail, dia3_35Nail, dia3_75Nail, screw_10G, screw_12G, screw_14G
    }

    public enum calsavikEnumFastenerType
    {
        Nails, Screws
    }

    public enum calsavikEnumJointGroups
    {
        J1, J2, J3, J4, J5, J6, JD1, JD2, JD3, JD4, JD5, JD6
    }

    public enum calsavikEnumLoadCaseEquation
    {
        /// <summary>
        /// Numbering starts at 1 so each suffix equals its value, e.g. Wind6 is 6 and AlpineSnow8
        /// is 8; 0 names no member, so a default value of this type matches none.
        /// </summary>
        DeadLoadInclFloor1 = 1, DeadLoad2, LiveLoadUniform3, LiveLoadConcentrated4, FloorFlexibility5, Wind6,
        SubAlpineSnow7, AlpineSnow8
    }

    public enum calsavikEnumLoadCases
    {
        /// <summary>
        /// Unnumbered, so values run from 0 in listed order: ActionCombination is 0 and Generic is
        /// 16, and digits in names are not values, DynamicDeflection5 being 12.
        /// </summary>
        ActionCombination, CantileverALiveLoad, CantileverAStrength, CantileverBLiveLoad,
        CantileverBStrength, DeadLoadDeflection, DeadLoadDeflection1, DeadLoadDeflection2,
        DeadLoadDeflection_ForRoof, DeadLoadStrength, DeadLoadStrength_ForRoof,
        DeadLoadWindDeflection_ForRoof, DynamicDeflection5, DynamicPointLoad, DynamicPointLoadMidSpan,
        Fascia, Generic, LiveLoadDeflection, LiveLoadDeflection3, LiveLoadDeflection4,
        LiveLoadDeflection_ForRoof, LiveLoadMax_End_Spans, NewZealandServiceability,
        PointLoadDeadLiveLoadFloorStrength, PointLoadDeadLiveLoadRoofStrength,
        PointLoadDeadLiveLoadRoofStrength_ForRoof, PointLoadDeadLiveLoadRoofStrength_ForRoofBeams,
        PointLoadDeadLoadDeflection, PointLoadDeadLoadDeflection_ForRoofBeams, PointLoadDeadLoadStrength,
        PointLoadDeadLoadStrength_ForRoofBeams, PointLoadDeadLoadWindDown, PointLoadDeadLoadWindDown_ForRoof,
        PointLoadDeadLoadWindDown_ForRoofBeams, PointLoadDeadLoadWindUp, PointLoadDeadLoadWindUp_ForRoof,
        PointLoadDeadLoadWindUp_ForRoofBeams, PointLoadFloorLiveLoad, PointLoadLiveLoadHole, PointLoadOHDefl,
        PointLoadOHDefl_ForRoof, PointLoadOHStrength, PointLoadOHStrength_ForRoof, PointLoadRoofLiveLoad,
        PointLoadRoofLiveLoad_ForRoof, PointLoadRoofLiveLoad_ForRoofBeams, ShearPointLoad,
        SnowLoadDeflectionAlpine8, SnowLoadDeflectionSubAlpine7, SnowServiceability,
        SnowServiceability_ForRoof, SnowServiceability_ForRoofBeams, SnowStrength, SnowStrength_ForRoof,
        SnowStrength_ForRoofBeams, Strength1, Strength2, Strength2_ForRoof, StrengthPointLoad,
        StrengthPointLoad_ForRoof, Uplift, WindLoadDeflection6
    }

    public enum calsavikEnumLoadCasetype
    {
        /// <summary>
        /// Strength is 0 and so the default; the engineered analysis passes the chosen member on to
        /// the generic load case.
        /// </summary>
        Strength, Serviceability, Serviceability_LongTerm
    }

    public enum calsavikEnumMaterialCategory
    {
        Timber, EWP, Glulam, Plywood, OSB
    }

    public enum calsavikEnumMaterialSubCategory
    {
        /// <summary>
        /// EWP and Glulam also appear in calsavikEnumMaterialCategory with other numbers (EWP is 1
        /// there and 3 here), so converting between the two types must go by name, not by casting.
        /// </summary>
        NoSubCategory, SeasonedSoftwood, SeasonedHardwood, EWP, Glulam
    }

    public enum calsavikEnumMemberCategory
    {
        Girt, Purlin
    }

    public enum calsavikEnumMountType
    {
        FullDepth, PartialDepth, TopMount
    }

    public enum calsavikEnumReactionLoadCase
    {
        /// <summary>
        /// Numbered from 1 like the load case equations: WindOnly7 is 7, and 0 names no member.
        /// </summary>
        DeadLoadOnly1 = 1, DeadAndLiveLoadFloor2, DeadAndLiveLoadOther3, DeadAndSnowLoad4, DeadAndWindDown5,
        DeadAndWindUp6, WindOnly7
    }

    public enum calsavikEnumRestraintOrientation
    {
        none, Top, Bottom, Both
    }

    public enum calsavikEnumRestraintType
    {
        None, Continuous, Discrete, Tortional
    }

    public enum calsavikEnumScreenNames
    {
        /// <summary>
        /// Names mix upper and lower case and Enum.Parse without ignoreCase matches them exactly,
        /// so CalcIt and CALCIT differ; members appended after dIT6 leave earlier values unchanged.
        /// </summary>
        ASTUDJAMBSTUDLOWER, ASTUDJAMBSTUDUPPER, ASTUDPOINTLOADLOWER, ASTUDPOINTLOADUPPER, ASTUDPOSTLOWER,
        ASTUDPOSTUPPER, BEARERNOLOAD, BEARERNOLOAD_COMM, BEARERSINGLEUPPER, BEARERTWOSTOREY,
        BEARERTWOSTOREYINTERNAL, Bearers, CARPORTBEAMS, CARPORTPURLINS, CEILINGJOISTS, COUNTERBEAMS, CalcIt,
        DECKJOIST, DECK_EDGE_JOISTS, ENG_BEARER, ENG_JOIST, FLOORJOISTNOLOAD, FLOORJOISTNOLOAD_COMM,
        FLOORJOISTPARALLELLB, FLOORJOIST_HOLES, HANGINGBEAMS, HIP, HIPUP, IJOISTBLOCKING, INTERBEAM, Joists,
        LAYITOUT_BEAM, LAYITOUT_JOIST, LAYITOUT_RAFTER, LINTEL, LINTELCANTGABLE, LINTELCANTHIP, LINTELGIRD,
        LINTELLOADBEARING, LINTELSTRUTTINGBEAM, PITCHINGBEAMS, PLYFLOOR, POLEBEARERNOLOAD,
        POLEBEARERSINGLEUPPER, Posts, RAFTER, RIDGEBEAM, ROOFBEAMBRESSUMER, STRUTTINGBEAM, STRUTTINGBEAMUB,
        STRUTTINGBEAMUC, STUD, STUDFLW, SUSPENDEDFORMWORK, SUSPENDEDSLAB, Stairs, TRIMMINGBEAM,
        TRIMMINGJOIST, UNDERPURLINS, VERANDAHBEAMS, WINDBEAM, WP_BOTTOM_LOWER, WP_BOTTOM_SINGLE,
        WP_TOP_LOWER, WP_TOP_SINGLE, BEARER_LINTEL_FLW, JAMBSTUD_LINTEL, SCR_DLG_CONCENTRATED, SIMPLE_DECK4,
        dIT6
    }

    public enum calsavikEnumSpanType
    {
        Single, Continuous
    }

    public enum calsavikEnumSupportType
    {
        EndSupport, IntermediateSupport, Horizontal
    }

    public enum calsavikEnumSystem
    {
        None, designIT, designITCommercial, layITout
    }

    public enum calsavikEnumTCCConnectionType
    {
        RectangularBottom, TriangularBirdsmouth, UnnotchedSFS
    }

    public enum calsavikEnumTestOptions
    {
        DoingStrength, DoingDeflection, DoingLiveLoad, Dynamic_PointLoad_DOWN, LUDSC
    }

    public enum calsavikEnumUseAs
    {
        Beam, FloorJoist, Lintel
    }
}
