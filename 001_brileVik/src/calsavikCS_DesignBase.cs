/*
 * Holds the inputs of one member design: site data in the base class, and the member length,
 * spans, supports, loads and product in the matrix design. Each constructor writes a type tag into
 * JsonId; a derived constructor runs after its base, so the most derived tag is kept. The Test
 * methods check a range, cantilever or outrigger section and signal failure by throwing
 * calsavikCS_Exception.
 */
using Newtonsoft.Json;
using solsaFen.Parameters;
using solsaFen.Members;

namespace solsaFen
{
    /// <summary>
    /// The base of a design: where it is, its settings and the wind and snow it is designed for.
    /// </summary>
    public class calsavikCS_DesignBase
    {
        /// <summary>
        /// Never assigned here, so until a derived constructor or the setter sets it, it holds the
        /// enum's zero value, Australia.
        /// </summary>
        protected calsavikEnumCountry mCountry;
        protected calsavikCS_Region mRegion;
        /// <summary>
        /// Null until set; the engineered analysis applies snow only when this is not null.
        /// </summary>
        protected calsavikCS_SnowLoad mSnowLoad;
        protected calsavikCS_WindClass mWindClass;
        /// <summary>
        /// Created with the object, so it is non-null unless the setter is given null.
        /// </summary>
        protected calsavikCS_SpecialOptions mCALSAVIKOptions = new calsavikCS_SpecialOptions();

        public string JsonId { get; set; }

        public calsavikCS_Settings Settings { get; set; }

        public calsavikEnumCountry Country
        {
            get { return mCountry; }
            set { mCountry = value; }
        }

        public calsavikCS_Region Region
        {
            get { return mRegion; }
            set { mRegion = value; }
        }

        public calsavikCS_WindClass WindClass
        {
            get { return mWindClass; }
            set { mWindClass = value; }
        }

        public calsavikCS_SnowLoad SnowLoad
        {
            get { return mSnowLoad; }
            set { mSnowLoad = value; }
        }

        public calsavikCS_SpecialOptions CALSAVIKOptions
        {
            get { return mCALSAVIKOptions; }
            set { mCALSAVIKOptions = value; }
        }
    }

    /// <summary>
    /// A member analysed with the stiffness matrix: its length, its spans and supports, its loads and its product.
    /// </summary>
    public class calsavikCS_MatrixDesign : calsavikCS_DesignBase
    {
        private int mTotalLength;

        public calsavikCS_MatrixDesign()
        {
            JsonId = "calsavikCS_MatrixDesign";
        }

        public calsavikCS_MatrixDesign(int TheTotalLength) : this()
        {
            mTotalLength = TheTotalLength;
        }

        public int TotalLength
        {
            get { return mTotalLength; }
            set { mTotalLength = value; }
        }

        /// <summary>
        /// Each design gets its own lists; the analysis hands these same objects to the matrix, so
        /// changes made there, such as the snow load it sets, show up here.
        /// </summary>
        public calsavikLoads.calsavikAllLoads AllLoads { get; set; } = new calsavikLoads.calsavikAllLoads();

        public calsavikCS_SpanSupportCollection SpanSupportList { get; set; } = new calsavikCS_SpanSupportCollection(calsavikCS_SpanSupportCollection.CALSAVIKEnumCollectiontype.Normal);

        public calsavikCS_ProductAndSection ProductAndSection { get; set; }

        public calsavikCS_ProductAndSection TrimmerProductAndSection { get; set; }

        /// <summary>
        /// Product and Section read through ProductAndSection, so it must be set first or the call
        /// throws NullReferenceException.
        /// </summary>
        public calsavikCS_Product Product()
        {
            return ProductAndSection.Product;
        }

        public calsavikCS_Section Section()
        {
            return ProductAndSection.Section;
        }

        public int CantileverALength()
        {
            return SpanSupportList.CantileverALength;
        }

        public int CantileverBLength()
        {
            return SpanSupportList.CantileverBLength;
        }

        public calsavikOutrigger CantileverAOutrigger()
        {
            return SpanSupportList.OHA?.Outrigger;
        }

        public calsavikOutrigger CantileverBOutrigger()
        {
            return SpanSupportList.OHB?.Outrigger;
        }

        /// <summary>
        /// Adds a support of the given width (mm) starting at StartPosition (mm) along the member.
        /// </summary>
        public bool AddSupport(int TheTotalLength, int StartPosition, int Length)
        {
            // The range is checked against the length passed in, not TotalLength, and a bad range
            // throws before the list is changed.
            calsavikCS_GlobalProcedures.TestStartAndLength(TheTotalLength, StartPosition, Length);
            return SpanSupportList.AddSupport(TheTotalLength, StartPosition, Length);
        }

        /// <summary>
        /// Loads of one kind must not overlap each other.
        /// </summary>
        protected void TestOverlap(int StartPosition, int Length, calsavikCS_Position Existing)
        {
            // Ranges are half-open, so loads that only touch pass: against an existing load at
            // 1000 of length 500, a new one at 1500 passes and one at 1400 of length 200 throws.
            if (StartPosition < Existing.StartPos + Existing.Length && Existing.StartPos < StartPosition + Length)
            {
                throw new calsavikCS_Exception("Load overlaps an existing load at %1", Existing.FromTo(), "TestOverlap");
            }
        }

        /// <summary>
        /// An outrigger needs its cantilever: A is the left-hand one, B the right-hand one.
        /// </summary>
        protected void TestForCantilever(bool IsCantileverA)
        {
            int length = IsCantileverA ? SpanSupportList.CantileverALength : SpanSupportList.CantileverBLength;
            // A length of zero or less means the cantilever is absent.
            if (length <= 0)
            {
                throw new calsavikCS_Exception("Cantilever %1 does not exist", IsCantileverA ? "A" : "B", "TestForCantilever");
            }
        }

        /// <summary>
        /// Finds the outrigger's product and the section of the given depth and breadth.
        /// </summary>
        protected void TestCantileverOutrigger(calsavikColl_Products ProdColl, int NumSections, string ORProduct, int ORD, int ORB, out calsavikCS_ProductAndSection CSOR)
        {
            calsavikCS_Product product = ProdColl.ItemByIDorDescription(ORProduct, true);
            // The first section whose truncated display depth and breadth both match is taken; a
            // display depth of 240.9 truncates to 240 and matches ORD 240.
            foreach (calsavikCS_Section section in product.SizeList())
            {
                if ((int)section.DepthDisplay == ORD && (int)section.BreadthDisplay == ORB)
                {
                    // The section is built with this design's country and region, so those must be
                    // set before the call.
                    CSOR = new calsavikCS_ProductAndSection(mCountry, mRegion, NumSections, product, section);
                    return;
                }
            }
            // Reached only when no section matched, so CSOR is assigned on every path that
            // returns; ORD 240 and ORB 45 give 240x45.
            throw new calsavikCS_Exception("Outrigger section %1 not found", ORD.ToString() + "x" + ORB.ToString(), "TestCantileverOutrigger");
        }
    }
}
