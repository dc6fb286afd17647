using Xunit;

namespace designIT.Tests
{
    public class AppJobTests
    {
        [Fact]
        public void TheLicenceMustBeAcceptedThenAFirstRunAsksForTheDefaultsBeforeTheMainMenu()
        {
            var phone = new PhoneSession();
            string shown = phone.Run("tap Decline\nanswer OK\n" + PhoneSession.FirstRun);
            Assert.StartsWith("==== Licence agreement ====", shown);
            Assert.Contains("can only be used once its licence agreement is accepted", shown);
            Assert.Contains("==== Default settings ====", shown);
            Assert.Contains("picker (cmbWind) Wind class", shown);
            Assert.Contains("==== RegistrationForm ====", shown);
            Assert.EndsWith("[SETTINGS]\n> quit\n", shown.Replace("\r", ""));

            // the defaults are kept: the next start goes from the licence to the main menu
            string again = phone.Run("tap Accept\n");
            Assert.DoesNotContain("Default settings", again);
            Assert.Contains("[FLOOR JOISTS]", again);
        }

        [Fact]
        public void AFloorJoistIsDesignedFromThePhoneMenu()
        {
            var phone = new PhoneSession();
            string shown = phone.Run(PhoneSession.FirstRun + "tap FLOOR JOISTS\ntap Supporting floor loads only\ntap ( ) #1\n"
                + "type Span (m) = 3.6\npick Floor live load = 1.5\ntap Calculate\n");
            Assert.Contains("==== Calculation results ====", shown);
            Assert.Matches(@"  - \d+ x 45 SG8", shown);
        }
    }
}
