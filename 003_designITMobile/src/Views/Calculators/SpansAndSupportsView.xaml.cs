/*
 * Builds the span-and-support input panel of a beam calculator and turns its numeric entries into
 * a span/support collection on the view model. Each edit is encoded as a comma-separated string of
 * OH=, SUPP= and SPAN= tokens by RebuidString, parsed back into support positions by
 * UpdateCollections, and then checked by ValidateEntry, which reports the result to the host page.
 * A fixed pool of label and entry controls is created once and placed into fresh grids by
 * RebuildSpansGrid whenever the support count changes, so typed values survive count changes. The
 * flag mMassUpdate ties the steps together: while it is true, edits are not re-parsed and Support
 * 1's text is copied into every other support entry.
 */
using designIT_Mobile.CustomControls;
using designIT_Mobile.Services;
using designIT_Mobile.ViewModels;
using System;
using System.Collections.Generic;
using Microsoft.Identity.Client;
using Newtonsoft.Json.Converters;
using SkiaSharp.Views.Forms;
using SkiaSharp;
using System.Resources;
using solsaFen;
using Plugin.Messaging;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace designIT_Mobile.Views.Calculators
{
    public partial class SpansAndSupportsView : ContentView
    {
        #region Constructor Public
        public event EventHandler RedrawBeam;
        public event EventHandler<bool> SpansAreValid;
        public event EventHandler<SpanSupportEventArgs> UpdateMainPage;
        /// <summary>
        /// True until the user leaves Support 1, or until a stored valid layout has been restored;
        /// while true, text edits skip re-parsing and Support 1's text is copied to all other
        /// supports.
        /// </summary>
        bool mMassUpdate = true;
        Label lblOH1, lblOH2;
        /// <summary>
        /// Fixed pools: 20 support labels and entries and 19 span labels and entries are built in
        /// the constructor, and only the first NumSupports (or NumSupports - 1 for spans) are
        /// shown.
        /// </summary>
        List<Label> lblSpans = new List<Label>();
        List<Label> lblSupports = new List<Label>(); 
        calsavikEntry txtOH1, txtOH2;
        List<calsavikEntry> txtSpans = new List<calsavikEntry>();
        List<calsavikEntry> txtSupports = new List<calsavikEntry>();
        ScreenViewModel ViewModel;
        TwoDImageView mSpansImg;
        /// <summary>
        /// Set to true at the start of each UpdateCollections, cleared there by any zero support or
        /// span and again by failed range checks in ValidateEntry.
        /// </summary>
        bool mIsValidFordrawing;
        /// <summary>
        /// Encodes whatever the embedded TwoDImageView currently renders; ValidateEntry sends these
        /// bytes to the main page on non-phone devices.
        /// </summary>
        public byte[] GetSpanImage()
        {
            return mSpansImg.GetImageBytes();
        }
        public SpansAndSupportsView(ScreenViewModel viewmodel)
        {
            lblOH1 = new Label()
            {
                Text = "Overhang A (mm)",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap
            };
            lblOH2 = new Label()
            {
                Text = "Overhang B (mm)",
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap
            };
            txtOH1 = new calsavikEntry
            {
                Name = "txtOH1"
            };
            txtOH2 = new calsavikEntry
            {
                Name = "txtOH2"
            };
            // The view model must be assigned before InitializeComponent so BindingContext and the
            // later restore logic can use it.
            ViewModel = viewmodel;
            InitializeComponent();
            BindingContext = ViewModel;

            lblNumSupports.FontSize = 30;

            mSpansImg = new TwoDImageView(viewmodel)
            {
                HeightRequest = 200,
                Context = TwoDImageView.eContext.SpansAndSupports
            };
            stckImage.Children.Add(mSpansImg);

            // Overhang entries share the generic handler with every support and span entry, so any
            // edit takes the same re-parse path.
            txtOH1.TextChanged += Txt_TextChanged;
            txtOH1.Keyboard = Keyboard.Numeric;
            txtOH2.TextChanged += Txt_TextChanged;
            txtOH2.Keyboard = Keyboard.Numeric;

            for (int i = 0; i < 20; i++)
            {
                lblSupports.Add(new Label()
                {
                    Text = "Support " + (i + 1).ToString() + " (mm)",
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap
                });
                calsavikEntry txtSupp = new calsavikEntry
                {
                    Text = "",
                    Name = "txtSupport" + (i + 1).ToString()
                };
                txtSupp.Keyboard = Keyboard.Numeric;
                txtSupports.Add(txtSupp);
                txtSupp.TextChanged += Txt_TextChanged;
            }
            // Only Support 1 gets these extra handlers: typing in it fills all supports while
            // mMassUpdate holds, and leaving it ends that mode.
            txtSupports[0].Unfocused += Support1_Unfocused;
            txtSupports[0].TextChanged += Support1_TextChanged;
            for (int i = 0; i < 19; i++)
            {
                lblSpans.Add(new Label()
                {
                    Text = "L " + (i + 1).ToString() + " (mm)",
                    Margin = new Thickness(0, 5),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                });
                calsavikEntry txtSpan = new calsavikEntry()
                {
                    Text = "",
                    Name = "txtSpan" + (i + 1).ToString()
                };
                txtSpan.Keyboard = Keyboard.Numeric;
                txtSpans.Add(txtSpan);
                txtSpan.TextChanged += Txt_TextChanged;
            }
            // Restores a stored valid layout into the entries. Support 1 is set first, which
            // copies its value into all supports while mMassUpdate is still true; the later
            // iterations then overwrite supports 2 onward with their own stored lengths.
            if (ViewModel.TempSpanSuppColl != null && ViewModel.TempSpanSuppColl.IsValidFordrawing)
            {
                string strSpansSupp = "";
                txtOH1.Text = ViewModel.TempSpanSuppColl.OHA.Length.ToString();
                strSpansSupp = "OH=" + txtOH1.Text + ",";
                // Span i is written after support i and only while i <= SpanCount, giving the
                // order OH, SUPP, SPAN, SUPP, ..., OH that UpdateCollections expects.
                for (int i = 1; i <= ViewModel.TempSpanSuppColl.SupportCount; i++)
                {
                    txtSupports[i - 1].Text = ViewModel.TempSpanSuppColl.get_ItemSupport(i).Length.ToString();
                    strSpansSupp += "SUPP=" + ViewModel.TempSpanSuppColl.get_ItemSupport(i).Length.ToString() + ",";
                    if (i <= ViewModel.TempSpanSuppColl.SpanCount)
                    {
                        txtSpans[i - 1].Text = ViewModel.TempSpanSuppColl.ItemSpan(i).Length.ToString();
                        strSpansSupp += "SPAN=" + ViewModel.TempSpanSuppColl.ItemSpan(i).Length.ToString() + ",";
                    }
                }
                txtOH2.Text = ViewModel.TempSpanSuppColl.OHB.Length.ToString();
                strSpansSupp += "OH=" + txtOH2.Text;
                ViewModel.NumSupports = ViewModel.TempSpanSuppColl.SupportCount;
                UpdateCollections(strSpansSupp);
                ValidateEntry();
                // Turned off only after the restored values are parsed, so the TextChanged events
                // fired by the assignments above do not each rebuild the collections.
                mMassUpdate = false;
            }
            else
            {
                // With no valid stored layout the panel starts at two supports and mMassUpdate
                // stays true until Support 1 loses focus.
                ViewModel.NumSupports = 2;
            }
            RebuildSpansGrid();
            RebuidString();
        }
        #endregion
        #region Callbacks Public
        private void Support1_TextChanged(object sender, EventArgs e)
        {
            // Indexes 1 to 19 cover the whole pool, including hidden supports, so a later increase
            // in the count also shows the copied value.
            if (mMassUpdate)
                for (int i = 1; i < 20; i++)
                    txtSupports[i].Text = txtSupports[0].Text;
        }
        private void Support1_Unfocused(object sender, FocusEventArgs e)
        {
            mMassUpdate = false;
            RebuidString();
        }
        private void Txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // RebuidString runs first and always updates the collections; the canvas is redrawn
            // only when it reports a valid layout.
            if (!mMassUpdate && RebuidString())
            {
                mSpansImg.canvasView.InvalidateSurface();
            }
        }
        #endregion
        #region Methods Private
        private int GetEntryValue(calsavikEntry txt)
        {
            // Any text that does not parse as a whole integer, such as "12.5" or "abc", also
            // yields 0.
            int.TryParse(txt.Text, out int result);//works for "" or null
            return result;
        }
        /// <summary>
        /// Reads only the visible entries: overhang A, Support 1, then one span and one support per
        /// extra support, then overhang B. For 2 supports with OH 100, supports 50 and 50, span
        /// 1000 and OH 200 it builds "OH=100,SUPP=50,SPAN=1000,SUPP=50,OH=200". Unparsable or empty
        /// entries become 0.
        /// </summary>
        private bool RebuidString()
        {
            string strSpansSupp;
            int.TryParse(txtOH1.Text, out int numOH);
            strSpansSupp = "OH=" + numOH.ToString() + ",";
            int.TryParse(txtSupports[0].Text, out int num);
            strSpansSupp += "SUPP=" + num.ToString() + ",";
            for (int i = 1; i <= ViewModel.NumSupports - 1; i++)
            {
                int.TryParse(txtSpans[i - 1].Text, out num);
                strSpansSupp += "SPAN=" + num.ToString() + ",";
                int.TryParse(txtSupports[i].Text, out num);
                strSpansSupp += "SUPP=" + num.ToString() + ",";
            }
            int.TryParse(txtOH2.Text, out numOH);
            strSpansSupp += "OH=" + numOH.ToString();
            UpdateCollections(strSpansSupp);

            // The return value is ValidateEntry's result, which Txt_TextChanged uses to decide on
            // a redraw.
            return ValidateEntry();
        }
        /// <summary>
        /// Range checks run only if UpdateCollections found no zero support or span; a zero already
        /// leaves the flag false without any error text.
        /// </summary>
        private bool ValidateEntry()
        {
            bool Invalid = false;
            if (mIsValidFordrawing)
            {
                // A total span length below the collection's minimum short-circuits the per-item
                // checks below.
                if (ViewModel.TempSpanSuppColl.TotalLengthInSpans < ViewModel.SpanSuppColl.CONST_MIN_MEMBER_SPAN)
                {
                    Invalid = true;
                    mIsValidFordrawing = false;
                    ViewModel.TempSpanSuppColl.IsValidFordrawing = false;
                    lblSpanError.Text = "Span lengths must be >= " + 180 + " mm";
                }
                else
                {
                    // Each failing rule overwrites lblSpanError, so only the last failure found in
                    // the loop is shown.
                    for (int i = 1; i <= ViewModel.TempSpanSuppColl.SupportCount - 1; i++)
                    {
                        if (ViewModel.TempSpanSuppColl.Supports[i].Length < 30)
                        {
                            lblSpanError.Text = "Support lengths must be >= " + 30 + " mm";
                            Invalid = true;
                        }
                        if (ViewModel.TempSpanSuppColl.Supports[i].Length > 300)
                        {
                            lblSpanError.Text = "Support lengths must be <= " + 300 + " mm";
                            Invalid = true;
                        }
                        if (ViewModel.TempSpanSuppColl.Spans[i].Length < 180)
                        {
                            lblSpanError.Text = "Span lengths must be >= " + 180 + " mm";
                            Invalid = true;
                        }
                        if (ViewModel.TempSpanSuppColl.Spans[i].Length > 10000)
                        {
                            lblSpanError.Text = "Span lengths must be <= " + 10000 + " mm";
                            Invalid = true;
                        }
                    }
                }
            }
            // When no check failed, any earlier error text is cleared, even if a zero entry left
            // the layout invalid.
            if(Invalid)
            {
                mIsValidFordrawing = false;
            }
            else
            {
                lblSpanError.Text = "";
            }
            // Phones only receive the validity flag; other idioms get the accepted spans and a
            // rendered image pushed on every validation, when a main-page handler is attached.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                SpansAreValid?.Invoke(this, mIsValidFordrawing);
            }
            else
            {
                if (UpdateMainPage != null)
                {
                    // Accepting happens before the image is captured and the image collection is
                    // cloned, so the event carries a copy of the just-accepted state.
                    ViewModel.AcceptTempSpans();
                    byte[] Image = GetSpanImage();
                    UpdateMainPage(this, new SpanSupportEventArgs(ViewModel.SpanSuppImageColl.Clone(), Image));
                }
            }
            return mIsValidFordrawing;
        }
        /// <summary>
        /// Rebuilds both grids from scratch for the current NumSupports, reusing the pooled
        /// controls so their text is kept.
        /// </summary>
        private void RebuildSpansGrid()
        {
            // Number of supports
            stckSupports.Children.Clear();
            Grid spanSuppGrid = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            spanSuppGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            spanSuppGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            // One 50-unit row per support, label in column 0 and entry in column 1.
            for (int i = 0; i < ViewModel.NumSupports; i++)
            {
                spanSuppGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
                spanSuppGrid.Children.Add(lblSupports[i], 0, i);
                spanSuppGrid.Children.Add(txtSupports[i], 1, i);
            }
            stckSupports.Children.Add(new BoxView() { HeightRequest = 25 });
            stckSupports.Children.Add(spanSuppGrid);

            // Number of Spans
            stckSpans.Children.Clear();
            Grid gridSpans = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            gridSpans.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            gridSpans.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            // The spans grid has NumSupports + 1 rows: overhang A in row 0, spans in rows 1 to
            // NumSupports - 1, and overhang B in row NumSupports. Entries sit in column 0 here,
            // the reverse of the supports grid.
            gridSpans.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
            gridSpans.Children.Add(txtOH1, 0, 0);
            gridSpans.Children.Add(lblOH1, 1, 0);
            for (int i = 0; i < ViewModel.NumSupports - 1; i++)
            {
                gridSpans.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
                gridSpans.Children.Add(txtSpans[i], 0, i + 1);
                gridSpans.Children.Add(lblSpans[i], 1, i + 1);
            }
            gridSpans.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
            gridSpans.Children.Add(txtOH2, 0, ViewModel.NumSupports);
            gridSpans.Children.Add(lblOH2, 1, ViewModel.NumSupports);
            stckSpans.Children.Add(gridSpans);
            mSpansImg.canvasView.InvalidateSurface();
            mSpansImg.Rebuild();
        }
        /// <summary>
        /// Parses the token string into overhang, support and span lists, then places each support
        /// by its running offset from the left end. With the example string above, the total is
        /// 100+50+1000+50+200 = 1400; Support 1 starts at 100, the offset moves to 150, adds span
        /// 1000 to reach 1150 for Support 2, then ends at 1200.
        /// </summary>
        private void UpdateCollections(string strSpansSupp)
        {
            int totLength = 0;
            int thisNum;
            List<int> OHs = new List<int>();
            List<int> Supports = new List<int>();
            List<int> Spans = new List<int>();
            string[] strValues = strSpansSupp.Split(',');
            // Reset here so every parse re-derives validity from the current values alone.
            mIsValidFordrawing = true;
            foreach (string strValue in strValues)
            {
                // Tokens without '=' are skipped; a value that fails to parse counts as 0.
                if (strValue.Contains("="))
                {
                    var strType = strValue.Split('=')[0];
                    int.TryParse(strValue.Split('=')[1], out int value);
                    // Every token, overhangs included, adds to the total length passed to each
                    // AddSupport.
                    totLength += value;
                    switch (strType)
                    {
                        case "OH":
                            OHs.Add(value);
                            break;
                        case "SUPP":
                            Supports.Add(value);
                            // A zero support or span marks the layout invalid, but a zero overhang
                            // does not.
                            if (value == 0)
                            {
                                mIsValidFordrawing = false;
                            }
                            break;
                        case "SPAN":
                            Spans.Add(value);
                            if (value == 0)
                            {
                                mIsValidFordrawing = false;
                            }
                            break;
                    }
                }
            }
            // A new collection replaces the previous temporary one on every parse rather than
            // being edited in place.
            ViewModel.TempSpanSuppColl = new calsavikCS_SpanSupportCollection();
            // Requires at least one OH and one SUPP token and one SPAN per extra support; the
            // strings built in this view always meet that.
            ViewModel.TempSpanSuppColl.AddSupport(totLength, OHs[0], Supports[0]);
            thisNum = OHs[0] + Supports[0];
            for (int i = 1; i <= Supports.Count - 1; i++)
            {
                thisNum += Spans[i - 1];
                ViewModel.TempSpanSuppColl.AddSupport(totLength, thisNum, Supports[i]);
                // The offset moves past this support's width so the next span starts at its right
                // edge.
                thisNum += Supports[i];
            }

            ViewModel.TempSpanSuppColl.IsValidFordrawing = mIsValidFordrawing;
            // Listeners of RedrawBeam and the image are notified only after the view model has the
            // new collection and its alternate copy.
            ViewModel.RebuildAltSpanSupp(Supports.Count);

            RedrawBeam?.Invoke(this, new EventArgs());
            mSpansImg.Rebuild();
        }
        /// <summary>
        /// Adds a support up to a limit of 5, at which point the up button is disabled; the down
        /// button is re-enabled because the count is now above its floor.
        /// </summary>
        private void btnUp_Clicked(object sender, EventArgs e)
        {
            ViewModel.NumSupports += 1;
            btnDown.IsEnabled = true;
            btnDown.Image = "down.png";
            if (ViewModel.NumSupports >= 5)
            {
                btnUp.IsEnabled = false;
                btnUp.Image = "up_disabled.png";
            }
            // The grid must be rebuilt before RebuidString, because the string reads as many
            // entries as NumSupports now asks for.
            RebuildSpansGrid();
            RebuidString();
            mSpansImg.Rebuild();
        }
        /// <summary>
        /// Removes a support down to a floor of 2, where the down button is disabled; the hidden
        /// entries keep their text for when the count goes back up.
        /// </summary>
        private void btnDown_Clicked(object sender, EventArgs e)
        {
            ViewModel.NumSupports -= 1;
            btnUp.IsEnabled = true;
            btnUp.Image = "up.png";
            if (ViewModel.NumSupports <= 2)
            {
                btnDown.IsEnabled = false;
                btnDown.Image = "down_disabled.png";
            }
            RebuildSpansGrid();
            RebuidString();
            mSpansImg.Rebuild();
        }
        #endregion

        /// <summary>
        /// Forces the canvas to repaint when the host page shows this view again.
        /// </summary>
        public void OnAppearing()
        {
            mSpansImg.canvasView.InvalidateSurface();
        }
        /// <summary>
        /// Public full refresh for the host: rebuilds the grids, re-parses the entries, rebuilds
        /// the image, and then re-lays out and repaints.
        /// </summary>
        public void DoRedrawBeam()
        {
            RebuildSpansGrid();
            RebuidString();
            mSpansImg.Rebuild();
            InvalidateLayout();
            mSpansImg.canvasView.InvalidateSurface();
        }
    }
}
