/*
 * Pairs a product-and-section with a nested or adjacent positioning. Clone gives the copy its own
 * product-and-section, while the copy constructor shares the original's.
 */
namespace solsaFen
{
    public class calsavikOutrigger
    {
        private ePositioning mPositioning;
        private calsavikCS_ProductAndSection mProdSect;
        public calsavikOutrigger(calsavikCS_ProductAndSection InProdSect, ePositioning InPositioning)
        {
            this.mProdSect = InProdSect;
            this.mPositioning = InPositioning;
        }

        /// <summary>
        /// Assigns the same product-and-section reference, so the two outriggers share it.
        /// </summary>
        public calsavikOutrigger(calsavikOutrigger orig)
        {
            this.mProdSect = orig.ProdSect;
            this.mPositioning = orig.Positioning;
        }
        public calsavikOutrigger()
        {
        }
        public calsavikCS_ProductAndSection ProdSect { get { return this.mProdSect; } set { this.mProdSect = value; } }
        public ePositioning Positioning { get { return this.mPositioning; } set { this.mPositioning = value; } }
        public calsavikOutrigger Clone()
        {
            calsavikOutrigger newObject = (calsavikOutrigger)this.MemberwiseClone();

            // MemberwiseClone leaves the reference shared, so it is replaced by the section's own
            // Clone result.
            newObject.ProdSect = this.mProdSect.Clone();

            return newObject;
        }
        public enum ePositioning
        {
            Nested,
            Adjacent
        }


    }
}
