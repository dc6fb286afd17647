/*
 * Pairs a product with one of its sections and a section count, keeping ids beside the objects so
 * each can be restored from its id on demand. When only ids are set, Product and Section look the
 * objects up on first access through the shared lists for the stored Country and Region, so those
 * fields need setting first. Plywood sheets are found in the plywood section list, other sections
 * in the product's full size list. The text methods build short names and label|value rows for a
 * design certificate from the product's category, cross-section and strength options.
 */
using static solsaFen.designITLists;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace solsaFen
{
    public class calsavikCS_ProductAndSection
    {
        private int mNumSections = 1;
        private calsavikCS_Product mProduct;
        private string mProductId = "";
        private calsavikCS_Section mSection;
        private string mSectionId = "";
        public calsavikEnumCountry Country;
        public calsavikCS_Region Region;

        public string ProductId
        {
            get
            {
                return mProductId;
            }
            set
            {
                mProductId = value;
                // The lookup runs only when no product is cached, so changing the id after a
                // product is loaded keeps the old product object.
                if ((mProduct == null) & (mProductId != ""))
                {
                    var productlist = VARIOUSLISTS.GetAllProducts(Country, Region);
                    mProduct = productlist.Item(mProductId, true);
                }
            }
        }

        public string SectionId
        {
            get { return mSectionId; }
            set { mSectionId = value; }
        }

        [JsonIgnore]
        public calsavikCS_Section Section
        {
            get
            {
                // Reading Product here may load the product from its id, so a null product with a
                // section id set throws.
                if (mSection == null & mSectionId != "" && Product.MaterialCategory == calsavikEnumMaterialCategory.Plywood)
                {
                    // a plywood sheet is in the plywood list, not in its product's sizes
                    foreach (calsavikCS_PlywoodSection PlySection in VARIOUSLISTS.GetPlyWoodSections(Country, Region))
                    {
                        // The loop does not stop at a match, so the last sheet matching both ids
                        // wins; if none matches, the size-list lookup below runs.
                        if (PlySection.ProductId == mProductId & PlySection.Id == mSectionId)
                        {
                            mSection = PlySection;
                        }
                    }
                }
                if (mSection == null & mSectionId != "")
                {
                    mSection = Product.FullSizeList.Item(mSectionId, true);
                }
                return mSection;
            }
            set
            {
                // Needs a non-null section, since the id is read from it at once.
                mSection = value;
                mSectionId = mSection.Id;
            }
        }

        [JsonIgnore]
        public calsavikCS_Product Product
        {
            get
            {
                if (mProduct == null & mProductId != "")
                {
                    mProduct = VARIOUSLISTS.GetAllProducts(Country, Region).Item(mProductId, true);
                }
                return mProduct;
            }
            set
            {
                // Needs a non-null product; the id is replaced, so ProductId and Product stay in
                // step.
                mProduct = value;
                mProductId = value.ProductId;
            }
        }

        public calsavikCS_ProductAndSection Clone()
        {
            // The memberwise copy shares the product and section, so both are replaced by copies
            // through the setters, which also refresh the ids; the section copy is separate from
            // the cloned product's size list.
            var r = (calsavikCS_ProductAndSection)MemberwiseClone();

            r.Product = Product.Clone();
            r.Section = Section.Clone();

            return r;
        }

        public int NumSections
        {
            get { return mNumSections; }
            set { mNumSections = value; }
        }

        public calsavikCS_ProductAndSection()
        {
        }

        public calsavikCS_ProductAndSection(calsavikEnumCountry inCountry, calsavikCS_Region inRegion, int NumSections, calsavikCS_Product inProduct, calsavikCS_Section inSection)
        {
            Country = inCountry;
            Region = inRegion;
            mNumSections = NumSections;
            mProduct = inProduct;
            if (mProduct != null)
            {
                mProductId = mProduct.ProductId;
            }
            mSection = inSection;
            if (mSection != null)
            {
                mSectionId = mSection.Id;
            }
        }

        public override string ToString()
        {
            var result = "";

            // A count above one gives a prefix, e.g. 2 sections of "240 x 45" read "2/240 x 45"
            // before the product id.
            if (NumSections > 1)
            {
                result = mNumSections + "/";
            }

            return result + Section.ToString() + " " + Product.ToString();
        }

        public string ToStringPretty()
        {
            string result = "";

            if (NumSections > 1)
            {
                result = mNumSections + "/";
            }

            return result + Section.ToString() + " " + Product.ProductLongDescription;
        }

        /// <summary>
        /// Each row is "label|value"; branches are tried in order, so i-joists and solid EWPs never
        /// reach the country or strength-group rows, and the Country parameter, not the field,
        /// picks the New Zealand case.
        /// </summary>
        public List<string> GetDesignCertDescription(calsavikEnumCountry Country)
        {
            List<string> result = new List<string>();

            // Reads the cached product field, not the Product getter, so the product must already
            // be loaded.
            if (mProduct.CrossSection == calsavikEnumCrossSection.iJoist)
            {
                result.Add("Size, stress grade/product|Use " + ToStringPretty());
            }
            else if (mProduct.IsEWP() & mProduct.CrossSection == calsavikEnumCrossSection.Solid)
            {
                result.Add("Size, stress grade/product|Use " + ToStringPretty());
                result.Add("Material type|" + mProduct.MaterialTypeDescription);
            }
            else if (Country == calsavikEnumCountry.NewZealand)
            {
                result.Add("Size, stress grade/product|Use " + ToStringPretty());
                result.Add("Material type|" + mProduct.MaterialTypeDescription);
                result.Add("Assumed design density|< " + mProduct.TDSelected + " kg/m³");
            }
            else if (mProduct.SDGroupList != null && mProduct.SDGroupList.Count > 0)
            {
                result.Add("Size, stress grade/product|Use " + ToStringPretty());
                result.Add("Material type|" + mProduct.MaterialTypeDescription);
                if (mProduct.IsGlulam())
                {
                    result.Add("Strength group|" + mProduct.SDGroupSelected + " (verify for product) - refer AS 1720");
                }
                else
                {
                    result.Add("Strength group|" + mProduct.SDGroupSelected + " (verify for species) - refer AS 1720");
                }
                result.Add("Assumed design density|< " + mProduct.TDSelected + " kg/m³ - refer AS 1720");
            }
            else if (mProduct.IsMGP())
            {
                result.Add("Size, stress grade/product|Use " + ToStringPretty());
                result.Add("Material type|" + mProduct.MaterialTypeDescription);
            }
            else
            {
                // A fallback row with no label, holding the short count, section and product id
                // text.
                result.Add(ToString());
            }

            return result;
        }
    }
}
