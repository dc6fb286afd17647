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

        private const string DesignAFloorJoist = "tap FLOOR JOISTS\ntap Supporting floor loads only\ntap ( ) #1\n"
            + "type Span (m) = 3.6\npick Floor live load = 1.5\ntap Calculate\n";

        [Fact]
        public void AFloorJoistIsDesignedFromThePhoneMenu()
        {
            var phone = new PhoneSession();
            string shown = phone.Run(PhoneSession.FirstRun + DesignAFloorJoist);
            Assert.Contains("==== Calculation results ====", shown);
            Assert.Matches(@"  - \d+ x 45 SG8", shown);
        }

        [Fact]
        public void AProjectWithItsMemberAndCertificateIsSavedAndOpenedAgain()
        {
            var phone = new PhoneSession();
            string saved = phone.Run(PhoneSession.FirstRun + DesignAFloorJoist + "tap x 45 SG8\ntap btnAdd\nanswer Go to project\n"
                + "tap projects.png\ntype txtProjectName = House A\ntap Certificate\ntap Save as\ntap Save\nanswer On this device\n");
            Assert.Contains("A new project was started and the member added to it.", saved);
            Assert.Contains("DESIGN CERTIFICATE", saved);
            Assert.Contains("1. FJ1", saved);
            string file = System.IO.Path.Combine(phone.Home, "projects", "House A.dit");
            Assert.True(System.IO.File.Exists(file));

            string opened = phone.Run("tap Accept\ntap MANAGE PROJECTS\ntap File explorer\nanswer " + file + "\ntap Open\ntap projects.png\ntap Members\n");
            Assert.Contains("==== Project: House A ====", opened);
            Assert.Matches(@"  - FJ1 +\d+ x 45 SG8", opened);
        }
    }
}
