/*
 * Builds and queries a list of timber sections for one product and region, loaded from embedded
 * XML size lists for solid, glulam and I-beam products, or for plywood by supplier country. After
 * the embedded list, matching client resource streams and client folder files are parsed into the
 * same list. The parsers share mProduct for size-list names, TimberDensity and default strengths,
 * and share mRegion for filtering by AddSectionForRegion. Lookups go by index, by display depth
 * and breadth, or by normalised id or display name. For a solid product, an unknown "D x B" text
 * yields a new section that is built on the fly and not stored.
 */
using solsaFen;
using solsaFen.Cryptology;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;


namespace solsaFen
{
    /// <summary>
    /// collection of calsavikSection instances (optionally for a specific region)
    /// </summary>
    public class calsavikColl_Sections : List<calsavikCS_Section>
    {

        /// <summary>
        /// Set by the full constructor and again by the read methods before any parser runs. It
        /// supplies SizeListName, TimberDensity and DefaultProperties to the parsers and to
        /// Item(string). DoPopulatePlywoodList overwrites it with each plywood product it matches.
        /// </summary>
        private calsavikCS_Product mProduct;                   // the product these sections belong to
        /// <summary>
        /// Only the full constructor sets this. AddSectionForRegion compares its Id with the region
        /// tokens in the XML, and the placeholder Id "All" turns that filtering off.
        /// </summary>
        private calsavikCS_Region mRegion;                     // the current region
        // reference to product collection links to all products for a member
        private calsavikColl_Products ProductCollection;

        /// <summary>
        /// Constructor
        /// </summary>
        internal calsavikColl_Sections()
        {

        }

        /// <summary>
        /// Keeps only the product collection. PopulatePlywoodList resolves each plywood material
        /// group through ProductCollection, so a collection that will load plywood needs this
        /// value.
        /// </summary>
        internal calsavikColl_Sections(calsavikColl_Products ProdColl)
        {
            ProductCollection = ProdColl;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        internal calsavikColl_Sections(calsavikColl_Products ProdColl, calsavikCS_Region Region, calsavikCS_Product product, bool Posts=false)
        {
            this.ProductCollection  = ProdColl;
            this.mRegion = Region;
            // A missing region becomes a placeholder whose Id is "All". With that Id,
            // AddSectionForRegion accepts every section whatever its region list says.
            if (this.mRegion == null)
            {
                this.mRegion = new calsavikCS_Region();
                this.mRegion.Id = "All";
            }
            // This must be stored before reading, because the populate helpers and the
            // client-folder passes read mProduct rather than the argument.
            this.mProduct = product;

            // With Posts set, the solid-size parser runs against PostSizeListName whatever the
            // product's cross section is. Without it, ReadSectionData picks a parser by product
            // type.
            if (Posts)
            {
                // A blank size-list name reads nothing and leaves the collection empty.
                if (!string.IsNullOrWhiteSpace(product.PostSizeListName))
                {
                    this.ReadPostSectionData(product);
                }
            }
            else if (!string.IsNullOrWhiteSpace(product.SizeListName))
            {
                this.ReadSectionData(product);
            }
        }


        /// <summary>
        /// Return the sections by index
        /// </summary>
        public calsavikCS_Section Item(int Index)
        {
            // This is plain list indexing, so an index outside 0..Count-1 throws the standard List
            // out-of-range exception instead of a calsavikCS_Exception.
            return this[Index];
        }

        /// <summary>
        /// Return the list of available depths
        /// </summary>
        public List<double> GetDepthList()
        {
            // Collects distinct DepthDisplay values in first-seen order. For sections 90x45, 90x35
            // and 140x45 the result is [90, 140].
            List<double> TheList = new List<double>();
            foreach (calsavikCS_Section section in this)
            {
                if (!TheList.Contains(section.DepthDisplay))
                {
                    TheList.Add(section.DepthDisplay);
                }
            }
            return TheList;
        }

        /// <summary>
        /// Return the requested section
        /// </summary>
        public calsavikCS_Section Item(int D, int B, bool required = true)
        {
            // Returns the first section in list order whose display depth and breadth both equal
            // the request. The single & evaluates both sides, but on bools it still acts as a
            // logical AND.
            foreach (calsavikCS_Section Section in this)
            {
                if (D == Section.DepthDisplay & B == Section.BreadthDisplay)
                {
                    return Section;
                }
            }

            // When nothing matches, required decides between throwing with the "D x B" text and
            // returning null.
            if (required)
            {
                throw new calsavikCS_Exception("An invalid 'd x b' (%1) was entered", D + " x " + B, "calsavikCS_Section.Item");
            }
            return null;
        }

        /// <summary>
        /// Return the requested solid section
        /// </summary>
        public calsavikCS_SolidSection SolidItem(int D, int B, bool required = true)
        {
            // Returns null when the match is not a solid section, for example an I-beam. It also
            // returns null when nothing is found and required is false.
            calsavikCS_Section Section = Item(D, B, required);

            if (Section is calsavikCS_SolidSection)
            {
                return (calsavikCS_SolidSection)Section;
            }

            return null;
        }

        /// <summary>
        /// Return the requested solid section
        /// </summary>
        public calsavikCS_SolidSection SolidItem(string Id, bool required = true)
        {
            // Item(string) may create a new solid section for a product with a Solid cross
            // section. That section is returned here but is not added to the collection.
            calsavikCS_Section Section = Item(Id, required);

            if (Section is calsavikCS_SolidSection)
            {
                return (calsavikCS_SolidSection)Section;
            }

            return null;
        }

        /// <summary>
        /// Return the requested solid section based on index
        /// </summary>
        public calsavikCS_SolidSection SolidItem(int index)
        {
            // Index lookup throws for an out-of-range index. A section of another type at that
            // index gives null.
            calsavikCS_Section Section = Item(index);

            if (Section is calsavikCS_SolidSection)
            {
                return (calsavikCS_SolidSection)Section;
            }

            return null;
        }

        /// <summary>
        /// Return the requested solid section
        /// </summary>
        public calsavikCS_IbeamSection IBeamItem(string Id, bool required = true)
        {
            // The same id matching as Item(string) is used, then the result is narrowed to an
            // I-beam section, giving null for any other type.
            calsavikCS_Section Section = Item(Id, required);

            if (Section is calsavikCS_IbeamSection)
            {
                return (calsavikCS_IbeamSection)Section;
            }

            return null;
        }


        /// <summary>
        /// Returns the requested section based on ID
        /// </summary>
        public calsavikCS_Section Item(string Id, bool required = true)
        {
            string ReqSection;
            string ListSection;

            // The request is uppercased and stripped of spaces, so "90 x 45" becomes "90X45"
            // before comparison.
            ReqSection = Id.ToUpper();
            ReqSection = ReqSection.Replace(" ", "");

            foreach (calsavikCS_Section Section in this)
            {
                // Each section's Id is tried first and then its DisplayName, each uppercased with
                // spaces and hyphens removed. The first section in list order that matches either
                // one wins.
                ListSection = Section.Id.ToUpper().Replace(" ", "");
                ListSection = ListSection.Replace("-", "");
                if (ReqSection == ListSection)
                {
                    return Section;
                }
                ListSection = Section.DisplayName.ToUpper().Replace(" ", "");
                ListSection = ListSection.Replace("-", "");
                if (ReqSection == ListSection)
                {
                    return Section;
                }
            }

            // return  a non-description section.
            // description must be 'D x B' format
            // we are currently only interested in plywood solid sections
            // which are not predefined
            if (mProduct != null && mProduct.CrossSection == calsavikEnumCrossSection.Solid)
            {
                // The fallback applies only to products whose cross section is Solid. "140 x 45"
                // uppercases and splits on 'X' into ["140", "45"]. Text without an X leaves B at
                // 0.
                string[] DxB = Id.ToUpper().Replace(" ", "").Split('X');
                double D;
                double B = 0;

                // A failed parse leaves the value at 0, and the zero check below turns that into
                // an exception.
                double.TryParse(DxB[0], out D);
                if (DxB.Length > 1)
                {
                    double.TryParse(DxB[1], out B);
                }

                // check for valid entry
                if (D==0 || B == 0)
                {
                    // This throws whatever required is set to, so for a Solid product a
                    // non-dimension id that matches no section raises an exception even when the
                    // caller asked for null.
                    throw new calsavikCS_Exception("An invalid 'd x b' (%1) was entered", Id, "calsavikCS_Section.Item");
                }

                double TmpD = D;
                double TmpB = B;
                
                // Breadths of 90 or more get an effective breadth 2 less: 90 gives 88, while 70
                // stays 70. The effective depth equals the nominal depth.
                if (B >= 90)
                {
                    TmpB = B - 2;
                }

                // Self weight is D times B divided by 1,000,000, times TimberDensity. A 140x45
                // request gives 0.0063 × density. The casts below truncate fractions, so
                // "140.5x45" stores depth 140.
                double SelfWeight = (D * B) / 1000000 * mProduct.TimberDensity;

                // add to the collection
                calsavikCS_SolidSection NewSection = new calsavikCS_SolidSection((int)D, (int)B, (int)TmpD, (int)TmpB, SelfWeight);

                // set the properties
                NewSection.AlternateProperties = new calsavikCS_AlternateProductProperties();
                // FB and FS are fresh planes built from the product defaults, so changing this
                // section's values does not alter the product's. FC and FT are copied as plain
                // numbers.
                NewSection.AlternateProperties.FB = new calsavikCS_Product.calsavikPropertyPlane(mProduct.DefaultProperties.FB.X, mProduct.DefaultProperties.FB.Y);
                NewSection.AlternateProperties.FC = mProduct.DefaultProperties.FC;
                NewSection.AlternateProperties.FS = new calsavikCS_Product.calsavikPropertyPlane(mProduct.DefaultProperties.FS.X, mProduct.DefaultProperties.FS.Y);
                NewSection.AlternateProperties.FT = mProduct.DefaultProperties.FT;

                // Each call for the same unlisted size returns a new, separate instance.
                return NewSection;
            }

            if (required)
            {
                throw new calsavikCS_Exception("An invalid 'd x b' (%1) was entered", Id, "calsavikCS_Section.Item");
            }
            return null;
        }

        /// <summary>
        /// Return  a list of brackets which will mach the section
        /// </summary>
        public List<calsavikCS_Bracket> MemberBrackets(calsavikColl_Brackets Brackets, int ReqNumSections, string ReqSection, calsavikCS_Bracket.calsavikEnumBracketApplication Application)
        {
            List<calsavikCS_Bracket> ListOfBrackets = new List<calsavikCS_Bracket>();

            // check section exists 
            calsavikCS_Section section = this.Item(ReqSection, true);
            if (section == null)
            {
                return null;
            }
            else
            {
                // The request is compared with each bracket's IBeamList entries after both have
                // spaces removed and are uppercased. Hyphens are not stripped here.
                ReqSection = ReqSection.Replace(" ", "").ToUpper();
                {
                    string ListSection = "";
                    foreach (calsavikCS_Bracket Bracket in Brackets)
                    {
                        // A bracket qualifies when its application is Any or equals the requested
                        // application.
                        if ((Bracket.Application == calsavikCS_Bracket.calsavikEnumBracketApplication.Any | Application == Bracket.Application))
                        {
                            {
                                foreach (calsavikCS_Bracket.calsavikCS_IBeamList Item in Bracket.IBeamList)
                                {
                                    ListSection = Item.IBEAM;
                                    ListSection = ListSection.Replace(" ", "").ToUpper();
                                    if ((ReqSection.ToUpper() == ListSection.ToUpper()))
                                    {
                                        // need at least 1 section available for the bracket
                                        if (ReqNumSections == Item.NumSections | ReqNumSections == -1)
                                        {
                                            ListOfBrackets.Add(Bracket);
                                            // Stopping at the first matching entry adds each
                                            // bracket at most once, in the bracket collection's
                                            // order.
                                            break;
                                        }
                                    }
                                }
                            }


                        }
                    }
                }
                return ListOfBrackets;
            }


        }

        /// <summary>
        /// clone the object... clone all sections
        /// </summary>
        public calsavikColl_Sections Clone()
        {
            // clone the object
            calsavikColl_Sections tmpTarget = new calsavikColl_Sections();
            // The copy is made with the parameterless constructor, so it carries no product,
            // region or product collection. On the copy, Item(string) therefore never creates a
            // section from "D x B" text. Each section is cloned through its own Clone.
            foreach (calsavikCS_Section Source in this)
            {
                tmpTarget.Add(Source.Clone());
            }

            return tmpTarget;
        }

        /// <summary>
        /// Scans for the first section, in list order, with DepthDisplay equal to Depth and
        /// BreadthDisplay greater than Breadth. It writes that breadth back and returns true. The
        /// scan itself does not use the counter; each failed pass sets Breadth to 0 and advances
        /// Section, up to 2. Example with the list 90x35, 90x45, Depth 90, Breadth 45 and Section
        /// 0: the first pass finds nothing, and the next pass returns 35 with Section 1. A starting
        /// Section above 2 returns false and leaves the values unchanged.
        /// </summary>
        public bool GetNextDepthSize(ref int Section, ref int Depth, ref int Breadth)
        {
            calsavikCS_Section TempSection = null;
            for (int i = Section; i <= 2; i++)
            {
                Section = i;

                for (int ii = 0; ii <= this.Count - 1; ii++)
                {
                    TempSection = this[ii];
                    if (TempSection.DepthDisplay == Depth && TempSection.BreadthDisplay > Breadth)
                    {
                        Breadth = System.Convert.ToInt32(TempSection.BreadthDisplay);
                        return true;
                    }
                }
                Breadth = 0;
            }

            return false;
        }

        #region reading product data
        /// <summary>
        /// Reads post sizes through the solid-size parser using PostSizeListName. That parser
        /// returns true or throws, so the result is true whenever this returns.
        /// </summary>
        private bool ReadPostSectionData(calsavikCS_Product product)
        {
            // read in products matching the supplier and product from the resource  | order by priority

            bool boolDataFound = false;
            mProduct = product;

            try
            {
                if (PopulateSolidSizeList(product, product.PostSizeListName))
                {
                    boolDataFound = true;
                }

                return boolDataFound;

            }
            catch (calsavikCS_Exception ex)
            {
                // Library exceptions gain a trace entry and are rethrown, while any other
                // exception is wrapped with the same label.
                throw ex.AddTrace("ReadProductData");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "ReadProductData");
            }

        }

        /// <summary>
        /// IsGlulam is checked before the cross section, so a glulam product takes the glulam path.
        /// Any remaining product that is not Solid is treated as an I-beam.
        /// </summary>
        private bool ReadSectionData(calsavikCS_Product product)
        {
            // read in products matching the supplier and product from the resource  | order by priority
            bool boolDataFound = false;


            try
            {
                mProduct = product;

                if (product.IsGlulam())
                {
                    PopulateGlulamSizeList(product, product.SizeListName);
                }
                else if (product.CrossSection == calsavikEnumCrossSection.Solid)
                {
                    PopulateSolidSizeList(product, product.SizeListName);
                }
                else
                {
                    // its an ibeam section
                    // ibeams are indexed from cache as sizes are dictated by supplier
                    PopulateIBeamSizeList(product);
                }

                // This is reached only when the chosen parser returned, so a false result never
                // leaves this method.
                boolDataFound = true;

            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("ReadSectionData");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "ReadSectionData");
            }
            return boolDataFound;
        }

        private bool PopulateGlulamSizeList(calsavikCS_Product product, string SizeListName)
        {
            try
            {
                // The embedded GlulamSizes.xml is read first, and matching files from the client
                // folder are appended after it.
                XmlReader reader = XmlReader.Create(calsavikCS_GlobalProcedures.GetResourceStream(this, "GlulamSizes.xml"));
                DoPopulateGlulamSizeList(reader, SizeListName);

                // The client-folder delegate contains no await, so its whole body runs inside the
                // task. Wait returns only after every matching file has been processed.
                if (designITLists.CLIENTRESOURCEFOLDER != null)
                {
                    System.Threading.Tasks.Task Task = new System.Threading.Tasks.Task(DoGetClientGLSection);
                    Task.Start();
                    Task.Wait();
                }
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("PopulateGLSizeList");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "PopulateGLSizeList");
            }

            return true;
        }

        /// <summary>
        /// Goes through the client folder in GetFiles order and picks names starting with
        /// GLULAMSIZES_, ignoring case. Each file's text is decrypted with the file name passed in.
        /// When the content is not blank and AllowCustomFileAccess accepts the file, the content is
        /// parsed against mProduct.SizeListName. The single &amp; means AllowCustomFileAccess is
        /// called even for blank content.
        /// </summary>
        private async void DoGetClientGLSection()
        {
            // read in from client specific stuff if avail
            foreach (FileInfo File in designITLists.CLIENTRESOURCEFOLDER.GetFiles())
            {
                if (File.Name.ToUpper().StartsWith("GLULAMSIZES_"))
                {
                    // A file that fails to open, decrypt or parse is passed over, and the loop
                    // moves on to the next file.
                    try
                    {
                        using (FileStream file = File.OpenRead())
                        {

                            using (StreamReader ts = new StreamReader(file))
                            {
                                string data = ts.ReadToEnd();
                                string Content = new calsavikCS_Crypto().Decrypt(File.Name, data);
                                if (!string.IsNullOrWhiteSpace(Content) & calsavikCS_GlobalProcedures.AllowCustomFileAccess(File, Content))
                                {
                                    XmlReader reader = XmlReader.Create(new System.IO.StringReader(Content));
                                    // The glulam parser appends with Add, so sizes already loaded
                                    // from the embedded list are not replaced.
                                    DoPopulateGlulamSizeList(reader, this.mProduct.SizeListName);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
        }

        private bool PopulateSolidSizeList(calsavikCS_Product product, string SizeListName)
        {
            try
            {
                XmlReader reader;
                // Sources are read in order: the embedded SolidSizes.xml, a client resource stream
                // when the client list has entries, then SOLIDSIZES_ files in the client folder.
                // Each source appends to the list.
                Stream fileStream = calsavikCS_GlobalProcedures.GetResourceStream(this, "SolidSizes.xml");

                reader = XmlReader.Create(fileStream);
                DoPopulateSolidSizeList(reader, SizeListName);

                // read in from client specific stuff if avail
                if (designITLists.CustomFileData.ClientList != null && designITLists.CustomFileData.ClientList.Count > 0)
                {
                    fileStream = calsavikCS_GlobalProcedures.GetClientResourceStream(this, "SolidSizes.xml");
                    // A null client stream means there is no client copy, and that source is
                    // skipped.
                    if (fileStream != null)
                    {
                        reader = XmlReader.Create(fileStream);
                        DoPopulateSolidSizeList(reader, SizeListName);
                    }
                }

                if (designITLists.CLIENTRESOURCEFOLDER != null)
                {
                    System.Threading.Tasks.Task Task = new System.Threading.Tasks.Task(DoGetClientSolidSection);
                    Task.Start();
                    Task.Wait();
                }

            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("PopulateSolidSizeList");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "PopulateSolidSizeList");
            }
            return true;
        }

        /// <summary>
        /// Each SOLIDSIZES_ file is decrypted with its name and parsed against
        /// mProduct.SizeListName when the content is not blank. Failures on one file are swallowed,
        /// and the loop goes on to the next file.
        /// </summary>
        private async void DoGetClientSolidSection()
        {
            // read in from client specific stuff if avail
            foreach (FileInfo File in designITLists.CLIENTRESOURCEFOLDER.GetFiles())
            {
                if (File.Name.ToUpper().StartsWith("SOLIDSIZES_"))
                {
                    try
                    {
                        using (FileStream file = File.OpenRead())
                        {
                            using (StreamReader ts = new StreamReader(file))
                            {
                                string data = ts.ReadToEnd();
                                string Content = new calsavikCS_Crypto().Decrypt(File.Name, data);
                                if (!string.IsNullOrWhiteSpace(Content))
                                {
                                    XmlReader reader = XmlReader.Create(new System.IO.StringReader(Content));
                                    DoPopulateSolidSizeList(reader, this.mProduct.SizeListName);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// The check for an existing entry uses Item(string)'s normalised match on Id or
        /// DisplayName. The replacement step then swaps the first element whose Id is exactly
        /// equal, keeping its position in the list.
        /// </summary>
        private void AddOrReplace(calsavikCS_Section section)
        {
            if (Item(section.Id, false) == null)
            {
                this.Add(section);
            }
            else
            {
                for (int i = 0; i <= this.Count - 1; i++)
                {
                    if (this[i].Id == section.Id)
                    {
                        this[i] = section;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Streams sec elements. A start tag clears the overrides, sz marks a matching list, d and
        /// b set the size, and r builds the section when its region passes. The strength elements
        /// record overrides only for a marked section. The end tag fills each strength from its
        /// override, or from the product default, and appends. Since the section is built at r, d
        /// and b must come before r inside sec.
        /// </summary>
        private bool DoPopulateSolidSizeList(XmlReader reader, string SizeListName)
        {
            int Depth = 0;
            int Breadth = 0;
            int BreadthEff = 0;
            double Selfweight = 0;

            calsavikCS_SolidSection currentSection = null;

            // alternate properties
            double X = 0;
            double Y = 0;
            double SX = 0;
            double SY = 0;
            double FT = 0;
            double FC = 0;
            bool thissec = false;

            try
            {
                while (reader.Read())
                {
                    // IsStartElement moves to content and reports whether the current node is a
                    // start tag, so the two checks separate the opening and closing sec tags.
                    if (reader.Name == "sec" && reader.IsStartElement())
                    {
                        // start of region
                        X = 0;
                        Y = 0;
                        SX = 0;
                        SY = 0;
                        FT = 0;
                        FC = 0;
                        thissec = false;
                    }

                    if (reader.Name == "sec" && (reader.IsStartElement() == false))
                    {
                        if (thissec)
                        {
                            // end of the section
                            if (X != 0)
                            {
                                currentSection.AlternateProperties.FB = new calsavikCS_Product.calsavikPropertyPlane(X, Y);
                            }
                            else
                            {
                                currentSection.AlternateProperties.FB = new calsavikCS_Product.calsavikPropertyPlane(mProduct.DefaultProperties.FB.X, mProduct.DefaultProperties.FB.Y);
                            }

                            // Shear planes follow the same rule keyed on FSX. A zero FSX falls
                            // back to both default components.
                            if (SX != 0)
                            {
                                currentSection.AlternateProperties.FS = new calsavikCS_Product.calsavikPropertyPlane(SX, SY);
                            }
                            else
                            {
                                currentSection.AlternateProperties.FS = new calsavikCS_Product.calsavikPropertyPlane(mProduct.DefaultProperties.FS.X, mProduct.DefaultProperties.FS.Y);
                            }

                            if (FT != 0)
                            {
                                currentSection.AlternateProperties.FT = FT;
                            }
                            else
                            {
                                currentSection.AlternateProperties.FT = mProduct.DefaultProperties.FT;
                            }

                            if (FC != 0)
                            {
                                currentSection.AlternateProperties.FC = FC;
                            }
                            else
                            {
                                currentSection.AlternateProperties.FC = mProduct.DefaultProperties.FC;
                            }

                            // Add, not AddOrReplace, is used, so client lists parsed after the
                            // embedded one append sizes rather than replace them.
                            this.Add(currentSection);
                            thissec = false;
                        }
                    }

                    switch (reader.Name)
                    {
                        case "sz":
                            // The list name is trimmed and compared without regard to case, so
                            // "msg8" matches a SizeListName of "MSG8".
                            if ((reader.ReadInnerXml().Trim().ToUpper() == SizeListName.ToUpper()))
                            {
                                thissec = true;
                            }
                            break;
                        case "d":
                            // A depth that fails to parse becomes 0, and the section is built with
                            // that value.
                            Int32.TryParse(reader.ReadInnerXml().Trim(), out Depth);
                            break;
                        case "b":
                            Int32.TryParse(reader.ReadInnerXml().Trim(), out Breadth);
                            break;
                        case "r":

                            string strValue = reader.ReadInnerXml().Trim();
                            // check the section matches the region
                            if (this.AddSectionForRegion(strValue))
                            {
                                // Breadth 45 stays 45, while 90 becomes 88. For 140x90 the self
                                // weight is 140 × 88 / 1,000,000 = 0.01232 × TimberDensity.
                                if (Breadth >= 90)
                                {
                                    BreadthEff = (Breadth - 2);

                                }
                                else
                                {
                                    BreadthEff = Breadth;
                                }

                                Selfweight = ((double)Depth * (double)BreadthEff / (double)1000000 * mProduct.TimberDensity);
                                currentSection = new calsavikCS_SolidSection(Depth, Breadth, Depth, BreadthEff, Selfweight);
                            }
                            else
                            {
                                // A rejected region clears the flag, so the closing tag adds
                                // nothing for this sec.
                                thissec = false;
                                currentSection = null;
                            }


                            break;

                        case "FT":
                            {
                                if (!thissec)
                                {
                                    // Inside the switch, continue goes straight to the next
                                    // reader.Read of the while loop, so an override that belongs
                                    // to an unmarked section is not read.
                                    continue;
                                }
                                if (double.TryParse(reader.ReadInnerXml().Trim(), out var inVal))
                                {
                                    // A zero value, or one that fails to parse, leaves the
                                    // override at 0, and the end tag then uses the product
                                    // default.
                                    if (inVal != 0)
                                        FT = inVal;
                                }
                                break;
                            }
                        case "FC":
                            {
                                if (!thissec)
                                {
                                    continue;
                                }
                                if (double.TryParse(reader.ReadInnerXml().Trim(), out double inVal))
                                {
                                    if (inVal != 0)
                                        FC = inVal;
                                }
                                break;
                            }
                        case "FBX":
                            {
                                if (!thissec)
                                {
                                    continue;
                                }
                                // A failed parse sets X to 0, which sends bending back to the
                                // product defaults at the end tag.
                                double.TryParse(reader.ReadInnerXml().Trim(), out X);
                                break;
                            }
                        case "FBY":
                            {
                                if (!thissec)
                                {
                                    continue;
                                }
                                double.TryParse(reader.ReadInnerXml().Trim(), out Y);
                                break;
                            }
                        case "FSX":
                            {
                                if (!thissec)
                                {
                                    continue;
                                }
                                double.TryParse(reader.ReadInnerXml().Trim(), out SX);
                                break;
                            }
                        case "FSY":
                            {
                                // This skips reading the value when the section is unmarked, the
                                // same effect the continue gives in the cases above.
                                if (thissec)
                                {
                                    double.TryParse(reader.ReadInnerXml().Trim(), out SY); 
                                }
                                break;
                            }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Decides whether a section tagged with a region list applies to mRegion. A blank list, or
        /// the region Id "All", accepts the section. Otherwise the comma-separated tokens are read
        /// left to right, each one a sign character followed by a region id.
        /// </summary>
        private bool AddSectionForRegion(string strRegions)
        {
            try
            {
                // find the node with the correct reference
                bool AreThereMoreSections = true;
                if (strRegions != "" && mRegion.Id != "All")
                {
                    string[] sArray = new string[0];
                    if (strRegions.Contains(","))
                    {
                        sArray = strRegions.Split(',');
                    }
                    else
                    {
                        Array.Resize(ref sArray, 1);
                        sArray[0] = strRegions;
                    }

                    foreach (string s in sArray)
                    {
                        // The first character is the sign and the remainder is the region id, so
                        // "+N" yields "+" and "N". Region ids are compared with case sensitivity.
                        string stringSign = s.Substring(0, 1);
                        string stringRegion = s.Substring(1, s.Length - 1);
                        // A "+" token rejects unless it names the region, and a match accepts and
                        // stops the scan. With "+N,+S", region S is accepted and region W is
                        // rejected.
                        if (stringSign == "+")
                        {
                            AreThereMoreSections = false;
                            if (stringRegion == mRegion.Id)
                            {
                                AreThereMoreSections = true;
                                break;
                            }
                        }
                        else
                        {
                            // the - sign signifies 'not in this region'
                            AreThereMoreSections = true;
                            if (stringRegion == mRegion.Id)
                            {
                                AreThereMoreSections = false;
                                break;
                            }
                        }

                    }

                }

                return AreThereMoreSections;
            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("AddSectionForRegion");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "AddSectionForRegion");
            }
        }

        /// <summary>
        /// Loads PlyThick.xml and keeps entries whose provider equals Country. ProductCollection
        /// must be set, because each entry's material group is resolved through it.
        /// </summary>
        public bool PopulatePlywoodList(calsavikEnumCountry Country, calsavikCS_Region Region)
        {
            try
            {
                XmlReader reader = XmlReader.Create(calsavikCS_GlobalProcedures.GetResourceStream(this, "PlyThick.xml"));
                DoPopulatePlywoodList(reader, Country, Region);

            }
            catch (calsavikCS_Exception ex)
            {
                throw ex.AddTrace("PopulatePlywoodList");
            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "PopulatePlywoodList");
            }
            return true;
        }

        /// <summary>
        /// Streams ply elements. The start tag clears the values, Provider marks a match, and the
        /// remaining elements fill in the values. The end tag builds a plywood section for a marked
        /// entry and appends it.
        /// </summary>
        private bool DoPopulatePlywoodList(XmlReader reader, calsavikEnumCountry Country, calsavikCS_Region Region)
        {
            string strValue;
            calsavikCS_PlywoodSection tmpSection = null;

            int Thickness = 0;

            double SelfWeight = 0;
            double IX = 0;
            int LoadWidth = 0;
            string PlyName = "";
            double ZX = 0;
            bool thisMatGroup = false;
            string materialGroupName = "";

            while (reader.Read())
            {
                // start element?
                if (reader.Name == "ply" & reader.IsStartElement())
                {

                    // saw begin ply.. reinit values
                    SelfWeight = 0;
                    IX = 0;
                    LoadWidth = 0;
                    PlyName = "";
                    Thickness = 0;
                    ZX = 0;
                    materialGroupName = "";

                    thisMatGroup = false;
                }

                // end element?
                if (reader.Name == "ply" && (reader.IsStartElement() == false))
                {
                    if (thisMatGroup)
                    {
                        // add item to collection
                        tmpSection = new calsavikCS_PlywoodSection();
                        tmpSection.PlyName = PlyName;
                        tmpSection.Thickness = Thickness;
                        // The Id is the thickness followed by " mm", so thickness 17 gives "17
                        // mm". Item("17mm") finds it, because both sides normalise to "17MM".
                        tmpSection.SetId = Thickness + " mm";
                        tmpSection.SetSelfWeight = SelfWeight;
                        tmpSection.IX = IX;
                        tmpSection.ZX = ZX;
                        tmpSection.LoadWidth = LoadWidth;
                        tmpSection.ProductId = materialGroupName;
                        // The product is looked up by the MatGrp text, and it becomes mProduct.
                        // After loading, mProduct therefore holds the last plywood product
                        // matched. A null result raises an exception naming the group.
                        calsavikCS_Product tmpProduct = ProductCollection.ItemByIDorDescription(tmpSection.ProductId, true);
                        this.mProduct = tmpProduct;

                        if (tmpProduct == null)
                        {
                            throw new calsavikCS_Exception("Cannot read plywood product " + tmpSection.ProductId, "Plywood");

                        }
                        else
                        {
                            // Each plywood section copies its product's default strengths, with
                            // new plane objects for FB and FS.
                            tmpSection.AlternateProperties.FB = new calsavikCS_Product.calsavikPropertyPlane(mProduct.DefaultProperties.FB.X, mProduct.DefaultProperties.FB.Y);
                            tmpSection.AlternateProperties.FS = new calsavikCS_Product.calsavikPropertyPlane(mProduct.DefaultProperties.FS.X, mProduct.DefaultProperties.FS.Y);
                            tmpSection.AlternateProperties.FT = mProduct.DefaultProperties.FT;
                            tmpSection.AlternateProperties.FC = mProduct.DefaultProperties.FC;
                        }

                        this.Add(tmpSection);
                        thisMatGroup = false;
                    }
                }

                switch (reader.Name)
                {
                    case "Provider":
                        strValue = reader.ReadInnerXml().Trim();
                        // Enum.Parse ignores case but throws for a provider name that is not in
                        // the country enum. PopulatePlywoodList wraps that exception.
                        var supplierEnum = (calsavikEnumCountry)Enum.Parse(typeof(calsavikEnumCountry), strValue, true);

                        if (supplierEnum == Country)
                        {
                            // Only a matching provider sets the flag. The flag is cleared at each
                            // ply start and after each add.
                            thisMatGroup = true;
                        }
                        break;

                    case "Product":
                        strValue = reader.ReadInnerXml().Trim();
                        PlyName = strValue;
                        break;
                    case "Thickness":
                        strValue = reader.ReadInnerXml().Trim();
                        Int32.TryParse(strValue, out Thickness);

                        break;
                    case "SW":
                        strValue = reader.ReadInnerXml().Trim();
                        Double.TryParse(strValue, out SelfWeight);

                        break;
                    case "IX":
                        strValue = reader.ReadInnerXml().Trim();
                        Double.TryParse(strValue, out IX);

                        break;
                    case "ZX":
                        strValue = reader.ReadInnerXml().Trim();
                        Double.TryParse(strValue, out ZX);

                        break;
                    case "LoadWidth":
                        strValue = reader.ReadInnerXml().Trim();
                        Int32.TryParse(strValue, out LoadWidth);

                        break;
                    case "MatGrp":
                        materialGroupName = reader.ReadInnerXml().Trim();

                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads a flat run of elements with no per-entry boundaries. gl sets the current list id,
        /// r sets the region flag, and BList keeps the breadth list. DList creates one section for
        /// every BList × DList pair when the current list id equals mProduct.SizeListName exactly
        /// and the region flag is set. So gl, r and BList must precede the DList they govern.
        /// </summary>
        private bool DoPopulateGlulamSizeList(XmlReader reader, string SizeListName)
        {
            string strSizeListID = "";
            string strValue;

            string[] arrayBList = null;
            string[] arrayDList = null;

            string CompareStr;

            int Depth;
            int DepthEff;
            double Selfweight;
            calsavikCS_SolidSection currentSection = null;

            bool thissec = false;

            try
            {
                CompareStr = "gl = '" + SizeListName + "'";

                while (reader.Read())
                {
                    switch (reader.Name)
                    {
                        case "gl":

                            // The list id stays in force for every later r, BList and DList until
                            // the next gl element.
                            strSizeListID = reader.ReadInnerXml().Trim();

                            break;

                        case "r":

                            strValue = reader.ReadInnerXml().Trim();
                            // check the section matches the region
                            if (this.AddSectionForRegion(strValue))
                            {
                                thissec = true;
                            }
                            else
                            {
                                thissec = false;
                            }

                            break;
                        case "BList":

                            // check for multiple 
                            strValue = reader.ReadInnerXml().Trim();
                            // "65,90" splits into two breadths, while a single value becomes a
                            // one-element list.
                            if (strValue.Contains(","))
                            {
                                arrayBList = strValue.Split(',');

                            }
                            else
                            {
                                arrayBList = new string[1];
                                arrayBList[0] = strValue;
                            }
                            break;

                        case "DList":
                            
                            // check for multiple 
                            string tmp = reader.ReadInnerXml().Trim();
                            if (tmp.Contains(","))
                            {
                                arrayDList = tmp.Split(',');
                                   
                            }
                            else
                            {
                                arrayDList = new string[1];
                                arrayDList[0] = tmp;
                            }


                            // add to collection
                            if (this.mProduct.SizeListName == strSizeListID & thissec)
                            {
                                // The outer loop runs over BList, so every depth for the first
                                // breadth is added before the next breadth.
                                foreach (string stringB in arrayBList)
                                {
                                    foreach (string stringD in arrayDList)
                                    {
                                        int b;
                                        int d;
                                        
                                        // Here d takes the BList entry and b the DList entry. The
                                        // DList value becomes the depth, and the BList value,
                                        // reduced by 2 when 90 or more, the effective breadth.
                                        // Entries that fail to parse become 0.
                                        int.TryParse(stringB, out d);
                                        int.TryParse(stringD, out b);
                                        // Breadth is always shorter than the depth
                                        Depth = b;
                                        DepthEff = d;
                                        if (d >= 90)
                                        {
                                            DepthEff = (d - 2);
                                        }
                                        // For BList 90 and DList 270, the result is section 270 by
                                        // 90 with effective breadth 88 and self weight 270 × 88 /
                                        // 1,000,000 = 0.02376 × density.
                                        Selfweight = ((double)b * (double)DepthEff / (double)1000000 * mProduct.TimberDensity);


                                        currentSection = new calsavikCS_SolidSection((int)b, (int)d, Depth, DepthEff, Selfweight);
                                        // add alternate properties to the section
                                        // set default alt props for product
                                        currentSection.AlternateProperties.FT = mProduct.DefaultProperties.FT;
                                        currentSection.AlternateProperties.FC = mProduct.DefaultProperties.FC;
                                        currentSection.AlternateProperties.FB = new calsavikCS_Product.calsavikPropertyPlane(mProduct.DefaultProperties.FB.X, mProduct.DefaultProperties.FB.Y);
                                        currentSection.AlternateProperties.FS = new calsavikCS_Product.calsavikPropertyPlane(mProduct.DefaultProperties.FS.X, mProduct.DefaultProperties.FS.Y);
                                        // The Id "270x90" normalises to "270X90", so Item("270 x
                                        // 90") finds it.
                                        currentSection.SetId = b + "x" + d;

                                        this.Add(currentSection);

                                    }
                                }
                            }

                            break;
                    }
                }


            }
            catch (Exception ex)
            {
                throw new calsavikCS_Exception(ex, "PopulateGlulamSizeList");
            }

            return true;
        }

        /// <summary>
        /// Reads the embedded IBeams.xml, then the client resource stream when the client list has
        /// entries, then IBEAMS_ folder files. Because the I-beam parser uses AddOrReplace, a later
        /// source replaces an earlier section that has the same Id.
        /// </summary>
        private bool PopulateIBeamSizeList(calsavikCS_Product product)
        {
            XmlReader reader;

            //read from standard file

            Stream fileStream = calsavikCS_GlobalProcedures.GetResourceStream(this, "IBeams.xml");

            reader = XmlReader.Create(fileStream);
            DoPopulateIBeamSizeList(product, reader);

            // read in from client specific stuff if avail
            if (designITLists.CustomFileData.ClientList != null && designITLists.CustomFileData.ClientList.Count > 0)
            {
                fileStream = calsavikCS_GlobalProcedures.GetClientResourceStream(this, "IBeams.xml");
                if (fileStream != null)
                {
                    reader = XmlReader.Create(fileStream);
                    DoPopulateIBeamSizeList(product, reader);
                }
            }

            // The folder pass runs inside a task that is waited on, so all client files are merged
            // before this method returns.
            if (designITLists.CLIENTRESOURCEFOLDER != null)
            {
                System.Threading.Tasks.Task Task = new System.Threading.Tasks.Task(DoGetClientIBeamSection);
                Task.Start();
                Task.Wait();
            }


            return true;
        }

        /// <summary>
        /// Each IBEAMS_ file is decrypted with its name and, when not blank, parsed against
        /// mProduct. Failures on one file are swallowed.
        /// </summary>
        private async void DoGetClientIBeamSection()
        {
            // read in from client specific stuff if avail
            foreach (FileInfo File in designITLists.CLIENTRESOURCEFOLDER.GetFiles())
            {
                if (File.Name.ToUpper().StartsWith("IBEAMS_"))
                {
                    try
                    {
                        using (FileStream file = File.OpenRead())
                        {

                            using (StreamReader ts = new StreamReader(file))
                            {
                                string data = ts.ReadToEnd();
                                string Content = new calsavikCS_Crypto().Decrypt(File.Name, data);
                                if (!string.IsNullOrWhiteSpace(Content))
                                {
                                    XmlReader reader = XmlReader.Create(new System.IO.StringReader(Content));
                                    DoPopulateIBeamSizeList(mProduct, reader);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                }
            }
        }

        /// <summary>
        /// Streams ibsec elements. A start tag creates a fresh section, and field elements write
        /// straight into it. sz marks a section for the product's list, while regions can only
        /// clear that mark, so regions must follow sz to exclude anything. The end tag applies
        /// product defaults, fills in missing display sizes and merges the section by Id.
        /// </summary>
        private bool DoPopulateIBeamSizeList(calsavikCS_Product product, XmlReader reader)
        {
            try
            {
                string strLookupExpr;

                string strValue;

                calsavikCS_IbeamSection currentSection = null;

                double dblValue;
                int intValue;
                bool thissec = false;

                while (reader.Read())
                {
                    if (reader.Name == "ibsec" && reader.IsStartElement())
                    {
                        // start of ibeam section
                        currentSection = new calsavikCS_IbeamSection();
                        thissec = false;
                    }

                    if (reader.Name == "ibsec" && (reader.IsStartElement() == false))
                    {
                        if (thissec)
                        {
                            // set default values
                            currentSection.AlternateProperties.FB = new calsavikCS_Product.calsavikPropertyPlane(product.DefaultProperties.FB.X, product.DefaultProperties.FB.Y);
                            currentSection.AlternateProperties.FC = product.DefaultProperties.FC;
                            currentSection.AlternateProperties.FS = new calsavikCS_Product.calsavikPropertyPlane(product.DefaultProperties.FS.X, product.DefaultProperties.FS.Y);
                            currentSection.AlternateProperties.FT = product.DefaultProperties.FT;

                            // ibeams don't have a on screen display size - need to fudge one
                            if (currentSection.DepthDisplay == 0)
                            {
                                currentSection.SetDisplayDepth = (int)currentSection.DepthEffective;
                            }

                            if (currentSection.BreadthDisplay == 0)
                            {
                                currentSection.SetDisplayBreadth = (int)currentSection.BreadthEffective;
                            }

                            AddOrReplace(currentSection);
                        }
                    }
                    switch (reader.Name)
                    {
                        case "sz":
                            {
                                strValue = reader.ReadInnerXml().Trim();
                                strLookupExpr = strValue;

                                // The size-list match is exact after trimming and is
                                // case-sensitive, unlike the solid parser.
                                if (strValue == product.SizeListName)
                                {
                                    thissec = true;
                                }
                                break;
                            }
                        case "regions":

                            strValue = reader.ReadInnerXml().Trim();

                            if (!AddSectionForRegion(strValue) )
                            {
                                thissec = false;
                            }
                                
                            break;
                        case "id":
                            strValue = reader.ReadInnerXml().Trim();
                            // The Id is the key AddOrReplace uses when a later source supplies the
                            // same I-beam.
                            currentSection.SetId = strValue;
                            break;
                        case "DP":
                            strValue = reader.ReadInnerXml().Trim();
                            // A failed parse gives 0, and the cast truncates, so 240.5 becomes
                            // depth 240.
                            double.TryParse(strValue, out dblValue);
                            currentSection.SetDepth = (int)dblValue;
                            break;
                        case "SW":
                            strValue = reader.ReadInnerXml().Trim();
                            // Parse, unlike TryParse, throws on bad text. That aborts the rest of
                            // this source, and the failure surfaces wrapped as a
                            // calsavikCS_Exception.
                            dblValue = double.Parse(strValue, System.Globalization.NumberStyles.Float);
                            currentSection.SetSelfWeight = dblValue;
                            break;
                        case "DPDISPLAY":
                            strValue = reader.ReadInnerXml().Trim();
                            double.TryParse(strValue, out dblValue);
                            currentSection.SetDisplayDepth = (int)dblValue;
                            break;
                        case "BRDISPLAY":
                            strValue = reader.ReadInnerXml().Trim();
                            double.TryParse(strValue, out dblValue);
                            currentSection.SetDisplayBreadth = (int)dblValue;
                            break;
                        case "FLANGEWIDTH":
                            strValue = reader.ReadInnerXml().Trim();
                            double.TryParse(strValue, out dblValue);
                            // The flange width is stored as the section breadth, truncated to a
                            // whole number.
                            currentSection.SetBreadth = (int)dblValue;
                            break;
                        case "EIX":
                            strValue = reader.ReadInnerXml().Trim();
                            dblValue = double.Parse(strValue, System.Globalization.NumberStyles.Float);
                            currentSection.EIX = dblValue;
                            break;
                        case "EIY":
                            strValue = reader.ReadInnerXml().Trim();
                            dblValue = double.Parse(strValue, System.Globalization.NumberStyles.Float);
                            currentSection.EIY = dblValue;
                            break;
                        case "GAW":
                            strValue = reader.ReadInnerXml().Trim();
                            dblValue = double.Parse(strValue, System.Globalization.NumberStyles.Float);
                            currentSection.GAW = dblValue;
                            break;
                        case "D1":
                            strValue = reader.ReadInnerXml().Trim();
                            dblValue = double.Parse(strValue, System.Globalization.NumberStyles.Float);
                            currentSection.D1 = dblValue;
                            break;
                        case "GJ":
                            strValue =reader.ReadInnerXml().Trim();
                            dblValue = double.Parse(strValue, System.Globalization.NumberStyles.Float);
                            currentSection.GJ = dblValue;
                            break;
                        case "AF":
                            strValue =reader.ReadInnerXml().Trim();
                            dblValue = Double.Parse(strValue, System.Globalization.NumberStyles.Float);
                            currentSection.SetAF = dblValue;
                            break;
                        case "FLANGEDEPTH":
                            strValue = reader.ReadInnerXml().Trim();
                            dblValue = Double.Parse(strValue, System.Globalization.NumberStyles.Float);
                            currentSection.SetFlangeDepth = dblValue;
                            break;
                        case "PLYTHICK":
                            strValue = reader.ReadInnerXml().Trim();
                            dblValue = Double.Parse(strValue, System.Globalization.NumberStyles.Float);
                            currentSection.SetPlyThickness = dblValue;
                            break;
                        case "NO_PLYS":
                            strValue = reader.ReadInnerXml().Trim();
                            // NO_PLYS and MAXHOLE must be whole numbers, since a decimal value
                            // throws and aborts this source.
                            intValue = Int32.Parse(strValue, System.Globalization.NumberStyles.Integer);
                            currentSection.SetNoPlys = intValue;
                            break;
                        case "TWEBEFF":
                            strValue = reader.ReadInnerXml().Trim();
                            dblValue = Double.Parse(strValue, System.Globalization.NumberStyles.Float);
                            currentSection.SetTWEBeff = dblValue;
                            break;
                        case "VCAPJOINT":
                            strValue = reader.ReadInnerXml().Trim();
                            dblValue = Double.Parse(strValue, System.Globalization.NumberStyles.Float);
                            currentSection.SetVCapJoint = dblValue;
                            break;
                        case "VCAPPLY":
                            strValue = reader.ReadInnerXml().Trim();
                            dblValue = Double.Parse(strValue, System.Globalization.NumberStyles.Float);
                            currentSection.SetVCapPly = dblValue;
                            break;
                        case "MAXHOLE":
                            strValue = reader.ReadInnerXml().Trim();
                            intValue = Int32.Parse(strValue, System.Globalization.NumberStyles.Integer);
                            currentSection.SetMaxHole = intValue;
                            break;
                        case "REINFORCE":
                            strValue = reader.ReadInnerXml().Trim();
                            currentSection.PlywoodReinforcementProduct = strValue;
                            break;
                        case "DISPLAYNAME":
                            strValue = reader.ReadInnerXml().Trim();
                            currentSection.SetDisplayName = strValue;
                            break;
                        case "G19":
                            strValue = reader.ReadInnerXml().Trim();
                            dblValue = Double.Parse(strValue, System.Globalization.NumberStyles.Float);
                            currentSection.SetG19 = dblValue;
                            break;
                        case "colour":
                            strValue = reader.ReadInnerXml().Trim();
                            currentSection.Colour = strValue;
                            break;
                        case "ExcludedDurability":
                            strValue = reader.ReadInnerXml().Trim();
                            currentSection.ExcludedDurabilities = strValue;
                            break;
                    } // select
                }//end while
                return true;
            }
            catch (Exception ex)
            {
                // Any parse or null failure becomes a calsavikCS_Exception labelled with the
                // I-beam list, which callers up the chain add trace entries to.
                throw new calsavikCS_Exception(ex, "PopulateIBeamSizeList");
            }
        }



        #endregion



    }
}
