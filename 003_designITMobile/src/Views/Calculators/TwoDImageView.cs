using solsaFen;
using designIT_Mobile.Models;
using designIT_Mobile.ViewModels;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace designIT_Mobile.Views.Calculators
{
    /// <summary>
    /// Draws the beam, supports and, depending on Context, dimensions, loads or web holes into an
    /// offscreen bitmap in beam units, then copies that bitmap onto the canvas on each paint.
    /// </summary>
    public class TwoDImageView : ContentView
    {
        #region Member Vars

        /// <summary>
        /// Pixels per beam unit, chosen so the whole beam plus 100 units fits the bitmap width.
        /// </summary>
        private float scale;
        private float canvasToviewscale;

        private float beamtop;
        public SKCanvasView canvasView;
        private SKBitmap saveBitmap;
        private ScreenViewModel ViewModel;

        /// <summary>
        /// Kept in beam units that scale back to fixed pixel sizes, so gaps and dimension rows keep
        /// the same on-screen size whatever the beam length.
        /// </summary>
        private float scaledBeamTail;
        private float scaledSupportGap;

        private SKSize mSaveSize;

        // for when drawing new hole
        private HoleModel mTempHole;

        // needed to force redraw
        private SKImageInfo info;
        /// <summary>
        /// Set by the first paint; until then there is no bitmap or size to draw into.
        /// </summary>
        private bool infoset;
        private SKSurface surface;

        private float BeamHeight = 300;
        public float StrokeWidth { get; set; } = 3;
        /// <summary>
        /// Bottom of the drawn content in bitmap pixels; -1 until a drawing routine sets it.
        /// </summary>
        private double mBottomOfDrawing = -1;
        public enum eContext
        {
            SpansAndSupports,
            DeadLoads,
            LiveLoads,
            JoistHoles
        }

        public eContext Context { get; set; }
        #endregion

        #region  File Operations 
        /// <summary>
        /// Failures are passed to Globals.HandleException rather than thrown, so a failed
        /// construction can leave canvasView unset.
        /// </summary>
        public TwoDImageView(designIT_Mobile.ViewModels.ScreenViewModel viewmodel)
        {
            try
            {
                ViewModel = viewmodel;
                mSaveSize = new SKSize(0, 0);
                Margin = new Thickness(10);
                SetBeamHeight();

                // Create canvas for drawing
                canvasView = new SKCanvasView();
                this.canvasView.PaintSurface += this.OnCanvasViewPaintSurface;
                Content = canvasView;
            }
            catch (Exception error)
            {
                Globals.HandleException(error);
            }
        }

        public void Rebuild()
        {
            // SetBeamHeight only Set during intialisation so need to reset if the informtion changes
            SetBeamHeight();
            Rebuild(null);
        }

        /// <summary>
        /// SetBeamHeight only Set during intialisation so need to reset if the informtion changes
        /// </summary>
        private void SetBeamHeight()
        {
            if (ViewModel.ProductAndSection != null && ViewModel.ProductAndSection.Section != null)
            {
                BeamHeight = (float)ViewModel.ProductAndSection.Section.DepthDisplay;
            }
            else
            {
                BeamHeight = 300;
            }
        }

        /// <summary>
        /// Returns PNG bytes of the current bitmap, or an empty array before the first paint has
        /// created it.
        /// </summary>
        public byte[] GetImageBytes()
        {
            // Makes sure that the bitmap on occassion is correct 
            // Intially there was a problem with the canvas not drawing correctly 
            Rebuild();

            if (saveBitmap == null)
            {
                return new byte[0];
            }

            using (var pixmap = saveBitmap.PeekPixels())
            using (var data = pixmap.Encode(SKEncodedImageFormat.Png, 100))
            {
                return data.ToArray();
            }
        }

        /// <summary>
        /// Public Rebuild adds a TempHole if necessary for a new hole being added showing correct drawing and messages
        /// </summary>
        /// <param name="TempHole"></param>
        public void Rebuild(HoleModel TempHole)
        {
            // Redraws the bitmap only after the first paint; before that the hole is just stored
            // and the paint handler draws it. Rebuilding does not repaint the canvas, so callers
            // invalidate the surface to show the result.
            mTempHole = TempHole;
            if (infoset)
            {
                DoRebuild(TempHole);
            }
        }

        #endregion
        #region drawing
        /// <summary>
        /// Rebuilds the bitmap
        /// </summary>
        /// <param name="TempHole"></param> null if not required
        private void DoRebuild(HoleModel TempHole)
        {
            // Everything drawn after the Scale call is in beam units. DrawBeamAndSupportsPost runs
            // last so the flange lines stay visible over red invalid regions and holes.
            try
            {
                using (var bmcanvas = new SKCanvas(saveBitmap))
                {
                    if (ViewModel.SpanSuppImageColl != null)
                    {

                        // This scale converts the actual Cross section into units that can fit onto the bitmap 
                        scale = (float)info.Width / (ViewModel.SpanSuppImageColl.TotalLengthSpansAndSupports + 100);
                        // These are beam units that come out as 50 and 5 pixels after scaling. For
                        // a 1080-pixel bitmap and a total of 3380, scale is 1080 / 3480 ≈ 0.31, so
                        // the tail is about 161 units.
                        scaledBeamTail = 50f / scale;
                        scaledSupportGap = 5f / scale;

                        // beamtop is the top of the beam drawn on the image
                        if (Context == eContext.JoistHoles)
                        {
                            // beamtop leaves room above the beam for what is drawn there: the
                            // overall length row in the spans view, load blocks plus their
                            // dimension row for loads, and the hole dimension row when holes
                            // exist.
                            if (ViewModel.HoleItems.Count == 0)
                            {
                                beamtop = scaledBeamTail + scaledSupportGap * 2;
                            }
                            else
                            {
                                beamtop = scaledBeamTail + scaledBeamTail + scaledSupportGap * 5;
                            }
                        }
                        else if (Context == eContext.SpansAndSupports)
                        {
                            beamtop = scaledBeamTail + scaledSupportGap * 5;
                        }
                        else if (Context == eContext.DeadLoads || Context == eContext.LiveLoads)
                        {
                            beamtop = (float)(GetMaxLoadHeight() + 10 + scaledBeamTail + scaledSupportGap * 5);
                        }

                        // Converts bitmap pixels to view units for the HeightRequest below.
                        canvasToviewscale = (float)(Width / saveBitmap.Width);

                        // Clear ignores the transform, so applying Scale first does not affect it.
                        bmcanvas.Scale(scale);
                        bmcanvas.Clear();

                        // Call each routine in order to draw correct section

                        // Beam and supports draws the Beam rectangle and ends
                        DrawBeamAndSupports(bmcanvas);

                        // DrawDimensions add additional dimensions only for Spans and supports not web holes
                        if (Context != eContext.JoistHoles)
                        {
                            DrawDimensions(bmcanvas);
                        }

                        // Add loads on top of Beam to indicate location and degree of load
                        if (Context == eContext.DeadLoads | Context == eContext.LiveLoads)
                        {
                            DrawDeadLiveLoads(bmcanvas);
                        }

                        // Draw Holes used for webholes view
                        if (Context == eContext.JoistHoles)
                        {
                            DrawWebHoles(bmcanvas);
                        }

                        // Draw Lines crossing the end extrusion which outline the web area
                        DrawBeamAndSupportsPost(bmcanvas);

                        // Setting the height here is necessary to prevent infinite looping http://stackoverflow.com/questions/43555037/xamarin-app-wont-lay-out-ihtmlmessagelistener
                        HeightRequest = mBottomOfDrawing * canvasToviewscale;
                    }
                }
            }
            catch (Exception error)
            {
                Globals.HandleException(error);
            }
        }


        /// <summary>
        /// Gets the load height by determining highest load in dead or live loads to adjust drawing correctly
        /// </summary>
        /// <returns></returns>
        private double GetMaxLoadHeight()
        {
            // Returns the tallest load block in beam units using the same rules as
            // DrawDeadLiveLoads (dead load value, live load UDL × 50, both divided by scale). The
            // two must change together or the blocks will not fit the space reserved above the
            // beam.
            double max = 0;
            double height = 0;

            if (Context == eContext.DeadLoads)
            {
                for (int ctr = 0; ctr < ViewModel.AllLoadsImageColl.DeadLoadUDLColl.Count(); ctr++)
                {
                    height = ViewModel.AllLoadsImageColl.DeadLoadUDLColl[ctr].Value / scale;
                    if (height > max)
                    {
                        max = height;
                    }
                }
            }
            else
            {
                for (int ctr = 0; ctr < ViewModel.AllLoadsImageColl.LiveLoadUDLColl.Count(); ctr++)
                {
                    height = ViewModel.AllLoadsImageColl.LiveLoadUDLColl[ctr].Value.UDL * 50 / scale;
                    if (height > max)
                    {
                        max = height;
                    }
                }
            }
            return max;
        }

        /// <summary>
        /// OnCanvasViewPaintSurface is the event generated by the SKCanvasView which sets the info.
        /// Then the image is available since the work is done on a bitmap
        /// This event can be called any number of times so need to be careful to set size correctly
        /// </summary>
        /// <param name="args"></param>
        private void OnCanvasViewPaintSurface(
        object sender, SKPaintSurfaceEventArgs args)
        {
            try
            {
                info = args.Info;
                surface = args.Surface;
                SKCanvas canvas = surface.Canvas;

                // The bitmap is recreated and redrawn only when the canvas size changes; otherwise
                // the existing bitmap is just copied, since this handler can run many times.
                if (!mSaveSize.Width.Equals3DigitPrecision((float)info.Width) | !mSaveSize.Height.Equals3DigitPrecision((float)info.Height))
                {
                    saveBitmap = new SKBitmap(info.Width, info.Height, false);
                    DoRebuild(mTempHole);
                    mSaveSize.Width = info.Width;
                    mSaveSize.Height = info.Height;
                }
                infoset = true;
                canvas.Clear();
                canvas.DrawBitmap(saveBitmap, 0, 0);

            }
            catch (Exception error)
            {
                Globals.HandleException(error);
            }

        }

        /// <summary>
        /// Draws webholes into the beam
        /// </summary>
        /// <param name="canvas"></param>
        private void DrawWebHoles(SKCanvas canvas)
        {
            // Hole dimensions run above the beam, measured from the left end to each circular
            // hole's centre or each other hole's start. A temporary hole is dimensioned below the
            // beam, apart from the existing holes.
            try
            {
                using (var Fill = new SKPaint { Style = SKPaintStyle.Stroke, Color = SKColors.Black })
                using (var Error = new SKPaint { Style = SKPaintStyle.Fill, Color = SKColors.Red })
                using (var Tics = new SKPaint { Style = SKPaintStyle.Fill, Typeface = SKTypeface.FromFamilyName("arial"), Color = SKColors.Gray })
                using (var DimsAndCentroid = new SKPaint { Style = SKPaintStyle.Fill, Typeface = SKTypeface.FromFamilyName("arial"), Color = SKColors.Black })
                using (var labels = new SKPaint { Style = SKPaintStyle.Fill, Typeface = SKTypeface.FromFamilyName("arial"), Color = SKColors.Black })
                {
                    float thisbeamhgt = BeamHeight;
                    float beamlength = ViewModel.SpanSuppImageColl.TotalLengthSpansAndSupports;

                    SKRect r;                   // rectangle object used to drawing
                    float _top = beamtop + thisbeamhgt + scaledBeamTail + scaledSupportGap + scaledSupportGap;
                    float _bottom = beamtop + thisbeamhgt + scaledBeamTail + scaledSupportGap + scaledSupportGap + scaledBeamTail;
                    float _middle = _top + (_bottom - _top) * 2 / 3;
                    float fonty = _bottom + scaledSupportGap + labels.TextSize;  // vertical position of font in holes
                    SKPoint p, q;                 // points used for drawing
                    string txt = "";               // text to be displayed
                    float txtpos = 0;

                    labels.TextSize = 30 / scale;
                    DimsAndCentroid.TextSize = 30 / scale;
                    Tics.TextSize = 30 / scale;
                    Fill.StrokeWidth = StrokeWidth / scale;
                    DimsAndCentroid.StrokeWidth = StrokeWidth * .75f / scale;
                    Tics.StrokeWidth = StrokeWidth * .75f / scale;

                    // Draw the invalid regions of the beam in red
                    List<calsavikCS_Position> reg_invalid = ViewModel.SpanSuppColl.GetConsolidatedInvalidRegions(ViewModel.AllLoadsImageColl.PointLoadColl);
                    // Invalid regions are shown only for I-beam sections.
                    if (ViewModel.ProductAndSection.Product.CrossSection == calsavikEnumCrossSection.IBeam)
                    {
                        foreach (calsavikCS_Position item in reg_invalid)
                        {
                            r = new SKRect((float)item.StartPos, beamtop, (float)item.RightPosition, beamtop + thisbeamhgt);
                            canvas.DrawRect(r, Error); 
                        }
                    }

                    _top = beamtop - scaledSupportGap;
                    _bottom = beamtop - scaledSupportGap - scaledBeamTail;
                    _middle = _top - (_top - _bottom) * 2 / 3;

                    // Starts at the beam's bottom edge in pixels; each hole label can only push it
                    // lower.
                    mBottomOfDrawing = (beamtop + BeamHeight) * scale;
                    fonty = _bottom - scaledSupportGap; // vertical position of font in holes
                    int holectr = 0;            // hole number counter
                    float txtoffset = Tics.MeasureText("X") / 2;

                    // loop through holes drawing each

                    foreach (var hole in ViewModel.HoleItems)
                    {
                        // set up points for connecting lines
                        holectr++;
                        DrawWebHole(canvas, hole, thisbeamhgt);
                        // add lines and tics
                        // determine where on the line the middle is to go
                        canvas.DrawLine(new SKPoint(0, _top), new SKPoint(0, _bottom), DimsAndCentroid);

                        if (hole.HoleShape == calsavikEnumHoleShape.Circular)
                        {
                            txtpos = hole.CentrePosition;
                        }
                        else
                        {
                            txtpos = (float)hole.StartPosition;
                        }
                        txt = txtpos.ToString();
                        p = new SKPoint(txtpos, _middle);
                        // Only the first hole's line starts at the left end. Later lines start
                        // left of their own position by 1.1 times the width of its text.
                        if (holectr == 1)
                        {
                            // for first hole on beam draw solid line
                            canvas.DrawLine(new SKPoint(0, _middle), p, DimsAndCentroid);
                        }
                        else
                        {
                            //skip non hole part of the line for the first hole
                            canvas.DrawLine(new SKPoint((float)(txtpos - Tics.MeasureText(txt) * 1.1), _middle), p, DimsAndCentroid);
                        }
                        // draw tha little arrow thats in the  middle of the line pointing to the right
                        DrawArrow(canvas, p, true);

                        // vertical line to first dimension  from dim line to mid point of steel
                        canvas.DrawLine(new SKPoint(txtpos, _bottom), new SKPoint(txtpos, beamtop + thisbeamhgt / 2), DimsAndCentroid);

                        // label 
                        // first dimension with TEXT RIGHT-LEFT centered using MeasureText
                        p = new SKPoint(txtpos - Tics.MeasureText(txt), fonty);
                        canvas.DrawText(txt, p, DimsAndCentroid);

                        // second dimension of hole drawn in from right to left
                        txt = hole.HoleLabel;
                        p = new SKPoint(hole.CentrePosition - txtoffset, fonty - Tics.TextSize);
                        canvas.DrawText(txt, p, labels);

                        // adjust bottom is needed to confine drawing to bitmap
                        mBottomOfDrawing = Math.Max(mBottomOfDrawing, fonty * scale);
                    }

                    // to allow for scrolling add temphole (if it exists) to allow for display of drawing

                    if (mTempHole != null)
                    {
                        _top = beamtop + thisbeamhgt + scaledBeamTail + scaledSupportGap + scaledSupportGap;
                        _bottom = beamtop + thisbeamhgt + scaledBeamTail + scaledSupportGap + scaledSupportGap + scaledBeamTail;
                        _middle = _top + (_bottom - _top) * 2 / 3;
                        fonty = _bottom + scaledSupportGap + labels.TextSize;  // vertical position of font in holes

                        canvas.DrawLine(new SKPoint(0, _top), new SKPoint(0, _bottom), DimsAndCentroid);

                        if (mTempHole.HoleShape == calsavikEnumHoleShape.Circular)
                        {
                            txtpos = mTempHole.CentrePosition;
                        }
                        else
                        {
                            txtpos = (float)mTempHole.StartPosition;
                        }
                        p = new SKPoint(txtpos, _middle);
                        canvas.DrawLine(new SKPoint(0, _middle), p, DimsAndCentroid);

                        // draw tha little arrow thats in the  middle of the line pointing to the right
                        DrawArrow(canvas, p, true);

                        // vertical line to first dimension 
                        canvas.DrawLine(new SKPoint(txtpos, _bottom), new SKPoint(txtpos, beamtop + thisbeamhgt / 2), DimsAndCentroid);

                        // first dimension with TEXT RIGHT-LEFT centered using MeasureText
                        txt = txtpos.ToString();
                        p = new SKPoint(txtpos - Tics.MeasureText(txt), fonty);
                        canvas.DrawText(txt, p, DimsAndCentroid);

                        DrawWebHole(canvas, mTempHole, thisbeamhgt);

                        txt = mTempHole.HoleLabel;
                        fonty = fonty + labels.TextSize;
                        p = new SKPoint(mTempHole.CentrePosition - txtoffset, fonty);
                        canvas.DrawText(txt, p, labels);

                        // adjust bottom is needed to confine drawing to bitmap
                        mBottomOfDrawing = fonty * scale;

                    }



                }
            }
            catch (Exception error)
            {
                Globals.HandleException(error);
            }
        }

        /// <summary>
        /// This method draws a web hole 
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="hle"></param>
        /// <param name="thisbeamhgt"></param>
        private void DrawWebHole(SKCanvas canvas, HoleModel hle, float thisbeamhgt)
        {
            // Fill colour comes from HoleStatus: red when failed, green when ok, black otherwise,
            // with a black outline drawn over it. Holes are centred on the beam's mid-depth. A
            // circle uses HeightDiameter as its diameter; squares and rectangles use Width across
            // and HeightDiameter up and down.
            using (var Fill = new SKPaint { Style = SKPaintStyle.Fill, Color = SKColors.Black })
            using (var Hole = new SKPaint { Style = SKPaintStyle.Stroke, Color = SKColors.Black })
            using (var Error = new SKPaint { Style = SKPaintStyle.Fill, Color = SKColors.Red })
            using (var Ok = new SKPaint { Style = SKPaintStyle.Fill, Color = SKColors.Green })
            {
                SKRect r;
                SKPaint paintused = Fill;
                // Use Fill color depending on holestatus
                if (hle.HoleStatus == HoleModel.eHoleStatus.Failed)
                {
                    paintused = Error;
                }
                else if (hle.HoleStatus == HoleModel.eHoleStatus.Ok)
                {
                    paintused = Ok;
                }
                Hole.StrokeWidth = StrokeWidth / scale;

                // depending on webhole shape choose color and dimensions ( notice width used for the width of the web)
                float size = (float)hle.HeightDiameter;
                if (hle.HoleShape == calsavikEnumHoleShape.Circular)
                {
                    // fill circle then draw outline of circle
                    canvas.DrawCircle(new SKPoint((float)hle.CentrePosition, beamtop + thisbeamhgt / 2), size / 2, paintused);
                    canvas.DrawCircle(new SKPoint((float)hle.CentrePosition, beamtop + thisbeamhgt / 2), size / 2, Hole);
                }
                else if (hle.HoleShape == calsavikEnumHoleShape.Square)
                {
                    // fill square then draw outline of square
                    r = new SKRect((float)hle.CentrePosition - (float)(hle.Width / 2), beamtop + thisbeamhgt / 2 - size / 2, (float)hle.CentrePosition + (float)(hle.Width / 2), beamtop + thisbeamhgt / 2 + size / 2);
                    canvas.DrawRect(r, paintused);
                    canvas.DrawRect(r, Hole);
                }
                else if (hle.HoleShape == calsavikEnumHoleShape.Rectangular)
                {
                    // fill Rectangle then draw outline of Rectangle
                    r = new SKRect(hle.CentrePosition - (float)(hle.Width / 2), beamtop + thisbeamhgt / 2 - size / 2, hle.CentrePosition + (float)(hle.Width / 2), beamtop + thisbeamhgt / 2 + size / 2);
                    canvas.DrawRect(r, paintused);
                    canvas.DrawRect(r, Hole);
                }
            }
        }
        /// <summary>
        /// Draws dead loads and live loads as thick lines above the span
        /// </summary>
        /// <param name="canvas"></param>
        private void DrawDeadLiveLoads(SKCanvas canvas)
        {
            // Load blocks sit 10 units above the beam with heights proportional to load, and a
            // length dimension row is drawn above the tallest block. Dead loads are blue and live
            // loads light green.
            using (var Fill = new SKPaint { Style = SKPaintStyle.Stroke, Color = SKColors.Black })
            using (var Hole = new SKPaint { Style = SKPaintStyle.Fill })
            using (var Tics = new SKPaint { Style = SKPaintStyle.Fill, Typeface = SKTypeface.FromFamilyName("arial"), Color = SKColors.Gray })
            using (var labels = new SKPaint { Style = SKPaintStyle.Fill, Typeface = SKTypeface.FromFamilyName("arial"), Color = SKColors.Black })
            {

                // set color of individual load arrows

                if (Context == eContext.DeadLoads)
                {
                    Hole.Color = SKColors.Blue;
                }
                else
                {
                    Hole.Color = SKColors.LightGreen;
                }

                float thisbeamhgt = BeamHeight / scale;
                float beamlength = ViewModel.SpanSuppColl.TotalLengthSpansAndSupports;

                Fill.StrokeWidth = StrokeWidth / scale;
                Tics.StrokeWidth = StrokeWidth * .75f / scale;

                labels.TextSize = 30 / scale;
                Tics.TextSize = 30 / scale;

                float _ytop = beamtop - 10;         // top of the load lines
                SKRect r;                   // rectangle object used to drawing
                float _height = 0;           // height of the load rectangle/line
                float _maxheight = 0;        // used to find maxheight which is the top line to draw the dimension to
                SKPoint p, q;                 // points used for drawing
                string txt;                  // text to be displayed
                float _middle, _liney;

                // use a load counter so that canvas items:spans and supports can be iterated through here
                if (Context == eContext.DeadLoads)
                {
                    for (int ldctr = 0; ldctr < ViewModel.AllLoadsImageColl.DeadLoadUDLColl.Count(); ldctr++)
                    {
                        var ldload = ViewModel.AllLoadsImageColl.DeadLoadUDLColl[ldctr];
                        _height = (float)ldload.Value / scale;
                        r = new SKRect((float)ldload.StartPosition, _ytop - _height, (float)ldload.RightPosition, _ytop);
                        if (ldload.Value > _maxheight)
                        {
                            _maxheight = (float)ldload.Value;
                        }
                        canvas.DrawRect(r, Hole);
                    }
                }
                else
                {
                    for (int ldctr = 0; ldctr < ViewModel.AllLoadsImageColl.LiveLoadUDLColl.Count(); ldctr++)
                    {
                        var ldload = ViewModel.AllLoadsImageColl.LiveLoadUDLColl[ldctr];
                        // visual height is udl * 50 , changes visual representation. note 0 values may be stored so they don't effect graphical layout
                        _height = (float)ldload.Value.UDL * 50 / scale;
                        r = new SKRect((float)ldload.StartPosition, _ytop - _height, (float)ldload.RightPosition, _ytop);
                        if (ldload.Value.UDL * 50 > _maxheight)
                        {
                            _maxheight = (float)ldload.Value.UDL * 50;
                        }
                        canvas.DrawRect(r, Hole);
                    }
                }

                // draw lines for lengths and dims of all loads using maximum height  determined above

                _height = _maxheight / scale;
                // Uses the same scaled height as the blocks, so the dimension row sits above every
                // block.
                _ytop = beamtop - 10 - _height - scaledBeamTail;
                _middle = _ytop + scaledBeamTail / 2;
                _liney = _ytop - scaledSupportGap;
                // draw up/down ticks at beginning and end
                canvas.DrawLine(new SKPoint(0, beamtop - 10), new SKPoint(0, _ytop), Tics);
                canvas.DrawLine(new SKPoint(beamlength, beamtop - 10), new SKPoint(beamlength, _ytop), Tics);

                if (Context == eContext.DeadLoads)
                {
                    for (int ldctr = 0; ldctr < ViewModel.AllLoadsImageColl.DeadLoadUDLColl.Count(); ldctr++)
                    {
                        var ldload = ViewModel.AllLoadsImageColl.DeadLoadUDLColl[ldctr];
                        p = new SKPoint((float)ldload.StartPosition, _middle);
                        q = new SKPoint((float)ldload.RightPosition, _middle);
                        canvas.DrawLine(p, q, Tics);
                        // Draw Arrows at end
                        DrawArrow(canvas, p);
                        DrawArrow(canvas, q, true);
                        txt = ldload.Position.Length.ToString();
                        // Centres the length text over the load. It is measured with labels but
                        // drawn with Tics, which share size and typeface.
                        p = new SKPoint((float)ldload.StartPosition + (float)ldload.Position.Length / 2 - labels.MeasureText(txt) / 2, _liney);
                        canvas.DrawText(txt, p, Tics);
                    }
                }
                else
                {

                    for (int ldctr = 0; ldctr < ViewModel.AllLoadsImageColl.LiveLoadUDLColl.Count(); ldctr++)
                    {
                        var ldload = ViewModel.AllLoadsImageColl.LiveLoadUDLColl[ldctr];
                        p = new SKPoint((float)ldload.StartPosition, _middle);
                        q = new SKPoint((float)ldload.RightPosition, _middle);
                        canvas.DrawLine(p, q, Tics);
                        // Draw Arrows at end
                        DrawArrow(canvas, p);
                        DrawArrow(canvas, q, true);
                        txt = ldload.Position.Length.ToString();
                        p = new SKPoint((float)ldload.StartPosition + (float)ldload.Position.Length / 2 - labels.MeasureText(txt) / 2, _liney);
                        canvas.DrawText(txt, p, Tics);

                    }
                }
            }
        }


        /// <summary>
        /// Draws the Beam and End Extrusions
        /// </summary>
        /// <param name="canvas"></param>
        private void DrawBeamAndSupports(SKCanvas canvas)
        {
            // Draws the beam as a tan rectangle with a black edge and, under it, each support as
            // an open bracket from 5 to 25 pixels below the beam. Supports are indexed from 1.
            using (var Fill = new SKPaint { Style = SKPaintStyle.Stroke, Color = SKColors.Black })
            using (var Hole = new SKPaint { Style = SKPaintStyle.Stroke, Color = SKColors.Black })
            using (var Tics = new SKPaint { Style = SKPaintStyle.Fill, Typeface = SKTypeface.FromFamilyName("arial"), Color = SKColors.Gray })
            using (var labels = new SKPaint { Style = SKPaintStyle.Fill, Color = SKColors.Black })
            using (var steel = new SKPaint { Style = SKPaintStyle.Fill, Color = SKColors.Tan })
            {


                float thisbeamhgt = BeamHeight;
                calsavikSpanItem supi;
                float beamlength = ViewModel.SpanSuppImageColl.TotalLengthSpansAndSupports;
                float endsupextrusionheight = 25 / scale;
                float beamflangedepth = 0;
                if (ViewModel.ProductAndSection != null)
                {
                    if (ViewModel.ProductAndSection.Section is calsavikCS_IbeamSection)
                    {
                        beamflangedepth = (float)((calsavikCS_IbeamSection)ViewModel.ProductAndSection.Section).FlangeDepth;
                    }
                }

                Fill.StrokeWidth = StrokeWidth / scale;
                Hole.StrokeWidth = StrokeWidth * 2 / scale;
                Tics.StrokeWidth = StrokeWidth * .75f / scale;

                labels.TextSize = 30 / scale;
                Tics.TextSize = 30 / scale;

                // Tan beam rectangle
                var r = new SKRect(0, beamtop, beamlength, beamtop + thisbeamhgt);
                canvas.DrawRect(r, steel);
                // Black box around beam
                canvas.DrawLine(new SKPoint(0, beamtop), new SKPoint(beamlength, beamtop), Fill);
                canvas.DrawLine(new SKPoint(beamlength, beamtop), new SKPoint(beamlength, beamtop + thisbeamhgt), Fill);
                canvas.DrawLine(new SKPoint(0, beamtop + thisbeamhgt), new SKPoint(beamlength, beamtop + thisbeamhgt), Fill);
                canvas.DrawLine(new SKPoint(0, beamtop), new SKPoint(0, beamtop + thisbeamhgt), Fill);

                // Draw the nonsupport side of support ends
                for (int supctr = 1; supctr <= ViewModel.SpanSuppImageColl.SupportCount; supctr++)
                {
                    supi = ViewModel.SpanSuppImageColl.Supports[supctr];

                    canvas.DrawLine(new SKPoint((float)supi.Pos.StartPos, beamtop + thisbeamhgt + scaledSupportGap), new SKPoint((float)supi.Pos.StartPos, beamtop + thisbeamhgt + endsupextrusionheight), Fill);
                    canvas.DrawLine(new SKPoint((float)supi.Pos.RightPosition, beamtop + thisbeamhgt + scaledSupportGap), new SKPoint((float)supi.Pos.RightPosition, beamtop + thisbeamhgt + endsupextrusionheight), Fill);
                    canvas.DrawLine(new SKPoint((float)supi.Pos.StartPos, beamtop + thisbeamhgt + scaledSupportGap), new SKPoint((float)supi.Pos.RightPosition, beamtop + thisbeamhgt + scaledSupportGap), Fill);

                }
            }
        }

        /// <summary>
        /// Draws support ends which remind person about beam flange depth
        /// </summary>
        /// <param name="canvas"></param>
        private void DrawBeamAndSupportsPost(SKCanvas canvas)
        {
            // Draws one line at flange depth below the top and one above the bottom. With no
            // product a depth of 35 is used; a section that is not an I-beam gives 0 and no lines.
            using (var Fill = new SKPaint { Style = SKPaintStyle.Stroke, Color = SKColors.Black })
            {
                float thisbeamhgt = BeamHeight;
                float beamlength = ViewModel.SpanSuppImageColl.TotalLengthSpansAndSupports;
                float beamflangedepth = 0;
                if (ViewModel.ProductAndSection != null)
                {
                    if (ViewModel.ProductAndSection.Section is calsavikCS_IbeamSection)
                    {
                        beamflangedepth = (float)((calsavikCS_IbeamSection)ViewModel.ProductAndSection.Section).FlangeDepth;
                    }
                }
                else
                {
                    beamflangedepth = 35;
                }

                Fill.StrokeWidth = StrokeWidth / scale;
                if (beamflangedepth > 0)
                {
                    canvas.DrawLine(new SKPoint(0, beamtop + beamflangedepth), new SKPoint(beamlength, beamtop + beamflangedepth), Fill);
                    canvas.DrawLine(new SKPoint(0, beamtop + thisbeamhgt - beamflangedepth), new SKPoint(beamlength, beamtop + thisbeamhgt - beamflangedepth), Fill);
                }
            }
        }

        /// <summary>
        /// Draws Dimensions OH, Span and Length of Span
        /// </summary>
        /// <param name="canvas"></param>
        private void DrawDimensions(SKCanvas canvas)
        {
            // Draws the dimension row below the supports: overhangs longer than 0, each span
            // between supports, and in the spans view the overall length above the beam. While the
            // collection is not drawable, the placeholders OHA, OHB, L1… and Length replace the
            // numbers.
            using (var Fill = new SKPaint { Style = SKPaintStyle.Stroke, Typeface = SKTypeface.FromFamilyName("arial"), Color = SKColors.Black })
            using (var Hole = new SKPaint { Style = SKPaintStyle.Stroke, Typeface = SKTypeface.FromFamilyName("arial"), Color = SKColors.Black })
            using (var Tics = new SKPaint { Style = SKPaintStyle.Fill, Typeface = SKTypeface.FromFamilyName("arial"), Color = SKColors.Gray })
            using (var labels = new SKPaint { Style = SKPaintStyle.Fill, Typeface = SKTypeface.FromFamilyName("arial"), Color = SKColors.Black })
            {

                calsavikSpanItem sp;
                float thisbeamhgt = BeamHeight;
                float beamlength = ViewModel.SpanSuppImageColl.TotalLengthSpansAndSupports;
                Fill.StrokeWidth = StrokeWidth / scale;
                Hole.StrokeWidth = StrokeWidth * 2 / scale;
                Tics.StrokeWidth = StrokeWidth * .75f / scale;

                labels.TextSize = 30 / scale;
                Tics.TextSize = 30 / scale;
                float endsupextrusionheight = 25 / scale;
                float _ytop = beamtop + thisbeamhgt + endsupextrusionheight + scaledSupportGap + scaledSupportGap;// position on ys of the top of the start of the dimension markers
                float _ybottom = beamtop + thisbeamhgt + endsupextrusionheight + scaledSupportGap + scaledSupportGap + scaledBeamTail;  // position on ys of the bottom of the start of the dimension markers
                float _liney = _ytop + (_ybottom - _ytop) * 2 / 3; // position where arrowed line is drawn
                float _fnty = _ybottom + scaledSupportGap + labels.TextSize;  // vertical position of font in dims 

                SKPoint p, q;                 // points used for drawing
                string txt;                  // text to be displayed

                if (ViewModel.SpanSuppImageColl.OHA.Length > 0)
                {
                    // left dimension 
                    // vertical bar 
                    canvas.DrawLine(new SKPoint(0, _ytop), new SKPoint(0, _ybottom), Tics);
                    // sloped line and right tic
                    p = new SKPoint((float)ViewModel.SpanSuppImageColl.get_ItemSupport(1).Pos.StartPos, _liney);
                    canvas.DrawLine(new SKPoint(0, _liney), p, Tics);
                    DrawArrow(canvas, p, true);

                    if (ViewModel.SpanSuppImageColl.IsValidFordrawing)
                    {
                        txt = ViewModel.SpanSuppImageColl.OHA.Length.ToString();
                    }
                    else
                    {
                        txt = "OHA";
                    }
                    p = new SKPoint(ViewModel.SpanSuppImageColl.get_ItemSupport(1).Pos.StartPos / 2 - labels.MeasureText(txt) / 2, _fnty);
                    canvas.DrawText(txt, p, Tics);
                }
                if (ViewModel.SpanSuppImageColl.OHB.Length > 0)
                {
                    // right dimension
                    // vertical bar
                    canvas.DrawLine(new SKPoint(beamlength, _ytop), new SKPoint(beamlength, _ybottom), Tics);
                    // sloped line and left arrow
                    p = new SKPoint((float)ViewModel.SpanSuppImageColl.get_ItemSupport(ViewModel.SpanSuppImageColl.SupportCount).Pos.RightPosition, _liney);
                    canvas.DrawLine(p, new SKPoint(beamlength, _liney), Tics);
                    DrawArrow(canvas, p);

                    if (ViewModel.SpanSuppImageColl.IsValidFordrawing)
                    {
                        txt = ViewModel.SpanSuppImageColl.OHB.Length.ToString();
                    }
                    else
                    {
                        txt = "OHB";
                    }
                    p = new SKPoint(ViewModel.SpanSuppImageColl.get_ItemSupport(ViewModel.SpanSuppImageColl.SupportCount).Pos.RightPosition + ViewModel.SpanSuppImageColl.OHB.Length / 2 - labels.MeasureText(txt) / 2, _fnty);
                    canvas.DrawText(txt, p, Tics);
                }

                //vertical ticks for each support and lenth of span of each support
                calsavikSpanItem lastsup = ViewModel.SpanSuppImageColl.get_ItemSupport(1);
                for (int ctr = 1; ctr <= ViewModel.SpanSuppImageColl.SupportCount; ctr++)
                {
                    sp = ViewModel.SpanSuppImageColl.get_ItemSupport(ctr);
                    // The outer ticks of the end supports are drawn only when the matching
                    // overhang exists.
                    if (ctr > 1 | (ctr == 1 & ViewModel.SpanSuppImageColl.OHA.Length > 0))
                    {

                        canvas.DrawLine(new SKPoint((float)sp.Pos.StartPos, _ytop), new SKPoint((float)sp.Pos.StartPos, _ybottom), Tics);
                    }
                    if (ctr < ViewModel.SpanSuppImageColl.SupportCount | (ctr == ViewModel.SpanSuppImageColl.SupportCount & ViewModel.SpanSuppImageColl.OHB.Length > 0))
                    {
                        canvas.DrawLine(new SKPoint((float)sp.Pos.RightPosition, _ytop), new SKPoint((float)sp.Pos.RightPosition, _ybottom), Tics);
                    }
                    // dimension with Text in middle
                    if (ctr > 1)
                    {
                        p = new SKPoint((float)lastsup.Pos.RightPosition, _liney);
                        q = new SKPoint((float)sp.Pos.StartPos, _liney);
                        canvas.DrawLine(p, q, Tics);

                        DrawArrow(canvas, p);
                        DrawArrow(canvas, q, true);

                        if (ViewModel.SpanSuppImageColl.IsValidFordrawing)
                        {
                            txt = ViewModel.SpanSuppImageColl.ItemSpan(ctr - 1).Length.ToString();
                        }
                        else
                        {
                            txt = "L" + (ctr - 1).ToString();
                        }
                        p = new SKPoint(lastsup.Pos.StartPos + ViewModel.SpanSuppImageColl.ItemSpan(ctr - 1).Length / 2 - labels.MeasureText(txt) / 2, _fnty);
                        canvas.DrawText(txt, p, Tics);
                    }
                    lastsup = sp;

                }

                // The view height follows the dimension text, in pixels.
                mBottomOfDrawing = _fnty * scale;

                if (Context == eContext.SpansAndSupports)
                {
                    // overall length dimension
                    _ytop = beamtop - scaledBeamTail - scaledSupportGap - scaledSupportGap;
                    _ybottom = beamtop - scaledSupportGap - scaledSupportGap;
                    _liney = _ytop + (_ybottom - _ytop) / 3; // position where arrowed line is drawn  
                    _fnty = _liney - scaledSupportGap;
                    // vertical bar 
                    canvas.DrawLine(new SKPoint(0, _ytop), new SKPoint(0, _ybottom), Tics);
                    canvas.DrawLine(new SKPoint(beamlength, _ytop), new SKPoint(beamlength, _ybottom), Tics);
                    // sloped line and right tic
                    p = new SKPoint(0, _liney);
                    q = new SKPoint(beamlength, _liney);
                    canvas.DrawLine(p, q, Tics);
                    DrawArrow(canvas, p);
                    DrawArrow(canvas, q, true);
                    if (ViewModel.SpanSuppImageColl.IsValidFordrawing)
                    {
                        txt = beamlength.ToString();
                    }
                    else
                    {
                        txt = "Length";
                    }
                    p = new SKPoint(beamlength / 2 - labels.MeasureText(txt) / 2, _fnty);
                    canvas.DrawText(txt, p, Tics);
                }
            }
        }

        /// <summary>
        /// This draws an arrow facing right or left
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="skp"></param>
        /// <param name="rightarrow"></param>
        private void DrawArrow(SKCanvas canvas, SKPoint skp, bool rightarrow = false)
        {
            // The tip sits at skp. By default the triangle extends 20 pixels to the right so it
            // points left; rightarrow mirrors it to point right.
            float multiplier = 1;
            if (rightarrow)
            {
                multiplier = -1;
            }
            float arrowsize = (float)20 / scale;
            SKPath trianglePath = new SKPath();
            SKPoint[] points =
            {
                skp,
                new SKPoint(skp.X + arrowsize * multiplier, skp.Y - arrowsize / 3),
                new SKPoint(skp.X + arrowsize * multiplier, skp.Y + arrowsize / 3)
             };
            trianglePath.AddPoly(points);

            using (var inner = new SKPaint { Style = SKPaintStyle.Fill, Color = SKColors.Gray })
            {
                canvas.DrawPath(trianglePath, inner);
            }
        }
        #endregion
    }
}
