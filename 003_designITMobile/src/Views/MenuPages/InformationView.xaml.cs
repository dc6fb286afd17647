/*
 * Builds a scrollable text panel from a list of string resource ids. Each id is first looked up
 * with Globals.GetStringForAll, and when that gives blank text CALSAVIKExternal.GetString is tried
 * instead. A non-blank result starting with "[TABLE]" becomes a two-column grid through
 * DisplayTable, any other becomes a paragraph grid through DisplayParagraph, and the grids are
 * stacked in list order. A non-blank heading adds a fixed 60-unit title bar above the scroll view,
 * so only the text scrolls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Xamarin.Forms;

using solsaFen;
using designIT_Mobile.ViewModels;

namespace designIT_Mobile.Views.MenuPages
{
    public class InformationView : ContentView
    {
        public InformationView(List<string> ResourceIds, string Heading)
        {
            string s = "";

            Grid InfoGrid;
            StackLayout InfoSL = new StackLayout();
            StackLayout OuterSL;
            ScrollView svInfoData;

            // Ids that resolve to blank text in both lookups add nothing, so the panel can end up
            // empty.
            foreach (string ResourceId in ResourceIds)
            {
                // A blank id skips the first lookup but still reaches the fallback lookup below.
                if (string.IsNullOrWhiteSpace(ResourceId))
                {
                    s = "";
                }
                else
                {
                    s = Globals.GetStringForAll(ResourceId);
                }

                if (!string.IsNullOrWhiteSpace(s))
                {
                    if (s.StartsWith("[TABLE]"))
                    {
                        InfoGrid = DisplayTable(s);
                    }
                    else
                    {
                        InfoGrid = DisplayParagraph(s);
                    }
                    InfoSL.Children.Add(InfoGrid);
                }
                else
                {
                    // Fallback source, used only when the first lookup returned null, empty or
                    // whitespace text; its result is rendered by the same table-or-paragraph rule.
                    s = CALSAVIKExternal.GetString(ResourceId);

                    if (!string.IsNullOrWhiteSpace(s))
                    {
                        if (s.StartsWith("[TABLE]"))
                        {
                            InfoGrid = DisplayTable(s);
                        }
                        else
                        {
                            InfoGrid = DisplayParagraph(s);
                        }
                        InfoSL.Children.Add(InfoGrid);
                    }
                }
            }

            OuterSL = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = 5
            };

            // An empty heading, as OHSPage passes, leaves out the title bar entirely.
            if (!string.IsNullOrWhiteSpace(Heading))
            {
                StackLayout slTopBar = new StackLayout()
                {
                    Children =
                    {
                        new Label()
                        {
                            Text = Heading,
                            Style = (Style)Application.Current.Resources["Heading1"],
                            HorizontalTextAlignment =  TextAlignment.Center,
                            VerticalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HeightRequest = 60
                        }
                    },
                    HeightRequest = 60,
                    BackgroundColor = (Color)Application.Current.Resources["CALSAVIK80"],
                    MinimumHeightRequest = 60
                };
                OuterSL.Children.Add(slTopBar);
            }

            svInfoData = new ScrollView()
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };

            // Embed the Information in the Scroll View
            svInfoData.Content = InfoSL;

            // Build the display
            OuterSL.Children.Add(svInfoData);

            Content = OuterSL;
        }

        /// <summary>
        /// Turns each newline-separated line into one auto-height grid row over three columns: two
        /// fixed 20-unit indent columns and a star column that takes the rest of the width.
        /// </summary>
        private Grid DisplayParagraph(string Para)
        {
            // From the string create the grid which displays the paragraph of text using sub and superscript
            Grid grdIntro = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            grdIntro.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(20, GridUnitType.Absolute) });
            grdIntro.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(20, GridUnitType.Absolute) });
            grdIntro.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            string s;
            int PosnOnGrid = 0;

            foreach (string row in Para.Split('\n'))
            {
                s = row;
                grdIntro.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                // A leading * makes a bullet line: the dot goes in the first 20-unit column and
                // the text, minus its first character, spans the last two columns. For example
                // "*Keep dry" shows a bullet followed by "Keep dry".
                if (s.StartsWith("*"))
                {
                    Label listLabel = new Label() { Text = @"•", FontAttributes = FontAttributes.Bold, FontSize = 20 };
                    grdIntro.Children.Add(listLabel, 0, PosnOnGrid);

                    s = s.Substring(1, (s.Length - 1));
                    Label paraLabel = new Label()
                    {
                        FormattedText = Globals.GetFormattedString(s),
                        LineBreakMode = LineBreakMode.WordWrap
                    };
                    grdIntro.Children.Add(paraLabel, 1, PosnOnGrid);
                    Grid.SetColumnSpan(paraLabel, 2);
                }
                else if (s.StartsWith("--"))
                {
                    // This is the case where we have two columns but we wish to miss out the first
                    s = s.Replace("--", "");
                    // Replace removes every "--" in the line, not just the leading one, and the
                    // text goes only in the third column, indented 40 units.
                    Label paraLabel = new Label()
                    {
                        FormattedText = Globals.GetFormattedString(s),
                        LineBreakMode = LineBreakMode.WordWrap
                    };
                    grdIntro.Children.Add(paraLabel, 2, PosnOnGrid);
                }
                else
                {
                    Label paraLabel = new Label()
                    {
                        FormattedText = Globals.GetFormattedString(s),
                        LineBreakMode = LineBreakMode.WordWrap
                    };
                    // Plain lines start at column 0 and span all three columns, so they use the
                    // full width.
                    grdIntro.Children.Add(paraLabel, 0, PosnOnGrid);
                    Grid.SetColumnSpan(paraLabel, 3);
                }
                PosnOnGrid++;
            }
            return grdIntro;
        }

        /// <summary>
        /// Each line becomes a row of two labels, the first one bold, and the 1:2 star columns give
        /// the first label a third of the width. Every "[TABLE]" is removed first, so any text
        /// after the tag on its line forms the first row, and a line break right after the tag
        /// gives an empty first row.
        /// </summary>
        private Grid DisplayTable(string Para)
        {
            // From the string create the grid which displays the table of text
            Para = Para.Replace("[TABLE]","");

            Grid grdIntro = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            grdIntro.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            grdIntro.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(2, GridUnitType.Star) });

            string s;
            int PosnOnGrid = 0;
            string col1, col2;

            foreach (string row in Para.Split('\n'))
            {
                // Each row is separated by a new line - \n if we do not find a ~ which is a column separator then we end the text with one
                s = row;
                // For example "Density~600" gives a bold "Density" beside "600". "Notes" becomes
                // "Notes~" and shows "Notes" with an empty second cell. Any text after a second ~
                // is not shown.
                if (!s.Contains("~"))
                {
                    s += "~";
                }
                col1 = s.Split('~')[0];
                col2 = s.Split('~')[1];
                grdIntro.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });

                Label paraLabel = new Label()
                { Text = col1, FontAttributes = FontAttributes.Bold };
                grdIntro.Children.Add(paraLabel, 0, PosnOnGrid);

                paraLabel = new Label()
                { Text = col2 };
                grdIntro.Children.Add(paraLabel, 1, PosnOnGrid);

                PosnOnGrid++;
            }

            return grdIntro;
        }
    }
}
