/*
 * Reads the screen definition XML resources embedded in the screen assembly and checks that they
 * refer to one another consistently, and that every string key they use resolves for both
 * countries. Rows loads one resource and returns its rows of a given element name; Val reads a
 * child element's text. The first check gathers the defined ids into sets and asserts each
 * reference is a subset of them. The second pulls string keys out of the raw XML text and looks
 * each one up in the resources.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace designIT.Tests
{
    // 002's screen code is not built yet (it needs 001's analysis classes), so these check the
    // shipped definitions the way calsavikColl_AllScreenData reads them: by element name, as pelveNo.Resources.<name>.
    public class ScreenDefinitionTests
    {
        /// <summary>
        /// Every resource is read from the assembly that holds the Strings class.
        /// </summary>
        static readonly Assembly Screen = typeof(pelveNo.Resources.Strings).Assembly;

        /// <summary>
        /// Resource names are "pelveNo.Resources." plus the file name; Descendants finds the rows
        /// at any depth.
        /// </summary>
        static List<XElement> Rows(string file, string row)
        {
            using var s = Screen.GetManifestResourceStream("pelveNo.Resources." + file);
            return XDocument.Load(s).Descendants(row).ToList();
        }

        /// <summary>
        /// The explicit string cast gives null for a missing element, so an absent field reads as
        /// "".
        /// </summary>
        static string Val(XElement row, string name) => (string)row.Element(name) ?? "";

        [Fact]
        public void EveryIdTheScreensNameIsDefined()
        {
            var screens = Rows("dsScreens.xml", "Screen");
            var fields = Rows("dsInputFields.xml", "InputField");
            var placed = Rows("dsInputFieldCollections.xml", "InputFieldCollection");
            var actions = Rows("dsActions.xml", "Action").Select(a => Val(a, "ActionID")).ToHashSet();
            var calcs = Rows("dsInputFieldCalc.xml", "InputFieldCalculator").Select(c => Val(c, "InputFieldCalculatorID")).ToHashSet();
            var fieldIds = fields.Select(f => Val(f, "InputFieldID")).ToHashSet();
            var collections = placed.Select(p => Val(p, "InputFieldCollectionID")).ToHashSet();

            Assert.Contains("FLOORDL", fieldIds);
            // Assert.Subset takes the full set first: every collection a screen names must be one
            // of the defined collections.
            Assert.Subset(collections, screens.Select(s => Val(s, "InputFieldCollectionID")).ToHashSet());
            Assert.Subset(fieldIds, placed.Select(p => Val(p, "InputFieldID")).ToHashSet());
            Assert.Subset(collections, fields.Select(f => Val(f, "ChildInputsCollectionID")).Where(c => c != "").ToHashSet());
            Assert.Subset(actions, fields.Select(f => Val(f, "FocusActionID")).Concat(screens.Select(s => Val(s, "DefaultActionID"))).ToHashSet());
            // Empty ids and "NO_ACTION" are not references to a calculator, so they are left out.
            Assert.Subset(calcs, Rows("dsActions.xml", "Action").Select(a => Val(a, "InputFieldCalculatorID")).Where(c => c != "" && c != "NO_ACTION").ToHashSet());
            foreach (var s in screens)
            {
                // Each screen's ForOS text must include "WIN".
                Assert.Contains("WIN", Val(s, "ForOS"));
                // the products designed: the product picked, else the screen's own list (plywood: its grade is picked)
                Assert.True(placed.Any(p => Val(p, "InputFieldCollectionID") == Val(s, "InputFieldCollectionID") && Val(p, "InputFieldID") == "PRODUCT_CMB") || Val(s, "ProductList") != "");
            }
        }

        [Fact]
        public void EveryStringKeyOfTheDefinitionsIsInBothCountries()
        {
            // Keys are written as @(KEY)@ in the XML; the pattern captures the word between the
            // brackets, once per distinct key.
            var keys = new[] { "dsScreens.xml", "dsInputFields.xml", "dsInputFieldCollections.xml" }
                .SelectMany(f => Regex.Matches(new System.IO.StreamReader(Screen.GetManifestResourceStream("pelveNo.Resources." + f)).ReadToEnd(), @"@\((\w+)\)@"))
                .Select(m => m.Groups[1].Value).Distinct().ToList();
            var forAll = new ResourceManager("pelveNo.Resources.StringsForAll", Screen);
            Assert.NotEmpty(keys);
            foreach (var baseName in new[] { "pelveNo.Resources.Strings", "pelveNo.Resources.Strings.NZ" })
            {
                var rm = new ResourceManager(baseName, Screen);
                foreach (var key in keys)
                {
                    // GetString returns null for an absent key, so a key missing from the
                    // country's strings falls back to StringsForAll; it fails only if both lack it
                    // or give an empty string.
                    Assert.False(string.IsNullOrEmpty(rm.GetString(key) ?? forAll.GetString(key)), baseName + " " + key);
                }
            }
        }

        [Fact]
        public void LicenceTextTakesTheStoreNames()
        {
            // The licence text must hold a {0} placeholder for string formatting.
            Assert.Contains("{0}", pelveNo.Resources.StringsForAll.LICENCE);
        }
    }
}
