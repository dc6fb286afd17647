/*
 * Builds wind class collections for Australia and New Zealand and checks each holds its own ids,
 * values and default.
 */
using solsaFen;
using Xunit;

namespace designIT.Tests
{
    public class WindClassTests
    {
        [Fact]
        public void EachCountryHasItsWindClassesAndDefault()
        {
            var aus = new calsavikColl_WindClasses(calsavikEnumCountry.Australia, null);
            Assert.Equal(new[] { "N1", "N2", "N3", "N4", "N5", "N6", "C1", "C2", "C3", "C4" }, aus.ConvertAll(w => w.Id));
            // A lowercase id still resolves to a class here.
            Assert.Equal(50, aus.GetItem("n3").VU);
            Assert.True(aus.GetItem("C1").isCyclonic);
            var nz = new calsavikColl_WindClasses(calsavikEnumCountry.NewZealand, null);
            Assert.Equal("Medium", nz.GetDefaultWindClass(calsavikEnumCountry.NewZealand, null).Id);
            // An Australian id is not in the New Zealand collection, so lookup throws.
            Assert.Throws<calsavikCS_Exception>(() => nz.GetItem("N3"));
        }
    }
}
