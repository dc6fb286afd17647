/*
 * Finds the minimum distance in metres from either support at which a web hole of a given shape
 * and size may sit in a chosen section of the "hyJOIST" product, and builds a printable report of
 * that result. Each public Distance method funnels into SubHYHOLE. SubHYHOLE records the span,
 * shape and hole sizes in fields, looks up the section and runs ValidateHole. It then sizes the
 * distance from a shear check and, for non-circular holes, an iterative bending check. The report
 * reads the same fields, so it reflects what the latest calculation left in them.
 */
using System;
using System.Collections.Generic;
using solsaFen.Members;

namespace solsaFen.Engineering_Simple
{
    public class calsavikCS_hyJOISTHoles : calsavikCS_DesignBase
    {
        /// <summary>
        /// Selects the check path in SubHYHOLE: Circular uses the shear-based distance with
        /// minimums, while Square and Rectangular also run the bending loop.
        /// </summary>
        public enum calsavikEnum_HoleShape
        {
            Circular,
            Square,
            Rectangular
        }
        #region Private variables

        /// <summary>
        /// Set only by the four-argument constructor; on an instance from the parameterless
        /// constructor it stays null, so SubHYHOLE cannot look up the product.
        /// </summary>
        private calsavikColl_Products mProdColl;
        /// <summary>
        /// Inputs of the latest SubHYHOLE call, kept so ValidateHole and the report getters can
        /// read them without parameters.
        /// </summary>
        private calsavikEnum_HoleShape mHoleShape;
        private int mHgtDiam;
        /// <summary>
        /// Hole length along the joist in mm: 0 from Distance_RoundHole and equal to mHgtDiam from
        /// Distance_SquareHole.
        /// </summary>
        private int mLength;
        private double mSpan;
        /// <summary>
        /// Assigned before ValidateHole runs, because ValidateHole reads MaximumHoleHeight from it;
        /// the report header also prints it.
        /// </summary>
        private calsavikCS_IbeamSection mIBeamSection;
        /// <summary>
        /// Rounded result of the latest calculation that got past the fit check; a call that throws
        /// leaves the previous value in place.
        /// </summary>
        private double mMinDistance;

        #endregion Private variables

        #region Getter methods

        /// <summary>
        /// One decimal place, e.g. a span of 5 becomes "5.0".
        /// </summary>
        public string SpanEntered
        {
            get
            {
                return mSpan.ToString("####0.0");
            }
        }
        /// <summary>
        /// Circular holes show the diameter only, e.g. "150"; square and rectangular holes show
        /// height by length, e.g. "150 x 300".
        /// </summary>
        public string HoleDetails
        {
            get
            {
                switch (mHoleShape)
                {
                    case calsavikEnum_HoleShape.Circular:
                        {
                            return mHgtDiam.ToString();
                        }

                    default:
                        {
                            return mHgtDiam.ToString() + " x " + mLength.ToString();
                        }
                }
            }
        }

        /// <summary>
        /// Image file names for the input and result screens; height and square share one file, as
        /// do diameter and circle, and the square and rectangle results.
        /// </summary>
        public string hyJOISTTableImage
        {
            get
            {
                return "hyjoist_sections.gif";
            }
        }

        public string hyJOISTSpanImage
        {
            get
            {
                return "hyjoist_span.gif";
            }
        }

        public string hyJOISTCircleImage
        {
            get
            {
                return "hyjoist_circle.gif";
            }
        }

        public string hyJOISTSquareImage
        {
            get
            {
                return "hyjoist_square.gif";
            }
        }

        public string hyJOISTRectangleImage
        {
            get
            {
                return "hyjoist_rect.gif";
            }
        }

        public string hyJOISTHeightImage
        {
            get
            {
                return "hyjoist_square.gif";
            }
        }

        public string hyJOISTDiameterImage
        {
            get
            {
                return "hyjoist_circle.gif";
            }
        }

        public string hyJOISTLengthImage
        {
            get
            {
                return "hyjoist_rect_width.gif";
            }
        }

        public string hyJOISTCircleResultimage
        {
            get
            {
                return "hyjoist_circle_result.gif";
            }
        }

        public string hyJOISTSquareResultimage
        {
            get
            {
                return "hyjoist_rect_result.gif";
            }
        }

        public string hyJOISTRectResultimage
        {
            get
            {
                return "hyjoist_rect_result.gif";
            }
        }

        #endregion Getter methods

        #region Constructor

        public calsavikCS_hyJOISTHoles() // required for Json
        {
            JsonId = "calsavikCS_hyJOISTHoles";
        }

        public calsavikCS_hyJOISTHoles(calsavikEnumCountry Country, calsavikCS_Region Region, calsavikCS_Settings inSettings, calsavikColl_Products ProdColl)
        {
            JsonId = "calsavikCS_hyJOISTHoles";
            mCountry = Country;
            mRegion = Region;
            Settings = inSettings;
            mProdColl = ProdColl;
        }

        #endregion Constructor

        #region Public methods

        /// <summary>
        /// The shape argument, not the method name, picks the path in SubHYHOLE; the length passed
        /// here is 0.
        /// </summary>
        public double Distance_RoundHole(double Span, string inSectionName, calsavikEnum_HoleShape HoleShape, int Diam)
        {
            return SubHYHOLE(Span, inSectionName, HoleShape, Diam, 0);
        }

        /// <summary>
        /// Passes the height twice, so a square hole is checked as a height-by-height opening.
        /// </summary>
        public double Distance_SquareHole(double Span, string inSectionName, calsavikEnum_HoleShape HoleShape, int Hgt)
        {
            return SubHYHOLE(Span, inSectionName, HoleShape, Hgt, Hgt);
        }

        public double Distance_RectangularHole(double Span, string inSectionName, calsavikEnum_HoleShape HoleShape, int Hgt, int Wid)
        {
            return SubHYHOLE(Span, inSectionName, HoleShape, Hgt, Wid);
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Returns the distance rounded to one decimal place. It throws with NoHoleerror when that
        /// distance at both ends plus the hole width exceeds the span, and exceptions from
        /// ValidateHole and the lookups also propagate.
        /// </summary>
        private double SubHYHOLE(double Span, string inSectionName, calsavikEnum_HoleShape HoleShape, int HgtDiam, int Len)
        {
            try
            {
                // Stored first because ValidateHole reads these fields rather than parameters.
                mSpan = Span;
                mHoleShape = HoleShape;
                mHgtDiam = HgtDiam;
                mLength = Len;
                double L1 = 0;
                double T;
                double T1;
                double T3 = 0;
                double T4;
                double T5 = 0;
                double L1Options;
                double T2;
                string NoHoleerror = "The hole size is not suitable for the span and selected I-Beam. A better answer maybe obtained by taking account of particular load and support conditions using the Floor Joist Calculator.";
                double MinD = 0;
                L1 = Span;
                var hyJOISTProduct = mProdColl.Item("hyJOIST", true);
                // The cast needs the size list entry to be a calsavikCS_IbeamSection; any other
                // type raises InvalidCastException.
                var IBeamSection = (calsavikCS_IbeamSection)hyJOISTProduct.FullSizeList.Item(inSectionName, true);
                mIBeamSection = IBeamSection;
                // Must follow the assignment of mIBeamSection above.
                ValidateHole();
                double Temp2Factor = Settings.K6HighTempFactor;
                double k4 = modFunctions.Determinek4(hyJOISTProduct, calsavikEnumActionEffect.BendingAndCompression, Settings.EMC);
                var designITFactors = designITLists.VARIOUSLISTS.GetFactors(mCountry);
                // T4 is the factored shear capacity of the full section; T1 is the factored web
                // shear with the hole height taken off D1.
                T4 = hyJOISTProduct.PHI * IBeamSection.VCapJoint * designITFactors.DLANDLL_FLOOR_DURATION_FACTOR;
                T1 = hyJOISTProduct.PHI * hyJOISTProduct.FSPly * IBeamSection.WebThickness * (IBeamSection.D1 - HgtDiam) * designITFactors.DLANDLL_FLOOR_DURATION_FACTOR / 1000;
                // Solving T4 - 2*T4*x/L1 = T1 for x gives x = (T4 - T1)/(2*T4)*L1, where the
                // linearly falling shear (see Rmid2) meets the reduced capacity. Example: T4 = 10,
                // T1 = 6, L1 = 5 gives T2 = 0.2 and a start of 1.0.
                T2 = Convert.ToDouble((T4 - T1) / (2 * T4));
                if (T2 > 0)
                {
                    L1Options = T2 * L1;
                }
                else
                {
                    // When T1 is not below T4, the start point falls back to the effective depth
                    // converted from mm to m.
                    L1Options = Convert.ToDouble(IBeamSection.DepthEffective / 1000.0);
                }
                T = L1Options;
                // Check round hole
                if (HoleShape == calsavikEnum_HoleShape.Circular)
                {
                    // Both minimums apply: at least one effective depth and at least 0.3 m.
                    if (T < IBeamSection.DepthEffective / 1000.0)
                    {
                        T = IBeamSection.DepthEffective / 1000.0;
                    }
                    if (T < 0.3)
                    {
                        T = 0.3;
                    }
                    // The hole needs clear distance T at both ends. With T = 0.3 and a 100 mm
                    // hole, 2*0.3 + 0.1 = 0.7, so any span below 0.7 throws.
                    if (Math.Round(2.0 * T + (HgtDiam / 1000.0), 1) > Span)
                    {
                        throw new Exception(NoHoleerror);
                    }
                    MinD = T;
                }
                else
                {
                    var cancelLoop = false;
                    // Check square or rectangular hole
                    do
                    {
                        // T3 is the hole centre and T5 its far edge, both in metres from the
                        // support, for the trial distance T.
                        T3 = T + (Len / 2.0) / 1000.0;

                        T5 = T + (Len / 1000.0);
                        // Shear at the hole centre, falling linearly from T4 at the support to
                        // zero at midspan.
                        double Rmid2 = T4 - 2 * T4 * T3 / L1;
                        double BendTerm1;
                        double BendTerm2;
                        double DesiredT5;
                        double TempTerm;
                        // TempTerm is Rmid2 times half the hole length over twice the flange
                        // modulus width*depth²/6. BendTerm1 is the moment T4*x - T4*x²/L1 at the
                        // far edge, scaled by 10^6 and divided by D1*AF. BendTerm2 is the second
                        // moment of area of the two flanges.
                        TempTerm = Rmid2 * Len / 2 * 1000 / (2 * Math.Pow(IBeamSection.FlangeDepth, 2.0) * IBeamSection.FlangeWidth / 6.0);
                        BendTerm1 = ((T4 * T5 - 2 * T4 / L1 * Math.Pow(T5, 2.0) / 2) * Math.Pow(10, 6)) / (IBeamSection.D1 * IBeamSection.AF);
                        BendTerm2 = (Math.Pow(IBeamSection.DepthEffective, 3.0) - Math.Pow(IBeamSection.DepthEffective - 2 * IBeamSection.FlangeDepth, 3.0)) * (IBeamSection.FlangeWidth / 12.0);
                        DesiredT5 = hyJOISTProduct.PHI * k4 * Temp2Factor * IBeamSection.AlternateProperties.FT * designITFactors.DLANDLL_FLOOR_DURATION_FACTOR * (IBeamSection.D1 * IBeamSection.AF);
                        // While the demand reaches or exceeds the factored capacity DesiredT5, the
                        // hole moves 0.01 m further from the support; the loop ends at the first T
                        // where it falls below.
                        if ((TempTerm + BendTerm1) * (BendTerm2 / (IBeamSection.DepthEffective / 2.0)) >= DesiredT5)
                        {
                            T += 0.01;
                        }
                        else
                        {
                            cancelLoop = true;
                        }
                    } while (!cancelLoop);
                    // Same minimums and fit check as the circular path, with the hole length in
                    // place of the diameter.
                    if (T < IBeamSection.DepthEffective / 1000.0)
                    {
                        T = IBeamSection.DepthEffective / 1000.0;
                    }
                    if (T < 0.3)
                    {
                        T = 0.3;
                    }
                    if (Math.Round(2.0 * T + Len / 1000.0, 1) > Span)
                    {
                        MinD = 0;
                        throw new Exception(NoHoleerror);
                    }
                    MinD = T;
                }
                // Stored for the report and returned, both rounded, so 0.347 becomes 0.3.
                mMinDistance = Math.Round(MinD, 1);

                return Math.Round(MinD, 1);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Checks run in this order, and the first failure throws a calsavikCS_Exception. They
        /// reject: height or diameter of 40 or less; a span over 13200; a rectangular hole longer
        /// than twice its height, e.g. 100 x 250; and a height above the section's
        /// MaximumHoleHeight. Square holes skip the length rule.
        /// </summary>
        private void ValidateHole()
        {
            if (mHgtDiam <= 40)
            {
                throw new calsavikCS_Exception("A circular hole of diameter 40 mmm may be installed anywhere in web", "ValidateHole");
            }
            if (mSpan > 13200)
            {
                throw new calsavikCS_Exception("The span range entered is impractical", "ValidateHole");
            }
            if (mHoleShape == calsavikEnum_HoleShape.Rectangular && mHgtDiam * 2 < mLength)
            {
                throw new calsavikCS_Exception("The hole width must be less than twice the hole height", "ValidateHole");
            }
            if (mHgtDiam > mIBeamSection.MaximumHoleHeight)
            {
                throw new calsavikCS_Exception("This size hole will not fit between the flanges of a " + mIBeamSection.ToString(), "ValidateHole");
            }
        }

        #endregion Private methods

        /// <summary>
        /// Wraps header, background image, results table and notes row between HTMLStart and
        /// HTMLEnd. It reads mIBeamSection, so a distance method must have been called first; on a
        /// fresh instance that field is null and ToString on it throws.
        /// </summary>
        public List<calsavikCS_DCElement> hyJOISTHoleReport()
        {
            var dc = new List<calsavikCS_DCElement>();
            string canvasBackgroundimage = "webholesprint.jpg";
            dc.AddRange(calsavikCS_GlobalProcedures.HTMLStart());
            dc.Add(new calsavikCS_DCElementHeader(mCountry));
            dc.Add(new calsavikCS_DCElementHeader1("Web hole locations"));
            dc.Add(new calsavikCS_DCElementHeader2("<center>Holes for " + mIBeamSection.ToString() + " hyJOIST</center>"));
            dc.Add(new calsavikCS_DCElementImage(canvasBackgroundimage, calsavikCS_DCElementImage.enumOrientation.centre) { SetWidth = 700 });
            // Three columns with the same cell style, all centred; the first row added is the
            // header and the second holds the values.
            var resultsPanel = new calsavikCS_DCElementTable("table80", 3, new string[] { "cellborder33", "cellborder33", "cellborder33" }, new calsavikEnumAlignment[] { calsavikEnumAlignment.center, calsavikEnumAlignment.center, calsavikEnumAlignment.center });

            var REdata1 = new calsavikCS_DCElementText("Joist span (m)");
            var REdata2 = new calsavikCS_DCElementText("Hole size (mm)");
            var REdata3 = new calsavikCS_DCElementText("Minimum distance from either support (m)");
            resultsPanel.AddRow(new calsavikCS_DCElement[] { REdata1, REdata2, REdata3 });
            REdata1 = new calsavikCS_DCElementText(SpanEntered);
            REdata2 = new calsavikCS_DCElementText(HoleDetails);
            REdata3 = new calsavikCS_DCElementText(Math.Round(mMinDistance, 1).ToString());
            resultsPanel.AddRow(new calsavikCS_DCElement[] { REdata1, REdata2, REdata3 });
            dc.Add(resultsPanel);
            // new calsavikEnumAlignment[2] gives both columns the enum's default value.
            resultsPanel = new calsavikCS_DCElementTable("tablenoborder100", 2, new string[] { "cellnoborder25", "cellnoborder75" }, new calsavikEnumAlignment[2]);
            var REdata4 = new calsavikCS_DCElementImage("hyjoist_cut.gif", calsavikCS_DCElementImage.enumOrientation.centre) { SetWidth = 350 };
            var REdata5 = new calsavikCS_DCElementParagraph(calsavikCS_GlobalProcedures.GetDCertString("HOLENOTES"), "", "psmallmargin hangingindent");
            resultsPanel.AddRow(new calsavikCS_DCElement[] { REdata4, REdata5 });
            dc.Add(resultsPanel);
            dc.AddRange(calsavikCS_GlobalProcedures.HTMLEnd());
            return dc;
        }
    }
}
