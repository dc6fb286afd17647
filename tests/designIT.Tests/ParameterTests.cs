/*
 * Checks parameter objects. These are the New Zealand snow zones, the ground snow loads derived
 * from zone and altitude, the roof-slope shape coefficient that calsavikMatrixSnowLoad applies,
 * and the deflection limits calsavikLimitCollection returns per member type, including the
 * override that special options supply.
 */
using solsaFen;
using solsaFen.Parameters;
using Xunit;

namespace designIT.Tests
{
    public class ParameterTests
    {
        [Fact]
        public void SnowZonesGiveGroundSnowLoadsThatRiseWithAltitude()
        {
            var zones = new calsavikColl_SnowZones(calsavikEnumCountry.NewZealand, null);
            // The zone list starts with "-". Looking up "N0", which is not among the listed names,
            // still yields a zero ground load.
            Assert.Equal(new[] { "-", "N1", "N2", "N3", "N4", "N5" }, zones.ConvertAll(z => z.SnowZone));
            Assert.Equal(0.0, zones.GetItem("N0").Ground_SnowLoad_Strength);

            var low = new calsavikCS_SnowLoad(calsavikEnumCountry.NewZealand, "N2", 300);
            var high = new calsavikCS_SnowLoad(calsavikEnumCountry.NewZealand, "N2", 1400);
            Assert.Equal(0.9, low.Ground_SnowLoad_Strength, 6);
            // At 1400 the N2 load is 0.9 + 0.2 * 10 = 2.9, against 0.9 at 300. The serviceability
            // value is 0.7 of the strength value.
            Assert.Equal(0.9 + 0.2 * 10, high.Ground_SnowLoad_Strength, 6);
            Assert.Equal(0.7 * high.Ground_SnowLoad_Strength, high.Ground_SnowLoad_Serviceability, 6);
            Assert.True(low.SubAlpine);
            Assert.False(high.SubAlpine);
            // The 1400 load is not SubAlpine, and on a 20 degree roof it counts as Alpine.
            Assert.Equal(calsavikCS_SnowLoad.calsavikEnumAlpineType.Alpine, new calsavikMatrixSnowLoad(calsavikEnumCountry.NewZealand, 20, high).AlpineInd);

            // roof shape coefficient: 0.8 to 30 degrees, nil from 60
            Assert.Equal(0.8 * 0.9, new calsavikMatrixSnowLoad(calsavikEnumCountry.NewZealand, 25, low).SnowLoadStrength, 6);
            // The ground load 0.9 is scaled by the slope coefficient: 0.8 at 25 degrees, 0.4 at 45
            // and nil at 60.
            Assert.Equal(0.4 * 0.9, new calsavikMatrixSnowLoad(calsavikEnumCountry.NewZealand, 45, low).SnowLoadStrength, 6);
            Assert.Equal(0.0, new calsavikMatrixSnowLoad(calsavikEnumCountry.NewZealand, 60, low).SnowLoadStrength, 6);
        }

        [Fact]
        public void LimitsDependOnTheMemberAndAreOverriddenByTheSpecialOptions()
        {
            // With null parameters the defaults for each member type come back. A floor gets ratio
            // 300 with limit 15, and a lintel gets limit 10.
            var floor = calsavikLimitCollection.GetLimitObject(null, calsavikLimitCollection.calsavikEnum_LimitName.Floor, null);
            Assert.Equal(300, floor.DeadLoadDeflectionRatio);
            Assert.Equal(15, floor.DeadLoadDeflectionLimit);
            Assert.Equal(2.0, floor.Dyn);
            var lintel = calsavikLimitCollection.GetLimitObject(null, calsavikLimitCollection.calsavikEnum_LimitName.Lintel, null);
            Assert.Equal(10, lintel.DeadLoadDeflectionLimit);
            Assert.Equal(3, lintel.SectionsCount);

            var custom = new calsavikLimit(400, 8, 200, 8);
            var parms = new solsaFen.Engineering_Simple.calsavikDesignITParameters();
            parms.CALSAVIKSpecialOptions.CALSAVIKOption_AlternativeLimits = custom;
            // Once AlternativeLimits is set in the special options, that very instance is returned
            // for a floor. Assert.Same checks it is not a copy.
            Assert.Same(custom, calsavikLimitCollection.GetLimitObject(parms, calsavikLimitCollection.calsavikEnum_LimitName.Floor, null));
        }
    }
}
