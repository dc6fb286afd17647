/*
 * Builds a list of material products and a list of durability entries from XML, keeping only
 * entries that match the chosen country, region, client list and calling system, and answers
 * lookups and size queries over them. Each data-loading constructor sets mCountry and mRegion
 * first and then calls ReadProductData and ReadDurabilityData, because the XML parsers filter on
 * those two fields as they read. PopulateProducts streams an XmlReader, builds one product per
 * product element and commits it through AddOrReplace. Later sources, such as the client
 * Materials.xml or the MATERIALS_ files read by GetClientProducts, therefore override earlier
 * products with the same id. Failures at every level are rethrown as calsavikCS_Exception with the
 * method name added to its trace.
 */
using solsaFen.Cryptology;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using static solsaFen.calsavikCS_Product;

namespace solsaFen
{
    /// <summary>
    /// A list of products that also carries the durability entries read for the same country. The
    /// collection itself is passed to each product it creates, so products can refer back to their
    /// owning collection.
    /// </summary>
    public class calsavikColl_Products : List<calsavikCS_Product>
    {
        /// <summary>
        /// Country that every product's provider element and every durability's Country element
        /// must equal. It is left at the enum's default value when the parameterless or bool
        /// constructor is used.
        /// </summary>
        private calsavikEnumCountry mCountry;
        /// <summary>
        /// Region used by AddProductForRegion to filter products and handed to each new product.
        /// When it is null, products are not filtered by region at all.
        /// </summary>
        private calsavikCS_Region mRegion;
        /// <summary>
        /// Filled only by PopulateDurabilities with the entries whose Country matches mCountry. It
        /// is searched by Durability and GetDurabilitiesAsList.
        /// </summary>
        public List<chhcs_Durability> Durabilities = new List<chhcs_Durability>();

        /// <summary>
        /// Reads no data, so the list, Durabilities, mCountry and mRegion all stay empty or
        /// default. Clone relies on this to get a bare collection it can fill itself.
        /// </summary>
        public calsavikColl_Products()
        {
        }

        /// <summary>
        /// With readdata true, loads products and durabilities for the default country and no
        /// region, so no region filtering takes place; with false the collection stays empty.
        /// </summary>
        public calsavikColl_Products(bool readdata)
        {
            try
            {
                if (readdata)
                {
                    ReadProductData();
                    ReadDurabilityData();
                }
            }
            catch (calsavikCS_Exception ex)
            {
                // AddTrace is given the constructor name and its result is thrown, so the
                // exception keeps the inner trace and gains this level.
                throw ex.AddTrace("calsavikColl_Products");
            }
            catch (Exception ex)
            {
                // Any non-library exception, such as an XML or parse error, is wrapped so that
                // callers only need to catch calsavikCS_Exception.
                throw new calsavikCS_Exception(ex, "calsavikColl_Products");
            }
        }


        /// <summary>
        /// Sets only the country and leaves mRegion null, so every product passes the region
        /// filter.
        /// </summary>
        public calsavikColl_Products(calsavikEnumCountry eCountry, List<string> clientlist = null)
        {
            try
            {
                // Must be set before the reads, because PopulateProducts and PopulateDurabilities
                // compare each entry's country with this field.
                mCountry = eCountry;

                ReadProductData();
                ReadDurabilityData();
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikColl_Products");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "calsavikColl_Products");
            }
        }

        /// <summary>
        /// Same load as the country-only constructor, but with a region filter. It also writes
        /// start, error and end entries to the global log.
        /// </summary>
        public calsavikColl_Products(calsavikEnumCountry eCountry, calsavikCS_Region Region)
        {
            try
            {
                calsavikCS_GlobalProcedures.AddToLog("calsavikColl_Products", "ctor", "Start");
                mCountry = eCountry;
                mRegion = Region;

                ReadProductData();
                ReadDurabilityData();
            }
            catch (calsavikCS_Exception xe)
            {
                // The error is logged before rethrowing, so a failure is recorded even if a caller
                // later swallows the exception.
                calsavikCS_GlobalProcedures.AddToLog("calsavikColl_Products", "Calsavik Error", xe.Message);
                throw xe.AddTrace("calsavikColl_Products");
            }
            catch (Exception ex)
            {
                calsavikCS_GlobalProcedures.AddToLog("calsavikColl_Products", "Error", ex.Message);
                throw new calsavikCS_Exception(ex, "calsavikColl_Products");
            }
            // Reached only when both reads succeed, so a missing End entry in the log marks a
            // failed construction.
            calsavikCS_GlobalProcedures.AddToLog("calsavikColl_Products", "ctor", "End");
        }

        /// <summary>
        /// Maps the country name to the enum: only "AUSTRALIA", matched case-insensitively, gives
        /// Australia, and any other text, for example "Fiji", gives NewZealand. A null strCountry
        /// throws at ToUpper and reaches the caller wrapped.
        /// </summary>
        public calsavikColl_Products(string strCountry, string Region)
        {
            try
            {
                if (strCountry.ToUpper() == "AUSTRALIA")
                {
                    mCountry = calsavikEnumCountry.Australia;
                }
                else
                {
                    mCountry = calsavikEnumCountry.NewZealand;
                }
                // The region is looked up through the regions list for the country just chosen, so
                // this line must stay after mCountry is assigned.
                mRegion = calsavikColl_Lists.GetRegions(mCountry).GetItem(Region);

                ReadProductData();
                ReadDurabilityData();
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("calsavikColl_Products");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "calsavikColl_Products");
            }
        }

        /// <summary>
        /// Linear search with exact, case-sensitive comparison. It returns the first durability
        /// whose ID equals Id, or null when none does.
        /// </summary>
        public chhcs_Durability Durability(string Id)
        {
            foreach (chhcs_Durability d in Durabilities)
            {
                if (Id == d.ID)
                {
                    return d;
                }
            }
            return null;
        }

        /// <summary>
        /// Plain index access; an index outside 0..Count-1 throws ArgumentOutOfRangeException from
        /// List.
        /// </summary>
        public calsavikCS_Product Item(int Index)
        {
            return this[Index];
        }

        /// <summary>
        /// Case-insensitive match on ProductId that returns the first hit in list order. With
        /// required true a missing id throws, with the id placed into the %1 slot; with required
        /// false it returns null.
        /// </summary>
        public calsavikCS_Product Item(string Id, bool required = true)
        {
            foreach (calsavikCS_Product p in this)
            {
                if (Id.ToUpper() == p.ProductId.ToUpper())
                {
                    return p;
                }
            }
            if (required)
            {
                throw new calsavikCS_Exception("The product %1 is not on file", Id, "calsavikCS_Product.Item");
            }
            return null;
        }

        /// <summary>
        /// Matches the text, ignoring case, against short description, long description or GroupId,
        /// and returns the first product that matches any of them. There is no required flag: a
        /// miss always throws.
        /// </summary>
        public calsavikCS_Product ItemByDescription(string Description)
        {
            foreach (calsavikCS_Product p in this)
            {
                if ((Description.ToUpper() == p.ProductDescription.ToUpper()) || (Description.ToUpper() == p.ProductLongDescription.ToUpper()) || (Description.ToUpper() == p.GroupId.ToUpper()))
                {
                    return p;
                }
            }
            throw new calsavikCS_Exception("The product %1 is not on file ", Description, "calsavikCS_Product.ItemByDescription");
        }

        /// <summary>
        /// Each product is tested on its id and then on its descriptions before moving on. As a
        /// result, an earlier product whose description equals Id wins over a later product whose
        /// ProductId equals Id.
        /// </summary>
        public calsavikCS_Product ItemByIDorDescription(string Id, bool required = true)
        {
            foreach (calsavikCS_Product p in this)
            {
                if (Id.ToUpper() == p.ProductId.ToUpper())
                {
                    return p;
                }
                if ((Id.ToUpper() == p.ProductDescription.ToUpper()) || (Id.ToUpper() == p.ProductLongDescription.ToUpper()))
                {
                    return p;
                }
            }
            if (required)
            {
                throw new calsavikCS_Exception("The product %1 is not on file", Id, "calsavikCS_Product.Item");
            }
            return null;
        }

        /// <summary>
        /// Keeps ProductId unique within the list. A new id is appended, and a known id is replaced
        /// where it stands, so the list order stays stable when a later source overrides a product.
        /// </summary>
        private void AddOrReplace(calsavikCS_Product product)
        {
            // Uses the non-throwing form of Item, so an unknown id returns null instead of
            // raising.
            if (Item(product.ProductId, false) == null)
            {
                Add(product);
            }
            else
            {
                // Replaces the entry in place rather than removing and re-adding it, so indexes
                // held by callers still point at the same slot.
                for (int i = 0; i <= Count - 1; i++)
                {
                    if (this[i].ProductId == product.ProductId)
                    {
                        this[i] = product;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the embedded Materials.xml first and then, only when a client list exists, the
        /// client Materials.xml. Client products with the same id replace the base ones through
        /// AddOrReplace.
        /// </summary>
        private bool ReadProductData()
        {
            try
            {
                XmlReader reader = XmlReader.Create(calsavikCS_GlobalProcedures.GetResourceStream(this, "Materials.xml"));
                // AllowSpecification is true for both embedded resources, so every product loaded
                // here can be specified.
                if (!PopulateProducts(reader, true))
                {
                    return false;
                }
                // Both checks are needed: a null list would throw on Count, and an empty list
                // means no client resource is read.
                if ((designITLists.CustomFileData.ClientList != null) && (designITLists.CustomFileData.ClientList.Count > 0))
                {
                    reader = XmlReader.Create(calsavikCS_GlobalProcedures.GetClientResourceStream(this, "Materials.xml"));
                    if (!PopulateProducts(reader, true))
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (calsavikCS_Exception xE)
            {
                throw xE.AddTrace("ReadProductData");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "ReadProductData");
            }
        }

        /// <summary>
        /// Reads the embedded Durabilities.xml into Durabilities, filtered by mCountry. Calling it
        /// twice would append duplicates, because nothing clears the list first.
        /// </summary>
        private bool ReadDurabilityData()
        {
            try
            {
                XmlReader reader = XmlReader.Create(calsavikCS_GlobalProcedures.GetResourceStream(this, "Durabilities.xml"));
                if (!PopulateDurabilities(reader))
                {
                    return false;
                }
                return true;
            }
            catch (calsavikCS_Exception xE)
            {
                throw xE.AddTrace("ReadDurabilityData");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "ReadDurabilityData");
            }
        }

        /// <summary>
        /// Public entry point that runs the client-file scan and discards its success flag, so
        /// callers cannot tell whether the scan failed.
        /// </summary>
        public void GetClientProducts()
        {
            DoGetClientProducts();
        }

        /// <summary>
        /// Scans the client resource folder for files whose names start with MATERIALS_, ignoring
        /// case. Each file's text is decrypted using its file name, and the resulting XML is merged
        /// into the list. Any exception ends the scan and returns false, but products merged from
        /// earlier files stay in the list.
        /// </summary>
        private bool DoGetClientProducts()
        {
            try
            {
                if (designITLists.CLIENTRESOURCEFOLDER != null)
                {
                    // DirectoryInfo.GetFiles with no arguments lists only the top folder, in no
                    // guaranteed order. When two files define the same ProductId, which one wins
                    // through AddOrReplace is therefore not fixed.
                    FileInfo[] allclientFiles = designITLists.CLIENTRESOURCEFOLDER.GetFiles();
                    foreach (FileInfo F in allclientFiles)
                    {
                        if (F.Name.ToUpper().StartsWith("MATERIALS_"))
                        {
                            using (FileStream fs = (FileStream)F.OpenRead())
                            {
                                using (StreamReader sr = new StreamReader(fs))
                                {
                                    string fileContents = sr.ReadToEnd();
                                    var decrypt = new calsavikCS_Crypto();
                                    // The file name is passed along with the text, so renaming a
                                    // file changes the input to Decrypt.
                                    string xmlData = decrypt.Decrypt(F.Name, fileContents);

                                    // A blank decryption result skips the file instead of handing
                                    // an empty document to XmlReader.
                                    if (!(string.IsNullOrWhiteSpace(xmlData)))
                                    {
                                        XmlReader reader = XmlReader.Create(new StringReader(xmlData));
                                        // Whether products from this file can be specified is
                                        // decided per file by AllowCustomFileAccess, rather than
                                        // fixed at true as for the embedded resources.
                                        _ = PopulateProducts(reader, calsavikCS_GlobalProcedures.AllowCustomFileAccess(F, xmlData));
                                    }
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {

                return false;
            }
        }

        /// <summary>
        /// Streams the XML node by node. A start product element creates a fresh product and resets
        /// the x-component buffers; each recognised child element sets one property; the end
        /// product element commits the product only if bValid is still true. Order inside a product
        /// matters: provider sets bValid true, so the regions, ForClient and materialtype filters
        /// only take effect when they come after it. Each _x value must also appear before its _y
        /// partner. Returns true unless an exception is thrown.
        /// </summary>
        private bool PopulateProducts(XmlReader reader, bool AllowSpecification)
        {
            calsavikCS_Product P = null;
            string sResult;
            bool bResult = false;
            double dResult;
            int iResult;
            bool bValid = false;
            try
            {
                // Buffers for the x components and J2 loads. They are held until the matching _y
                // or live-load element arrives, and reset per product so values never leak from
                // the previous product.
                double FBx = 0.0;
                double Ex = 0.0;
                double FPx = 0.0;
                double FSx = 0.0;
                double Gx = 0.0;
                double J2DeadLoad = 0.0;
                double J2SnowLoad = 0.0;
                while (reader.Read())
                {
                    if ((reader.Name == "product") && reader.IsStartElement())
                    {
                        // The product gets this collection and the current region, so it is
                        // created for the same region used to filter it.
                        P = new calsavikCS_Product(this, mRegion);
                        bValid = false;
                        FBx = 0.0;
                        Ex = 0.0;
                        FPx = 0.0;
                        FSx = 0.0;
                        Gx = 0.0;
                        J2DeadLoad = 0.0;
                        J2SnowLoad = 0.0;
                    }

                    if ((reader.Name == "product") && (!reader.IsStartElement()))
                    {
                        if (bValid)
                        {
                            // When no FP value came from the XML (its x component is 0) and a size
                            // group was named by SD, the product's properties are loaded from that
                            // subgroup before it is stored.
                            if (P.FP.X == 0.0 & P.SDGroupSelected != "")
                            {
                                LoadProductSubGroup(P, P.SDGroupSelected);
                            }
                            // Set after all child elements are read, so this argument, not
                            // anything in the XML, decides the flag.
                            P.AllowSpecification = AllowSpecification;
                            AddOrReplace(P);
                        }
                    }

                    switch (reader.Name)
                    {
                        case "provider":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // Enum.Parse ignores case but throws ArgumentException for a name
                                // that is not in calsavikEnumCountry. That aborts the whole file
                                // rather than skipping one product.
                                if ((calsavikEnumCountry)Enum.Parse(typeof(calsavikEnumCountry), sResult, true) == mCountry)
                                {
                                    bValid = true;
                                }
                                else
                                {
                                    // Inside the switch, continue jumps to the next reader.Read of
                                    // the while loop. bValid stays false, so a product for another
                                    // country is dropped when its end element arrives.
                                    continue;
                                }

                                break;
                            }

                        case "id":
                            {
                                P.ProductId = reader.ReadInnerXml().Trim();
                                break;
                            }

                        case "regions":
                            {
                                string strRegions = reader.ReadInnerXml().Trim();
                                // A product excluded by the region rules is marked invalid. If
                                // provider appears later in the same product, it sets bValid back
                                // to true.
                                if (AddProductForRegion(strRegions) == false)
                                {
                                    bValid = false;
                                }

                                break;
                            }

                        case "ForClient":
                            {
                                string clientslist = reader.ReadInnerXml().Trim();
                                // The whole trimmed text is looked up as one entry in the client
                                // list, so it is not split on commas. Non-empty text expects
                                // CustomFileData.ClientList to be non-null.
                                if (!(string.IsNullOrEmpty(clientslist)) && (!(designITLists.CustomFileData.ClientList.Contains(clientslist))))
                                {
                                    bValid = false;
                                }

                                break;
                            }

                        case "description":
                            {
                                P.ProductDescription = reader.ReadInnerXml().Trim();
                                break;
                            }

                        case "longdescription":
                            {
                                P.ProductLongDescription = reader.ReadInnerXml().Trim();
                                break;
                            }

                        case "crosssection":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                P.CrossSection = (calsavikEnumCrossSection)Enum.Parse(typeof(calsavikEnumCrossSection), sResult, true);
                                break;
                            }

                        case "materialtype":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                P.MaterialCategory = (calsavikEnumMaterialCategory)Enum.Parse(typeof(calsavikEnumMaterialCategory), sResult, true);
                                // When the calling system is designITCommercial, only OSB and
                                // Plywood products are kept; every other category is marked
                                // invalid.
                                if ((designITLists.CallingSystem == calsavikEnumSystem.designITCommercial) && ((P.MaterialCategory != calsavikEnumMaterialCategory.OSB)
                                        && ((P.MaterialCategory != calsavikEnumMaterialCategory.Plywood))))
                                {
                                    bValid = false;
                                }

                                break;
                            }

                        case "materialtypedescription":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                P.MaterialTypeDescription = sResult;
                                break;
                            }

                        case "sizegroup":
                            {
                                P.SizeListName = reader.ReadInnerXml().Trim();
                                break;
                            }

                        case "timberdensity":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // Empty text or "0" leaves TimberDensity and UserSelectsTD at
                                // whatever the product constructor set. A value such as 550 is
                                // stored as 5.5 after the division by 100.
                                if ((sResult != "") && (sResult != "0"))
                                {
                                    _ = double.TryParse(sResult, out dResult);
                                    P.TimberDensity = dResult / 100.0;
                                    P.UserSelectsTD = false;
                                }

                                break;
                            }

                        case "TD":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // TD only applies when no fixed timber density was read earlier in
                                // the same product. An unparsable value becomes 0 through
                                // TryParse.
                                if (P.TimberDensity == 0.0)
                                {
                                    _ = int.TryParse(sResult, out iResult);
                                    P.TDSelected = iResult;
                                    P.TDDefault = iResult;
                                }

                                break;
                            }

                        case "TDS":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // The TD list is accepted only when a TD value greater than 0 was
                                // read before it, and then the user picks the density.
                                if (P.TDSelected > 0)
                                {
                                    P.SetTDList = sResult;
                                    P.UserSelectsTD = true;
                                }

                                break;
                            }

                        case "PHI1":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // TryParse is used, so bad text yields 0 rather than an exception.
                                _ = double.TryParse(sResult, out dResult);
                                P.PHI1 = dResult;
                                break;
                            }

                        case "PHI2":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = double.TryParse(sResult, out dResult);
                                P.PHI2 = dResult;
                                // PHI is taken from PHI1, so PHI1 must come before PHI2. A PHI2 of
                                // zero, or one that fails to parse, copies PHI1; for example PHI1
                                // 0.9 with PHI2 0 gives both 0.9.
                                P.PHI = P.PHI1;
                                if (P.PHI2 == 0.0)
                                {
                                    P.PHI2 = P.PHI1;
                                }

                                break;
                            }

                        case "FSJ":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = double.TryParse(sResult, out dResult);
                                P.FSJ = dResult;
                                break;
                            }

                        case "FB_x":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // Only buffered here; the FB plane is built when FB_y arrives. If
                                // FB_y is absent, DefaultProperties.FB is not set for this
                                // product.
                                _ = double.TryParse(sResult, out FBx);
                                break;
                            }

                        case "FB_y":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = double.TryParse(sResult, out dResult);
                                // A zero or unparsable y reuses x, so FB_x 38 with FB_y 0 produces
                                // the plane (38, 38).
                                if (dResult == 0.0)
                                {
                                    dResult = FBx;
                                }

                                P.DefaultProperties.FB = new calsavikCS_Product.calsavikPropertyPlane(FBx, dResult);
                                break;
                            }

                        case "FT":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = double.TryParse(sResult, out dResult);
                                P.DefaultProperties.FT = dResult;
                                break;
                            }

                        case "FC":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = double.TryParse(sResult, out dResult);
                                P.DefaultProperties.FC = dResult;
                                break;
                            }

                        case "E_x":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = double.TryParse(sResult, out Ex);
                                break;
                            }

                        case "E_y":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = double.TryParse(sResult, out dResult);
                                if (dResult == 0.0)
                                {
                                    dResult = Ex;
                                }

                                // Same x-then-y rule as FB: E is assigned only when E_y is read,
                                // from the buffered Ex and the y value, which falls back to Ex
                                // when it is zero.
                                P.E = new calsavikCS_Product.calsavikPropertyPlane(Ex, dResult);
                                break;
                            }

                        case "FP_x":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = double.TryParse(sResult, out FPx);
                                break;
                            }

                        case "FP_y":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = double.TryParse(sResult, out dResult);
                                if (dResult == 0.0)
                                {
                                    dResult = FPx;
                                }

                                // FP is built from the buffered x and the y value, with y falling
                                // back to x when it is zero.
                                P.FP = new calsavikCS_Product.calsavikPropertyPlane(FPx, dResult);
                                // A zero x component means no fixed FP value, so the user is made
                                // to choose a size group. The end-of-product check then loads that
                                // group.
                                if (FPx == 0.0)
                                {
                                    P.UserSelectsSD = true;
                                }

                                break;
                            }

                        case "FS_x":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = double.TryParse(sResult, out FSx);
                                break;
                            }

                        case "FS_y":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = double.TryParse(sResult, out dResult);
                                if (dResult == 0.0)
                                {
                                    dResult = FSx;
                                }

                                // Same x-then-y rule: FS goes into DefaultProperties and is set
                                // only when FS_y is present.
                                P.DefaultProperties.FS = new calsavikCS_Product.calsavikPropertyPlane(FSx, dResult);
                                break;
                            }

                        case "G_x":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = double.TryParse(sResult, out Gx);
                                break;
                            }

                        case "G_y":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = double.TryParse(sResult, out dResult);
                                if (dResult == 0.0)
                                {
                                    dResult = Gx;
                                }

                                // Same x-then-y rule for G: a zero G_y copies the buffered Gx.
                                P.G = new calsavikCS_Product.calsavikPropertyPlane(Gx, dResult);
                                break;
                            }

                        case "K9_TYPE":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // Exact, case-sensitive comparison; any text other than these
                                // three, including wrong case, falls back to LVL.
                                switch (sResult)
                                {
                                    case "LVL":
                                        {
                                            P.K9Type = calsavikK9Type.LVL;
                                            break;
                                        }

                                    case "Timber":
                                        {
                                            P.K9Type = calsavikK9Type.Timber;
                                            break;
                                        }

                                    case "Glulam":
                                        {
                                            P.K9Type = calsavikK9Type.Glulam;
                                            break;
                                        }

                                    default:
                                        {
                                            P.K9Type = calsavikK9Type.LVL;
                                            break;
                                        }
                                }

                                break;
                            }

                        case "J2_DEAD_LOAD":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // Unlike the TryParse fields, double.Parse throws on empty or bad
                                // text, which aborts the whole file. Dead and snow loads are only
                                // buffered until the live load is read.
                                J2DeadLoad = double.Parse(sResult, System.Globalization.NumberStyles.Float);
                                break;
                            }

                        case "J2_SNOW_LOAD":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                J2SnowLoad = double.Parse(sResult, System.Globalization.NumberStyles.Float);
                                break;
                            }

                        case "J2_LIVE_LOAD":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                double J2LiveLoad = double.Parse(sResult, System.Globalization.NumberStyles.Float);
                                // J2 is built only when the live load arrives, so dead and snow
                                // loads must come before it. A missing one counts as 0, because
                                // the buffers are reset for each product.
                                P.J2 = new calsavikCS_Product.calsavikJ2(J2DeadLoad, J2LiveLoad, J2SnowLoad);
                                break;
                            }

                        case "FCPLY":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // These ply and ELB values use Parse with NumberStyles.Float and
                                // the current culture, so an empty element throws instead of
                                // defaulting to 0.
                                P.FCPly = double.Parse(sResult, System.Globalization.NumberStyles.Float);
                                break;
                            }

                        case "FSPLY":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                P.FSPly = double.Parse(sResult, System.Globalization.NumberStyles.Float);
                                break;
                            }

                        case "EPLY":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                P.EPly = double.Parse(sResult, System.Globalization.NumberStyles.Float);
                                break;
                            }

                        case "ELB":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                P.ELB = double.Parse(sResult, System.Globalization.NumberStyles.Float);
                                break;
                            }

                        case "PreCamberRad":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // int.Parse with NumberStyles.Integer rejects decimals, so a value
                                // such as 1200.5 throws and aborts the read.
                                P.PrecamberRadius = int.Parse(sResult, System.Globalization.NumberStyles.Integer);
                                break;
                            }

                        case "UseAs":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // Case-insensitive parse; an unknown name throws and aborts the
                                // read.
                                P.UseAs = (calsavikEnumUseAs)Enum.Parse(typeof(calsavikEnumUseAs), sResult, true);
                                break;
                            }

                        case "LayIToutContext":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                P.LayIToutContext = sResult;
                                break;
                            }

                        case "OutriggerExclude":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                P.OutRiggerExclude = sResult;
                                break;
                            }

                        case "PostSizeGrp":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                P.PostSizeListName = sResult;
                                break;
                            }

                        case "SD":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // The default and the current selection start equal; code
                                // elsewhere may change only the selected group.
                                P.SDGroupDefault = sResult;
                                P.SDGroupSelected = sResult;
                                break;
                            }

                        case "SDS":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                P.SetSDGroupList = sResult;
                                break;
                            }

                        case "Config2":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // TryParse leaves 0 on bad text, so an unparsable thickness
                                // becomes 0.
                                _ = int.TryParse(sResult, out iResult);
                                P.Config2Thickness = iResult;
                                break;
                            }

                        case "DITContext":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                P.DITContext = sResult;
                                break;
                            }

                        case "userselectssizes":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // bool.TryParse accepts True or False in any case, ignoring
                                // surrounding whitespace; anything else gives false.
                                _ = bool.TryParse(sResult, out bResult);
                                P.UserSelectsSizes = bResult;

                                break;
                            }

                        case "MaxSection":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = int.TryParse(sResult, out iResult);
                                P.NoSectionsOverride = iResult;
                                break;
                            }

                        case "MinEndBear":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = int.TryParse(sResult, out iResult);
                                P.MinimumEndBearing = iResult;
                                break;
                            }

                        case "MinIntBear":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = int.TryParse(sResult, out iResult);
                                P.MinimumIntBearing = iResult;
                                break;
                            }

                        case "Durabilities":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // A new list replaces any earlier one, so a repeated element keeps
                                // only its last value.
                                P.Durabilities = new List<string>();
                                // Split on commas without trimming, so "A, B" stores "A" and " B"
                                // with a leading space, and an empty element stores one empty
                                // string.
                                string[] arr = sResult.Split(',');
                                foreach (string resultstring in arr)
                                    P.Durabilities.Add(resultstring);
                                break;
                            }

                        case "LIOPriceIncr":              // Price Increment Entry
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = bool.TryParse(sResult, out bResult);
                                P.layIToutPriceIncreEntry = bResult;
                                break;
                            }

                        case "LIOLen":              // product.layIToutEndIncrement
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // Unparsable text gives 0 through TryParse.
                                _ = int.TryParse(sResult, out iResult);
                                P.layIToutEndIncrement = iResult;
                                break;
                            }

                        case "LIOFascia":             // LayItOut fascia
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = bool.TryParse(sResult, out bResult);
                                P.IsLayIToutFascia = bResult;
                                break;
                            }

                        case "ForCalcIT":             // CalcIt Product
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = bool.TryParse(sResult, out bResult);
                                P.IsCalcITProduct = bResult;
                                break;
                            }

                        case "CALSAVIKProduct":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = bool.TryParse(sResult, out bResult);
                                P.IsCALSAVIKProduct = bResult;
                                break;
                            }

                        case "LIOPriceUOM":              // Price UOM
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // The unit code is stored as a plain integer; bad text gives 0.
                                _ = int.TryParse(sResult, out iResult);
                                P.PriceUOM = iResult;
                                break;
                            }

                        case "LIODeckJoist":             // Use material for LayItOut Deck Joists
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = bool.TryParse(sResult, out bResult);
                                P.UseForLayITOutDeckJoists = bResult;
                                break;
                            }

                        case "DefaultAvail":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = bool.TryParse(sResult, out bResult);
                                P.DefaultAvailable = bResult;
                                break;
                            }

                        case "UseAsOR":             // Use material as outrigger
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = bool.TryParse(sResult, out bResult);
                                P.Use_as_Outrigger = bResult;
                                break;
                            }

                        case "FJCalc":             // Use material for Floor joist calculation
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = bool.TryParse(sResult, out bResult);
                                P.UseForFJCalc = bResult;
                                break;
                            }

                        case "BearerCalc":             // Use material for Bearer calculation
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = bool.TryParse(sResult, out bResult);
                                P.UseForBearerCalc = bResult;
                                break;
                            }

                        case "LIOBeam":             // Use material for LayItOut Beam calculation
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = bool.TryParse(sResult, out bResult);
                                P.UseForLayITOutBeams = bResult;
                                break;
                            }

                        case "LIOFJ":             // Use material for LayItOut Floor Joist calculation
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = bool.TryParse(sResult, out bResult);
                                P.UseForLayITOutJoists = bResult;
                                break;
                            }

                        case "MnuName":             // The name of the menu
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                P.MenuName = sResult;
                                break;
                            }

                        case "MnuGrp":             // The group of the menu
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                P.MenuGroup = sResult;
                                break;
                            }

                        case "DisplayInMenu":             // Display in menu
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                _ = bool.TryParse(sResult, out bResult);
                                P.DisplayInMenu = bResult;
                                break;
                            }

                        case "DITDECK":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // Case-insensitive enum parse; an unknown value throws and aborts
                                // the read.
                                P.AllowInDecks = (calsavikAllowInDecks)Enum.Parse(typeof(calsavikAllowInDecks), sResult, true);
                                break;
                            }
                    }
                }
            }
            catch (calsavikCS_Exception xe)
            {
                throw xe.AddTrace("PopulateProducts");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "PopulateProducts");
            }
            // Reached whenever no exception occurred. Every failure inside the loop throws
            // instead, so this method never returns false.
            return true;
        }

        /// <summary>
        /// Decides whether a product applies to mRegion from a comma-separated list of entries,
        /// each a sign character followed by a region id. "+id" lists a region that is allowed; any
        /// other sign lists a region that is excluded. Each entry resets the result, so a
        /// non-matching list is decided by its last entry. With region R2: "+R1,+R2" gives true,
        /// "+R1" gives false, "-R2" gives false, "-R1" gives true, and "+R1,-R3" gives true.
        /// </summary>
        private bool AddProductForRegion(string strRegions)
        {
            try
            {
                bool bRegion = true;
                // No region set, an empty list, or a region whose Id is "All" accepts every
                // product.
                if ((mRegion != null) && (strRegions != "") && (mRegion.Id != "All"))
                {
                    string[] arrRegions = new string[] { };

                    if (strRegions.Contains(","))
                    {
                        arrRegions = strRegions.Split(',');
                    }
                    else
                    {
                        Array.Resize(ref arrRegions, 1);
                        arrRegions[0] = strRegions;
                    }

                    foreach (string s in arrRegions)
                    {
                        // The first character is taken as the sign. An empty entry, as from a
                        // trailing comma, makes Substring throw; a space after a comma becomes the
                        // sign and turns that entry into an exclusion.
                        string sSign = s.Substring(0, 1);
                        string region = s.Substring(1, s.Length - 1);
                        if (sSign == "+")
                        {
                            // A + entry starts as not allowed and becomes allowed only when its
                            // region matches, which stops the loop.
                            bRegion = false;
                            if (region == mRegion.Id)
                            {
                                bRegion = true;
                                break;
                            }
                        }
                        else
                        {
                            // A non-plus entry starts as allowed and is rejected only when its
                            // region matches, which also stops the loop.
                            bRegion = true;
                            if (region == mRegion.Id)
                            {
                                bRegion = false;
                                break;
                            }
                        }
                    }
                }
                return bRegion;
            }
            catch (calsavikCS_Exception xe)
            {
                throw xe.AddTrace("AddSectionForRegion");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "AddSectionForRegion");
            }
        }

        /// <summary>
        /// Same streaming pattern as PopulateProducts. A start Durability element creates a new
        /// entry, Country marks it valid when it equals mCountry, and the end element appends valid
        /// entries to Durabilities. An unknown country name throws from Enum.Parse and aborts the
        /// read.
        /// </summary>
        private bool PopulateDurabilities(XmlReader reader)
        {
            try
            {
                chhcs_Durability D = null;
                string sResult;
                bool bValid = false;
                while (reader.Read())
                {
                    if ((reader.Name == "Durability") && reader.IsStartElement())
                    {
                        D = new chhcs_Durability();
                        bValid = false;
                    }
                    if ((reader.Name == "Durability") && (!reader.IsStartElement()))
                    {
                        if (bValid)
                        {
                            Durabilities.Add(D);
                        }
                    }

                    switch (reader.Name)
                    {
                        case "Country":
                            {
                                sResult = reader.ReadInnerXml().Trim();
                                // A mismatched country leaves bValid false, so the entry is read
                                // but never added.
                                if ((calsavikEnumCountry)Enum.Parse(typeof(calsavikEnumCountry), sResult, true) == mCountry)
                                {
                                    bValid = true;
                                }

                                break;
                            }

                        case "ID":
                            {
                                // Assigning before any Durability start element would fail on a
                                // null D; the exception is wrapped below.
                                D.ID = reader.ReadInnerXml().Trim();
                                break;
                            }

                        case "CMBText":
                            {
                                D.cmbText = reader.ReadInnerXml().Trim();
                                break;
                            }

                        case "DesignCertText":
                            {
                                D.DesignCertText = reader.ReadInnerXml().Trim();
                                break;
                            }
                    }
                }
            }
            catch (calsavikCS_Exception xe)
            {
                throw xe.AddTrace("PopulateDurabilities");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "PopulateDurabilities");
            }
            return true;
        }

        /// <summary>
        /// Forwards to the product's own loader. PopulateProducts calls it when FP was not given
        /// and an SD group was.
        /// </summary>
        internal void LoadProductSubGroup(calsavikCS_Product product, string SubGroup)
        {
            product.LoadProductSubGroup(SubGroup);
        }

        /// <summary>
        /// Looks up the product whose id or description is FASCIA, ignoring case. It throws if
        /// there is none, because required defaults to true.
        /// </summary>
        public calsavikCS_Product GetFascia()
        {
            return ItemByIDorDescription("FASCIA");
        }

        /// <summary>
        /// Finds the product by id or description and lets it format the depth and breadth. An
        /// unknown product throws before any formatting.
        /// </summary>
        public string CreateDisplayStringFromDandB(string sProduct, int iD, int ib)
        {
            return ItemByIDorDescription(sProduct).CreateDisplayStringFromDandB(iD, ib);
        }

        /// <summary>
        /// Returns one result per input id, in order. Unknown ids add null entries, so the result's
        /// Count always equals the input Count.
        /// </summary>
        public List<chhcs_Durability> GetDurabilitiesAsList(List<string> thelist)
        {
            List<chhcs_Durability> result = new List<chhcs_Durability>();
            foreach (string s in thelist)
            {
                result.Add(Durability(s));
            }
            return result;
        }

        public void BreakUpDisplayString(string sProduct, string DisplayString, out int D, out int B)
        {
            // The out values are zeroed first so they are defined even if the product's parser
            // leaves them untouched. An unknown product throws from the lookup.
            D = 0;
            B = 0;
            ItemByIDorDescription(sProduct).BreakUpDisplayString(DisplayString, ref D, ref B);
        }

        /// <summary>
        /// Collects the products whose DITContext is PREF, ignoring case, in list order.
        /// </summary>
        public List<calsavikCS_Product> ProductsForPreferences()
        {
            List<calsavikCS_Product> products = new List<calsavikCS_Product>();
            foreach (calsavikCS_Product p in this)
            {
                if (p.DITContext.ToUpper() == "PREF")
                {
                    products.Add(p);
                }
            }
            return products;
        }

        /// <summary>
        /// Maps long description to id for the preference products flagged for calculation. Two
        /// such products with the same long description make Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        public Dictionary<string, string> AncillaryProductsForCalculation()
        {
            Dictionary<string, string> products = new Dictionary<string, string>();
            foreach (calsavikCS_Product p in ProductsForPreferences())
            {
                if (p.UseForCalculation)
                {
                    products.Add(p.ProductLongDescription, p.ProductId);
                }
            }
            return products;
        }

        public List<string> ProductsForCalculation(string ScreenId)
        {
            // The screen name is parsed ignoring case. An unknown name throws ArgumentException
            // here without being wrapped.
            calsavikEnumScreenNames eScreen = (calsavikEnumScreenNames)Enum.Parse(typeof(calsavikEnumScreenNames), ScreenId, true);
            List<string> products = new List<string>();
            switch (eScreen)
            {
                case calsavikEnumScreenNames.CalcIt:
                case calsavikEnumScreenNames.Bearers:
                case calsavikEnumScreenNames.Joists:
                // The default label shares this branch, so every screen except Posts and Stairs
                // gets the literal CALSAVIK first, followed by the ids of the PREF products.
                default:
                    products.Add("CALSAVIK");
                    foreach (calsavikCS_Product p in this)
                    {
                        if (p.DITContext.ToUpper() == "PREF")
                        {
                            products.Add(p.ProductId);
                        }
                    }
                    break;
                // Posts and Stairs instead list every product that names a post size group.
                case calsavikEnumScreenNames.Posts:
                case calsavikEnumScreenNames.Stairs:
                    foreach (calsavikCS_Product p in this)
                    {
                        if (p.PostSizeListName != "")
                        {
                            products.Add(p.ProductId);
                        }
                    }
                    break;
            }
            return products;
        }

        /// <summary>
        /// Collects distinct display depths, in first-seen order, from every product whose long
        /// description equals the argument, ignoring case. Only I-joist and solid sections
        /// contribute. The foreach casts each size to the stated type, so a size of another type
        /// throws InvalidCastException.
        /// </summary>
        public List<double> GetAllDepths(string Product)
        {
            List<double> depths = new List<double>();
            foreach (calsavikCS_Product p in this)
            {
                if (Product.ToUpper() == p.ProductLongDescription.ToUpper())
                {
                    if (p.CrossSection == calsavikEnumCrossSection.iJoist)
                    {
                        foreach (calsavikCS_IbeamSection s in p.SizeList())
                        {
                            if (depths.Contains(s.DepthDisplay) == false)
                            {
                                depths.Add(s.DepthDisplay);
                            }
                        }
                    }
                    else if (p.CrossSection == calsavikEnumCrossSection.SolidSection)
                    {
                        foreach (calsavikCS_SolidSection s in p.SizeList())
                        {
                            if (depths.Contains(s.DepthDisplay) == false)
                            {
                                depths.Add(s.DepthDisplay);
                            }
                        }
                    }
                }
            }
            return depths;
        }

        /// <summary>
        /// With FloorJoists false every product is scanned; with true, only those flagged for
        /// LayItOut joists. I-joists contribute FlangeWidth and solid sections contribute
        /// BreadthDisplay, with duplicates removed in first-seen order.
        /// </summary>
        public List<double> GetAllBreadths(bool FloorJoists)
        {
            List<double> breadths = new List<double>();
            foreach (calsavikCS_Product p in this)
            {
                if ((FloorJoists == false) || (FloorJoists && p.UseForLayITOutJoists))
                {
                    if (p.CrossSection == calsavikEnumCrossSection.iJoist)
                    {
                        foreach (calsavikCS_IbeamSection s in p.SizeList())
                        {
                            if (breadths.Contains(s.FlangeWidth) == false)
                            {
                                breadths.Add(s.FlangeWidth);
                            }
                        }
                    }
                    else if (p.CrossSection == calsavikEnumCrossSection.SolidSection)
                    {
                        foreach (calsavikCS_SolidSection s in p.SizeList())
                        {
                            if (breadths.Contains(s.BreadthDisplay) == false)
                            {
                                breadths.Add(s.BreadthDisplay);
                            }
                        }
                    }
                }
            }
            return breadths;
        }

        /// <summary>
        /// Same distinct-breadth collection as above, filtered by material category instead of the
        /// joist flag.
        /// </summary>
        public List<double> GetAllBreadths(calsavikEnumMaterialCategory Category)
        {
            List<double> breadths = new List<double>();
            foreach (calsavikCS_Product p in this)
            {
                if (p.MaterialCategory == Category)
                {
                    if (p.CrossSection == calsavikEnumCrossSection.iJoist)
                    {
                        foreach (calsavikCS_IbeamSection s in p.SizeList())
                        {
                            if (breadths.Contains(s.FlangeWidth) == false)
                            {
                                breadths.Add(s.FlangeWidth);
                            }
                        }
                    }
                    else if (p.CrossSection == calsavikEnumCrossSection.SolidSection)
                    {
                        foreach (calsavikCS_SolidSection s in p.SizeList())
                        {
                            if (breadths.Contains(s.BreadthDisplay) == false)
                            {
                                breadths.Add(s.BreadthDisplay);
                            }
                        }
                    }
                }
            }
            return breadths;
        }

        /// <summary>
        /// Finds the solid section with the given display depth and the smallest display breadth.
        /// When the member's product is an I-joist, the candidates are every product whose
        /// description contains HYSPAN (ignoring case); otherwise only the member's own product is
        /// searched. Both refs stay null when nothing matches.
        /// </summary>
        public void GetSmallesthySPANSizeForDepth(string CommonMemberProduct, int iDepth, ref calsavikCS_Product SmallestProduct, ref calsavikCS_SolidSection SmallestSize)
        {
            SmallestSize = null;
            SmallestProduct = null;
            calsavikCS_Product p;
            List<string> wTimbers = new List<string>();
            // Throws if the description matches no product, since ItemByDescription has no
            // non-throwing form.
            calsavikCS_Product MProduct = ItemByDescription(CommonMemberProduct);
            if (MProduct.CrossSection == calsavikEnumCrossSection.iJoist)
            {
                foreach (calsavikCS_Product loopTo in this)
                {
                    p = loopTo;
                    if (p.ProductDescription.ToUpper().Contains("HYSPAN"))
                    {
                        wTimbers.Add(p.ProductDescription);
                    }
                }
            }
            else
            {
                wTimbers.Add(MProduct.ProductDescription);
            }

            foreach (string s in wTimbers)
            {
                // Each candidate is fetched again by description. That returns the first product
                // matching the text on description, long description or group, which may be a
                // different product that shares the text.
                p = ItemByDescription(s);
                foreach (calsavikCS_SolidSection L in p.SizeList())
                {
                    if (L.DepthDisplay == iDepth)
                    {
                        if (SmallestSize == null)
                        {
                            SmallestSize = L;
                            SmallestProduct = p;
                        }
                        else
                        {
                            // Strict less-than keeps the first section found on ties. For example,
                            // breadths 45 then 45 then 63 at the requested depth keep the first 45
                            // and its product.
                            if (L.BreadthDisplay < SmallestSize.BreadthDisplay)
                            {
                                SmallestSize = L;
                                SmallestProduct = p;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shallow copy: the new list holds the same product objects, so changing a product through
        /// the clone also changes it here. Durabilities, country and region are not copied, because
        /// the clone comes from the parameterless constructor.
        /// </summary>
        internal calsavikColl_Products Clone()
        {
            calsavikColl_Products clone = new calsavikColl_Products();
            foreach (calsavikCS_Product p in this)
            {
                clone.Add(p);
            }
            return clone;
        }
    }
}
