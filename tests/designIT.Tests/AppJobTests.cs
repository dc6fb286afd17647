/*
 * Drives the app end to end through PhoneSession scripts, one command per line (tap, type, pick,
 * answer, back, wait, toggle), and checks the text transcript each Run returns, which ends with a
 * "> quit" line. A session keeps its Home folder between runs. So a first run that accepts the
 * licence and sets the defaults lets later runs start with "tap Accept", and tests read
 * settings.json, saved projects and outbox files from there. Passing true to Run, together with
 * TabletFirstRun, drives the tablet menus instead of the phone ones. Transcripts are compared
 * after removing carriage returns, so the \n in expected text matches on any platform.
 */
using System.Linq;
using Xunit;

namespace designIT.Tests
{
    public class AppJobTests
    {
        [Fact]
        public void TheLicenceMustBeAcceptedThenAFirstRunAsksForTheDefaultsBeforeTheMainMenu()
        {
            var phone = new PhoneSession();
            // Declining is answered with OK before the FirstRun script, so one transcript holds
            // the refusal message as well as the first-run screens.
            string shown = phone.Run("tap Decline\nanswer OK\n" + PhoneSession.FirstRun);
            Assert.StartsWith("==== Licence agreement ====", shown);
            Assert.Contains("can only be used once its licence agreement is accepted", shown);
            Assert.Contains("==== Default settings ====", shown);
            Assert.Contains("picker (cmbWind) Wind class", shown);
            Assert.Contains("==== RegistrationForm ====", shown);
            // The first run stops on the main menu, whose last entry is SETTINGS, before the
            // session adds its quit line.
            Assert.EndsWith("[SETTINGS]\n> quit\n", shown.Replace("\r", ""));

            // the defaults are kept: the next start goes from the licence to the main menu
            string again = phone.Run("tap Accept\n");
            Assert.DoesNotContain("Default settings", again);
            Assert.Contains("[FLOOR JOISTS]", again);
        }

        [Fact]
        public void AnAustralianFirstRunKeepsTheRegionSnowAndGlulamDefaultsAndDesignsALintelUnderAWall()
        {
            var phone = new PhoneSession();
            // FirstRun is edited in place. The country becomes Australia, and the second Next
            // becomes picking the region, filling the snow sheet with AC and 1200, and tapping the
            // first and second ( ) options on the glulam sheet. If FirstRun stops containing these
            // substrings, Replace changes nothing and the later assertions fail.
            string shown = phone.Run(PhoneSession.FirstRun.Replace("New Zealand", "Australia").Replace("tap Next\ntap Next\n", "tap Next\npick cmbRegions = New South Wales\n"
                + "tap btnSnow\npick #1 = AC\ntype #1 = 1200\ntap Accept\ntap btnGlulam\ntap ( )\ntap ( ) #2\ntap Accept\ntap Next\n")
                + "tap LINTELS\ntap In lower storey\ntype Opening width (m) = 2.4\ntype Floor load width (m) = 2.4\n"
                + "pick Floor live load = 1.5 kPa/1.8 kN\ntype Roof load width (m) = 3\npick Roof type = Tile roof and ceiling\ntap Calculate\n");
            Assert.Contains("label: = 1.5 kPa", shown);
            Assert.Contains("label: Where the snow load exceeds the limits of the design tables, specific design is required.", shown);
            Assert.Contains("label (lblGlulamText): To GLTAA uniform design criteria, Service class 3", shown);
            // The Australian run lists MGP10 members as pieces/depth x 45, where the New Zealand
            // runs in the other tests list SG8.
            Assert.Matches(@"  - \d/\d+ x 45 MGP10", shown);
            Assert.DoesNotContain("ALERT", shown);
            // settings.json under Home holds what the first run saved. The region picked as New
            // South Wales is stored as NSW, and the snow sheet's two entries become one
            // comma-joined value, AC,1200.
            string settings = System.IO.File.ReadAllText(System.IO.Path.Combine(phone.Home, "settings.json"));
            foreach (string kept in new[] { "\"Country\": \"Australia\"", "\"ProjectRegion\": \"NSW\"", "\"ProjectSnowDetails\": \"AC,1200\"", "\"ProjectGlulamCriteria\": \"GLTAACriteria\"" })
                Assert.Contains(kept, settings);
        }

        /// <summary>
        /// Shared by two tests: a single 3.6 m floor joist under a 1.5 live load, taken from the
        /// main menu to its results.
        /// </summary>
        private const string DesignAFloorJoist = "tap FLOOR JOISTS\ntap Supporting floor loads only\n"
            + "type Span (m) = 3.6\npick Floor live load = 1.5\ntap Calculate\n";

        [Fact]
        public void AFloorJoistIsDesignedFromThePhoneMenu()
        {
            var phone = new PhoneSession();
            // Tapping a ratio opens its help and back returns to the results, so both help texts
            // land in the same transcript.
            string shown = phone.Run(PhoneSession.FirstRun + DesignAFloorJoist + "tap Rigidity ratio\nback\ntap Capacity ratio\n");
            Assert.Contains("==== Calculation results ====", shown);
            Assert.Matches(@"  - \d+ x 45 SG8", shown);
            // the ratios' help says what the results compute: least allowed over calculated, capacity over action
            Assert.Contains("rigidity ratio is the allowed deflection divided by the calculated deflection", shown);
            Assert.Contains("capacity ratio is the design capacity of the member divided by the design action effect", shown);
        }

        [Fact]
        public void ALowerStoreyLintelCarriesTheWallAboveItsCladdingAndHeight()
        {
            var phone = new PhoneSession();
            string shown = phone.Run(PhoneSession.FirstRun + "tap LINTELS\ntap In lower storey\ntype Opening width (m) = 2.4\ntype Floor load width (m) = 2.4\n"
                + "pick Floor live load = 1.5 kPa/1.8 kN\ntype Roof load width (m) = 3\npick Roof type = Light\ntap Calculate\nback\n"
                + "tap ( )\ntype Wall height (m) = 4.0\ntap Calculate\n");
            // light cladding, the default, is shown chosen; the heavy, taller wall leaves 3/290 x 45 a lower capacity ratio
            string screen = shown.Replace("\r", "");
            // IndexOf finds the first Calculate, so only the screens before any result are
            // searched for the chosen Light option. If that command is missing, Substring throws
            // and the test fails.
            Assert.Contains("[(o)]\nlabel: Light", screen.Substring(0, screen.IndexOf("> tap Calculate")));
            // Each Calculate lists the 3/290 x 45 member once, and the group takes the second
            // number on its row. So ratios[0] comes from the first calculation and ratios[1] from
            // the one with the 4.0 m wall.
            var ratios = System.Text.RegularExpressions.Regex.Matches(shown, @"  - 3/290 x 45 SG8 radiata pine  [\d.]+  ([\d.]+)");
            Assert.Equal(2, ratios.Count);
            Assert.True(double.Parse(ratios[1].Groups[1].Value) < double.Parse(ratios[0].Groups[1].Value));
        }

        [Fact]
        public void AProjectWithItsMemberAndCertificateIsSavedOpenedAgainAndDeleted()
        {
            var phone = new PhoneSession();
            // One run designs the joist, adds it to a new project, names it House A, shows its
            // certificate and saves it on the device; the two later runs reuse that saved file.
            string saved = phone.Run(PhoneSession.FirstRun + DesignAFloorJoist + "tap x 45 SG8\ntap btnAdd\nanswer Go to project\n"
                + "tap projects.png\ntype txtProjectName = House A\ntap Certificate\ntap Save as\ntap Save\nanswer On this device\n");
            Assert.Contains("A new project was started and the member added to it.", saved);
            Assert.Contains("DESIGN CERTIFICATE", saved);
            Assert.Contains("1. FJ1", saved);
            Assert.Contains("Assumed design density\n      < 500 kg/m³", saved.Replace("\r", ""));
            // Saving on the device writes the project name plus .dit under Home/projects, which
            // the next runs open and then delete.
            string file = System.IO.Path.Combine(phone.Home, "projects", "House A.dit");
            Assert.True(System.IO.File.Exists(file));

            // The file explorer's prompt is answered with the full path, so opening depends on the
            // file written by the previous run.
            string opened = phone.Run("tap Accept\ntap MANAGE PROJECTS\ntap File explorer\nanswer " + file + "\ntap Open\ntap projects.png\ntap Members\n");
            Assert.Contains("==== Project: House A ====", opened);
            Assert.Matches(@"  - FJ1 +\d+ x 45 SG8", opened);

            string deleted = phone.Run("tap Accept\ntap MANAGE PROJECTS\ntap House A.dit\ntap Delete\nanswer Yes\n");
            // The transcript keeps every screen, so the list holding House A.dit is the one shown
            // before Delete. The file check afterwards shows that answering Yes removed it.
            Assert.Contains("list (lstFiles): 1 items\n  - House A.dit", deleted.Replace("\r", ""));
            Assert.False(System.IO.File.Exists(file));
        }
    
        /// <summary>
        /// The calculator's spans and supports: one span of Span (mm) between two 90 mm supports, no overhangs, accepted.
        /// </summary>
        private static string EnterOneSpan(int Span)
        {
            // Support 1 + L 1 + Support 2 gives the beam length the calculator reports: 90 + 4800
            // + 90 = 4980 mm, and 90 + 3600 + 90 = 3780 mm. These are the end values the load
            // tests use for loads over the whole joist.
            return "tap Edit #1\ntype Support 1 (mm) = 90\ntype Support 2 (mm) = 90\ntype Overhang A (mm) #1 = 0\ntype L 1 (mm) #2 = " + Span
                + "\ntype Overhang B (mm) #3 = 0\ntap Accept\n";
        }

        /// <summary>
        /// The capacity ratios of the calculator's results, in the order they were shown.
        /// </summary>
        private static double[] CapacityRatios(string shown)
        {
            // The capacity ratio is the second label after each Overhang B label, so every
            // Calculate in a script adds one entry. The pattern needs \n line ends, so callers
            // pass transcripts with \r removed.
            return System.Text.RegularExpressions.Regex.Matches(shown, @"label: Overhang B\nlabel: [\d.]+\nlabel: ([\d.]+)\n")
                .Select(ratio => double.Parse(ratio.Groups[1].Value)).ToArray();
        }

        [Fact]
        public void TheJoistAndHoleCalculatorAnalysesTheSpansAndRefusesAWebHoleNearTheSupport()
        {
            var phone = new PhoneSession();
            // Two 140 mm holes are added at 1500 mm and 1000 mm along the 4800 mm span. The script
            // ends there, so the transcript closes on the hole list.
            string shown = phone.Run(PhoneSession.FirstRun + "tap JOIST & HOLE CALCULATOR\npick Section = HJ240 90\n" + EnterOneSpan(4800)
                + "tap Calculate\ntap Include holes\n"
                + "type txtHgt = 140\ntype txtPosition = 1500\ntap btnAdd\ntype txtHgt = 140\ntype txtPosition = 1000\ntap btnAdd\n");
            Assert.Contains("Beam length: 4980 mm, 1 span", shown);
            Assert.Contains("==== CalcResultsPage ====", shown);
            // the hole nearer the support carries more shear than the web left beside it can take
            Assert.EndsWith("  - Circular  Hole does not meet design criteria\n    [Redesign]\n    [Delete]\n  - Circular  Hole meets design criteria\n"
                + "    [Redesign]\n    [Delete]\n[Create a new project and add this member] (btnAddToProject) (disabled)\n> quit\n", shown.Replace("\r", ""));
        }

        [Fact]
        public void TheCalculatorsLiveLoadPageAddsALoadOverALengthAndCalculateCarriesIt()
        {
            var phone = new PhoneSession();
            // Edit #3 opens the live loads, and the load runs from 0 to 3780 mm, the whole beam.
            // Calculate is tapped once before the load and once after it, so two ratios can be
            // compared.
            string shown = phone.Run(PhoneSession.FirstRun + "tap JOIST & HOLE CALCULATOR\npick Section = HJ240 90\n" + EnterOneSpan(3600)
                + "tap Calculate\nback\ntap Edit #3\n"
                + "type txtStart = 0\ntype txtEnd = 3780\npick cmbLL = 3.0 kPa/2.7 kN\ntap btnAdd\ntap Accept\ntap Calculate\n").Replace("\r", "");
            Assert.Contains("list (ItemsListView): 1 items\n  - 0  3780  3.0 kPa/2.7 kN", shown);
            // the capacity ratios before and after: the larger live load lowers it
            double[] ratios = CapacityRatios(shown);
            Assert.Equal(2, ratios.Length);
            // Passing the transcript as the message prints it when the comparison fails.
            Assert.True(ratios[1] < ratios[0], shown);
        }

        [Fact]
        public void TheCalculatorsLoadsOpenOnceItsSpansAreEnteredAndItsDeadLoadPageTakesAnotherValue()
        {
            var phone = new PhoneSession();
            // Edit #2 and Edit #3 are tapped before any section or span exists. Once the spans are
            // in, Edit #2 opens the dead loads, where Enter another value asks for 75 on a sheet,
            // and the load is then placed over 0 to 4980 mm.
            string shown = phone.Run(PhoneSession.FirstRun + "tap JOIST & HOLE CALCULATOR\ntap Edit #2\ntap Edit #3\npick Section = HJ240 90\n" + EnterOneSpan(4800)
                + "tap Calculate\nback\ntap Edit #2\npick cmbDL = Enter another value\ntype #1 = 75\ntap Accept\n"
                + "type txtStart = 0\ntype txtEnd = 4980\ntap btnAdd\ntap Accept\ntap Calculate\n").Replace("\r", "");
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(shown, "'Edit' is disabled").Count);
            // Accept returns to the dead loads with the value entered chosen, and the load added over the joist carries it
            Assert.Contains("picker (cmbDL): 75 of 75 | 40", shown);
            Assert.Contains("  - UDL  0  4980  75", shown);
            double[] ratios = CapacityRatios(shown);
            Assert.Equal(2, ratios.Length);
            Assert.True(ratios[1] < ratios[0], shown);
            Assert.DoesNotContain("ALERT", shown);
        }

        [Fact]
        public void ASolidJoistIsAnalysedByTheCalculatorAndItsHoleSizeIsLimited()
        {
            // The same opening script runs twice with different hole entries, so it is kept in one
            // string. The hySPAN 240 x 45 section is the solid one that brings up the
            // solid-section hole page.
            string holes = "tap JOIST & HOLE CALCULATOR\npick Product = hySPAN\npick Section = 240 x 45\n" + EnterOneSpan(4000) + "tap Calculate\ntap Include holes\n";
            var phone = new PhoneSession();
            // Typing 150 in txtHgt for this 240 mm deep section produces the 50 mm limit message
            // in the error label.
            string shown = phone.Run(PhoneSession.FirstRun + holes + "type txtHgt = 150\ntype txtPosition = 2000\n");
            // the solid section's moment and shear capacities: its capacity ratio is above 1
            Assert.Matches(@"label: 1\.7\nlabel: [1-9]\.\d\n", shown.Replace("\r", ""));
            Assert.Contains("==== Holes in solid sections ====", shown);
            Assert.Contains("label (lblError): Dia. Cannot be > 50 mm when D >= 200 mm", shown);
            Assert.DoesNotContain("ALERT", shown);

            // Cancel on the sheet that asks where the next hole goes leaves the member made with the first as it was
            string cancelled = phone.Run("tap Accept\n" + holes
                + "type txtHgt = 40\ntype txtPosition = 1000\ntap btnAdd\ntap btnAddToProject\nanswer Back to Check web holes\n"
                + "type txtHgt = 40\ntype txtPosition = 3000\ntap btnAdd\ntap btnAddToProject\nanswer Cancel\n");
            Assert.EndsWith("[Add to current project] (btnAddToProject)\n> quit\n", cancelled.Replace("\r", ""));
        }

        [Fact]
        public void EachPhoneMenuPageOpensFromTheMainMenu()
        {
            var phone = new PhoneSession();
            phone.Run(PhoneSession.FirstRun);
            // The first run only sets the session up. The second visits each main-menu entry and
            // goes back, so every page title must appear in one transcript with no alert raised.
            string shown = phone.Run("tap Accept\ntap MANAGE PROJECTS\nback\ntap INSTALLATION DETAILS\nback\ntap FLOOR JOISTS\nback\n"
                + "tap DECK JOISTS\nback\ntap BEARERS\nback\ntap LINTELS\nback\ntap RAFTERS\nback\ntap HEALTH AND SAFETY\nback\n"
                + "tap STORAGE AND HANDLING\nback\ntap LITERATURE\nback\ntap SETTINGS\nback\n");
            foreach (string page in new[] { "Manage Projects", "View Installation Details", "Floor Joists", "Deck Joists", "Bearers", "Lintels",
                "Rafters", "Health and Safety", "Storage and Handling", "View Literature", "Project Default settings" })
                Assert.Contains("==== " + page + " ====", shown);
            Assert.DoesNotContain("ALERT", shown);
        }

        [Fact]
        public void TheTabletsFramingMenusLeadToTheMemberTypes()
        {
            var phone = new PhoneSession();
            // true selects the tablet session, whose menus group the members under framing
            // headings such as WALL FRAMING.
            string shown = phone.Run(PhoneSession.TabletFirstRun + "tap WALL FRAMING\ntap Studs in single or upper storey walls\n"
                + "type Roof load width (m) = 3\npick Roof type = Light\ntap Calculate\n", true);
            Assert.Contains("==== Wall framing ====", shown);
            Assert.Contains("[Lintels supporting girder trusses]", shown);
            Assert.Matches(@"  - \d+ x \d+ SG8", shown);
        }

        [Fact]
        public void APlywoodFloorShowsItsDefaultsAndReopensFromItsSavedProject()
        {
            var phone = new PhoneSession();
            string saved = phone.Run(PhoneSession.TabletFirstRun + "tap FLOOR FRAMING\ntap Plywood flooring\n"
                + "pick Plywood thickness (mm) = 19\npick Floor live load = 1.5 kPa/1.8 kN\ntap Calculate\ntap 19 mm F11 structural plywood\ntap btnAdd\n"
                + "answer Go to project\ntap projects.png\ntype txtProjectName = Ply A\ntap Save as\ntap Save\nanswer On this device\nanswer OK\ntap Close\n", true);
            // each picker shows its default: the live load the design takes unless another is picked
            Assert.Contains("picker: 3.0 kPa/2.7 kN of 1.5 kPa/1.8 kN", saved);
            Assert.DoesNotContain("picker: (none)", saved);

            // The saved Ply A.dit is opened straight from the Manage Projects list, and its member
            // is inspected through notemagnify.png.
            string opened = phone.Run("tap Accept\ntap MANAGE PROJECTS\ntap Ply A.dit\ntap Open\ntap projects.png\ntap notemagnify.png\n", true);
            Assert.Contains("list (ItemsListView): 1 items\n  - PF1  19 mm F11 structural plywood", opened.Replace("\r", ""));
            Assert.Contains("Use 19 mm F11 structural plywood", opened);
            Assert.Contains("< 550 kg/m³", opened);
            Assert.DoesNotContain("ALERT", opened);
        }

        [Fact]
        public void AValueEnteredForAPickerReturnsToItsScreenAndIsDesigned()
        {
            var phone = new PhoneSession();
            string shown = phone.Run(PhoneSession.TabletFirstRun + "tap FLOOR FRAMING\ntap Plywood flooring\npick Plywood thickness (mm) = 19\n"
                + "pick Joist spacing (mm) = Enter another value\ntype #1 = 300\ntap Accept\ntap Calculate\n", true);
            // 19 mm F11 under 3.0 kPa/2.7 kN finds no member at 450 mm; at the 300 mm entered it designs
            Assert.Contains("picker: 300 of 450 | 600 | 900 | 1200 | 300 | Enter another value", shown);
            Assert.Contains("  - 19 mm F11 structural plywood  2.3  1.4", shown);
        }

        [Fact]
        public void TheTabletsDeckJoistWithACantileverIsAnalysed()
        {
            var phone = new PhoneSession();
            // Overhang B of 600 mm makes the cantilever. Unlike EnterOneSpan, this script taps no
            // Accept before Calculate.
            string shown = phone.Run(PhoneSession.TabletFirstRun + "tap FLOOR FRAMING\ntap Deck joists with cantilevers and point loads\n"
                + "pick Section = 190 x 45\ntap Edit #1\ntype Support 1 (mm) = 90\ntype Support 2 (mm) = 90\ntype Overhang A (mm) #1 = 0\n"
                + "type L 1 (mm) #2 = 3000\ntype Overhang B (mm) #3 = 600\ntap Calculate\n", true);
            Assert.Contains("==== CalcResultsPage ====", shown);
            Assert.Contains("label: Overhang B", shown);
            // No text containing "threw" may appear anywhere in the transcript.
            Assert.DoesNotContain("threw", shown);
        }

        [Fact]
        public void AboutReachesTheMessagingAndResetReturnsToTheLicence()
        {
            var phone = new PhoneSession();
            // Freecall and the email link are tapped from the About page. Dialling is echoed in
            // the transcript, and the email leaves exactly one folder under Home/outbox, which
            // Assert.Single checks.
            string shown = phone.Run(PhoneSession.FirstRun + "tap about.png\ntap Freecall\ntap Email: support\ntap Reset\nanswer Yes\n");
            Assert.Contains("[phone] dialling 0800 000 000", shown);
            Assert.Single(System.IO.Directory.GetDirectories(System.IO.Path.Combine(phone.Home, "outbox")));
            // Reset, confirmed with Yes, goes back to the licence, whose Accept button is the last
            // line before quit.
            Assert.EndsWith("[Accept]\n> quit\n", shown.Replace("\r", ""));
        }

        [Fact]
        public void AReadyAdvertIsShownAndCanBeTurnedOff()
        {
            var phone = new PhoneSession();
            phone.Run(PhoneSession.FirstRun);
            // An advertisement file placed in Home/downloads before a start gives the next start
            // one to show. wait 2 gives the page time to appear, toggle #1 turns adverts off and
            // Continue dismisses the page.
            System.IO.File.WriteAllText(System.IO.Path.Combine(phone.Home, "downloads", "advertisement.svg"), "<svg xmlns=\"http://www.w3.org/2000/svg\"/>");
            string shown = phone.Run("tap Accept\nwait 2\ntoggle #1\ntap Continue\n");
            Assert.Contains("==== AdvertisementPage ====", shown);
            // A third start with the same wait must not show the page again.
            Assert.DoesNotContain("AdvertisementPage", phone.Run("tap Accept\nwait 2\n"));
        }
    }
}
