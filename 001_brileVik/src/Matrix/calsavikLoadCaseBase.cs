using System;
using System.Collections.Generic;
using System.Linq;
using solsaFen.Parameters;


namespace solsaFen.Matrix
{
	/// <summary>
	/// A class containing a series of members and node moments to loads.
	/// </summary>
	public abstract partial class calsavikLoadCaseBase
    {
		/// <summary>
		/// The kind of member a matrix run is for.
		/// </summary>
		public enum eMatrixRunType { Joist, Bearer, Rafter, RoofBeam, Generic, Product, CalcIT }

		// Store the various loads
		protected List<calsavikMatrixLoad> mMatrixLoads;

		/// <summary>
		/// Create event to raise that a message is about to be displayed
		/// so that the host program can control what happens.
		/// </summary>
		public event EventHandler MessageRaised;

		/// <summary>
		/// The collection of calsavikCS_CountrySpecificData.
		/// </summary>
		public static calsavikColl_CountrySpecificLists mVariousLists;

		protected calsavikMatrixParameters mMatrixParameters;       // Parameters collection required by all load cases
		protected calsavikMemberNodes mMemberNodes;
		protected double mEIX;
		protected double mEIX2;
		protected double mGAW;
		protected double mEIY;
		protected double mJJ;
		protected double mGJ_Solid;
		protected double Z_concrete;
		protected double Z_LVL_TCC;
		protected calsavikEnumLoadCases mLoadCaseId;
		protected calsavikEnumLoadCasetype mLoadCase_Type;       // Stores the load case being processed
													  
		protected double mJ2_gltaa_factor;
		protected calsavikEnumLoadCaseEquation mLoadCaseEquation;

		protected calsavikEnumReactionLoadCase mLoadCaseStrengthEquation;

		protected calsavikCS_MatrixLoadCaseResults mMatrixResults;

		protected calsavikEnumTestOptions mTestOptions;
		
		/// <summary>
		/// Key value to be used when caching to the database latest version only id no load case.
		/// </summary>
		public string JsonId { get; set; }
 
		/// <summary>
		/// Load case spacific
		/// </summary>
		public const double p_clLowestFloorMass = 0.4;
		public const int CONST_DEFAULT_FLOOR_DEADLOAD = 40;

		public const double p_clLowestFloorLiveLoad = 1.5;
		private calsavikCS_MatrixTCCResults mTCCProperties;

		/// <summary>
		/// Initial position to allow point add to system
		/// </summary>
		calsavikCS_PointF mStartPosition;
		#region PROPERTIES
		/// <summary>
		/// Start position
		/// </summary>
		public calsavikCS_PointF StartPosition { get => mStartPosition; set => mStartPosition = value; }

		/// <summary>
		/// Returns the defined factors for the job country.
		/// </summary>
		public calsavikCS_Factors Factors
		{
			get
			{
				// This depends on mVariousLists, which a constructor of any instance must have set
				// first.
				return mVariousLists.GetFactors(mMatrixParameters.Country);
			}
		}

		/// <summary>
		/// Allows setting of the load case type.
		/// </summary>
		public calsavikEnumLoadCasetype LoadCase_Type { set => mLoadCase_Type = value; }

		/// <summary>
		/// The load case identifier.
		/// </summary>
		public calsavikEnumLoadCases LoadCaseId
		{
			get => mLoadCaseId;
			set
			{
				mLoadCaseId = value;
			}
		}

		/// <summary>
		/// Results for TCC for store
		/// </summary>
		public calsavikCS_MatrixTCCResults TCCProperties
		{
			get => mTCCProperties;
			set
			{
				mTCCProperties = value;
			}
		}

		/// <summary>
		/// Returns the GAW of the beam section.
		/// </summary>
		public double GAW
		{
			get
			{
				return mGAW;
			}
		}

		/// <summary>
		/// Returns the EIX of the beam section.
		/// </summary>
		public double EIX {
			get {
				return mEIX;
			}
		}

		/// <summary>
		/// Reference to the collection of matrix parameters.
		/// </summary>
		public calsavikMatrixParameters Parms
		{
			get
			{
				return mMatrixParameters;
			}
		}

		public calsavikMatrixParameters LCMatrixParameters
		{
			get
			{
				return mMatrixParameters;
			}
		}

		public List<calsavikMatrixLoad> MatrixLoads
		{
			get
			{
				return mMatrixLoads;
			}
			set
			{
				mMatrixLoads = value;
			}
		}

		/// <summary>
		/// Checks if currently doing a live load analysis.
		/// </summary>
		public bool DoingLiveLoad {
			get {
				// This is a bitwise flag test, so several test options can be active at once.
				return ((mTestOptions & calsavikEnumTestOptions.DoingLiveLoad) == calsavikEnumTestOptions.DoingLiveLoad);
			}
		}

		/// <summary>
		/// Checks if currently doing strength analysis.
		/// </summary>
		public bool DoingStrength
		{
			get
			{
				return ((mTestOptions & calsavikEnumTestOptions.DoingStrength) == calsavikEnumTestOptions.DoingStrength);
			}
		}

		/// <summary>
		/// Checks if currently doing deflection.
		/// </summary>
		public bool DoingDeflection
		{
			get
			{
				return ((mTestOptions & calsavikEnumTestOptions.DoingDeflection) == calsavikEnumTestOptions.DoingDeflection);
			}
		}

		/// <summary>
		/// Set and Get the definition of LoadCaseStrengthEquation
		/// </summary>
		public calsavikEnumReactionLoadCase LoadCaseStrengthEquation
		{
			get
			{
				return mLoadCaseStrengthEquation;
			}
			set
			{
				mLoadCaseStrengthEquation = value;
			}
		}

		/// <summary>
		/// Set/Get the member moment to load analysis definition
		/// </summary>
		public calsavikEnumLoadCaseEquation LoadCaseEquation {
			get {
				return mLoadCaseEquation;
			}
			set {
				mLoadCaseEquation = value;
			}
		}
		/// <summary>
		/// Result collection for the load case analysis
		/// </summary>
		public calsavikCS_MatrixLoadCaseResults MatrixResults { get =>  mMatrixResults; set => mMatrixResults = value; }
		#endregion
		/// <summary>
		/// Default constructor. Used mainly for TJoist where parameters passed are defaults.
		/// </summary>
		public calsavikLoadCaseBase(calsavikMatrixParameters MatrixParms, calsavikEnumTestOptions inTestOptions) //Indicates it is a strength (or ultimate) case
		{
			// Finalise the MatrixParameters
			if (!MatrixParms.IsFinalised)
			{
				// Finalise must run before MemberNodes is read, since the node set is taken from
				// the finalised parameters.
				MatrixParms.Finalise();
			}

			mMatrixParameters = MatrixParms;
			mMemberNodes = mMatrixParameters.MemberNodes;
			//create results object depending on the matrix type
			if (MatrixParms.MatrixRunType == calsavikLoadCaseBase.eMatrixRunType.CalcIT)
			{
				// CalcIT runs get the engineered results type. All other run types use the base
				// results type.
				mMatrixResults = new calsavikCS_MatrixEngineeredResults();
			}
			else
			{
				mMatrixResults = new calsavikCS_MatrixLoadCaseResults();
			}
			// mVariousLists is static, so every construction replaces the lists seen by all
			// existing instances, including their Factors lookups.
			mVariousLists = designITLists.VARIOUSLISTS;		//Set up new class to hold all the various lists.
			mTestOptions = inTestOptions;

		}

		/// <summary>
		/// This constructor leaves mTestOptions at its default, so DoingLiveLoad, DoingStrength and
		/// DoingDeflection are false for any nonzero flag.
		/// </summary>
		public calsavikLoadCaseBase(calsavikMatrixParameters MatrixParms)
		{
			// Finalise the MatrixParameters
			if (!MatrixParms.IsFinalised)
			{
				MatrixParms.Finalise();
			}

			mMatrixParameters = MatrixParms;
			mMemberNodes = mMatrixParameters.MemberNodes;
			//create results object depending on the matrix type
			if (MatrixParms.MatrixRunType == calsavikLoadCaseBase.eMatrixRunType.CalcIT)
			{
				mMatrixResults = new calsavikCS_MatrixEngineeredResults();
			}
			else
			{
				mMatrixResults = new calsavikCS_MatrixLoadCaseResults();
			}
			mVariousLists = designITLists.VARIOUSLISTS;     //Set up new class to hold all the various lists.
		}

		//Called for calculating new J6 after 10D/2O (depending on plies in Reinforcement Net) has been applied. 
		public void Reinforcement_Section_Properties(
			int ReinforcementCntr,
			double EIX,
			double GAW,
			ref double ReinEIX,
			ref double ReinGAW,
			double J6,
			double J6Ply)
		{
			// The section must be an I-beam section, otherwise the cast throws before the product
			// lookup.
			string Reinforcement_ProductName = ((calsavikCS_IbeamSection)mMatrixParameters.Section).PlywoodReinforcementProduct;
			// An empty product name and a failed lookup raise the same message.
			if (Reinforcement_ProductName == "")
			{
				throw new Exception("Reinforcement product not found");
			}

			//Get the properties of the ReinforcementProduct
			calsavikCS_Product Reinforcement_Product = mMatrixParameters.ProductCollection.Item(Reinforcement_ProductName, true);

			if (Reinforcement_Product == null)
			{
				throw new Exception("Reinforcement product not found");
			}

			double E_Reinforcement = Reinforcement_Product.E.X;
			double G_Reinforcement = Reinforcement_Product.G.X;

			// With ReinforcementCntr at 0, ReinEIX and ReinGAW come back equal to the EIX and GAW
			// passed in.
			ReinEIX = EIX + ReinforcementCntr * 9d / 12d * Math.Pow(mMatrixParameters.Section.DepthEffective, 3) * E_Reinforcement * J6;

			ReinGAW = GAW + (ReinforcementCntr * G_Reinforcement * mMatrixParameters.Section.DepthEffective * 15 * J6Ply);
		}

		//Called for calculating new Ply Properties (depending on DOL ans service) has been applied. 
		public void Reinforcement_Section_Properties(
			ref double Ply_E,
			ref double Ply_G, 
			ref double Ply_FS)
		{
			string Reinforcement_ProductName = ((calsavikCS_IbeamSection)mMatrixParameters.Section).PlywoodReinforcementProduct;
			if (Reinforcement_ProductName == "")
			{
				throw new Exception("Reinforcement product not found");
			}

			//Get the properties of the ReinforcementProduct
			calsavikCS_Product Reinforcement_Product = mMatrixParameters.ProductCollection.Item(Reinforcement_ProductName, true);

			if (Reinforcement_Product == null)
			{
				throw new Exception("Reinforcement product not found");
			}

			Ply_E = Reinforcement_Product.E.X;
			Ply_G = Reinforcement_Product.G.X;
			Ply_FS = Reinforcement_Product.DefaultProperties.FS.X;
		}

		/// <summary>
		/// Calculates the stiffness of the outrigger for an open floor I-joist
		/// </summary>
		public double Outrigger_Section_Properties()
		{
			double Depth = 0;
			double Width = 0;
			int NumberOfElements = 0;

			calsavikOutrigger outrigger = null;

			// Overhang A is checked first. If both ends have an outrigger, only A's stiffness is
			// returned.
			if ((mMatrixParameters.SpanSupportModified.CantileverALength > 0) &&
				(mMatrixParameters.SpanSupportModified.OHA.HasOutrigger))
			{
				outrigger = mMatrixParameters.SpanSupportModified.OHA.Outrigger;
				NumberOfElements = outrigger.ProdSect.NumSections;
				Depth = outrigger.ProdSect.Section.DepthEffective;
				Width = outrigger.ProdSect.Section.BreadthEffective;
			}
			else if ((mMatrixParameters.SpanSupportModified.OHB.Length > 0) &&
						(mMatrixParameters.SpanSupportModified.OHB.HasOutrigger))
			{
				outrigger = mMatrixParameters.SpanSupportModified.OHB.Outrigger;

				NumberOfElements = outrigger.ProdSect.NumSections;
				Depth = outrigger.ProdSect.Section.DepthEffective;
				Width = outrigger.ProdSect.Section.BreadthEffective;
			}

			//Return EIX
			if (outrigger == null)
			{
				// No outrigger on either overhang gives zero added stiffness.
				return 0;
			}
			// Two elements of 200 deep by 45 wide give 2 * 200^3 * 45 / 12 = 60,000,000 times E.
			return NumberOfElements * outrigger.ProdSect.Product.E.X * Math.Pow(Depth, 3) * Width / 12;
		}

		/// <summary>
		/// Produces the section properties for the member passed in.
		/// </summary>
		public void Section_Properties()
        {
            try
            {

                calsavikCS_Product Product = mMatrixParameters.ProductAndSection.Product;
                double J6 = modFunctions.DetermineJ6(mMatrixParameters.Product, mMatrixParameters.Settings.EMC);

                //Is a solidwood section
                if (Product.CrossSection == calsavikEnumCrossSection.Solid)
                {
                    calsavikCS_Section Section = (calsavikCS_SolidSection)mMatrixParameters.ProductAndSection.Section;

                    // mEIX covers all laminated sections, while mEIX2 is the stiffness of a single
                    // section.
                    this.mEIX = mMatrixParameters.ProductAndSection.NumSections * (Product.E.X * J6) * Math.Pow(Section.DepthEffective, 3) * Section.BreadthEffective / 12;
                    this.mEIX2 = (Product.E.X * J6) * Math.Pow(Section.DepthEffective, 3) * Section.BreadthEffective / 12;
                    // The torsion constant formula applies only when depth exceeds breadth.
                    // Otherwise a fixed 1000000 is used. For 45 x 240: 45^3 * 240 / 3 * (1 - 0.63
                    // * 0.1875), about 6,430,000.
                    if (Section.DepthEffective > (Section.BreadthEffective))
                    {
                        this.mJJ = Math.Pow(Section.BreadthEffective, 3) * Section.DepthEffective / 3 * (1 - 0.63 * (Section.BreadthEffective) / (Section.DepthEffective));
                    }
                    else
                    {
                        this.mJJ = 1000000;
                    }
                    this.mEIY = Product.E.Y * J6 * Math.Pow(Section.BreadthEffective, 3) * Section.DepthEffective / 12;
                    this.mGJ_Solid = Product.G.X * J6 * (this.mJJ);

                }
                else if (Product.CrossSection == calsavikEnumCrossSection.iJoist) //Is an I Joist Section
                {
                    calsavikCS_IbeamSection Section = (calsavikCS_IbeamSection)mMatrixParameters.ProductAndSection.Section;
					double J6Ply = modFunctions.DetermineJ6ForGPly(mMatrixParameters.Product, mMatrixParameters.Settings);

                    this.mEIX = mMatrixParameters.ProductAndSection.NumSections * (Section.EIX * J6);
                    this.mEIY = (Section.EIY * J6);
                    // Shear stiffness uses the plywood factor J6Ply rather than J6, and scales
                    // with the section count.
                    this.mGAW = Section.GAW * mMatrixParameters.ProductAndSection.NumSections * J6Ply;
                }
                else {
                    throw new Exception("Invalid material category");
                }
            }
            catch (Exception e)
            {
                // Callers receive a plain Exception carrying only the inner message, so the
                // original exception type is not available to them.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Produces the section properties for TCC members passed in.
        /// </summary>
        public void Section_Properties_TCC_notches()
        {
            try
            {
                calsavikCS_Product product = mMatrixParameters.ProductAndSection.Product;

                double J6 = modFunctions.DetermineJ6(mMatrixParameters.Product, mMatrixParameters.Settings.EMC);

                //Is a solidwood section
                if (mMatrixParameters.Product.CrossSection == calsavikEnumCrossSection.Solid)
                {
                    //Create variable for the reduced ELVL and Econc + reduction factor
                    double E_t = mMatrixParameters.Product.E.X * J6;
                    double E_conc = mMatrixParameters.Product.ConcreteCompProduct.E_concrete;
                    double Creep_factor = 1;
                    double gama_t = 1;
                    int NoSections = mMatrixParameters.ProductAndSection.NumSections;

                    calsavikCS_ConcreteCompProduct ConcProperties = mMatrixParameters.Product.ConcreteCompProduct;

                    bool Strength_without_shear_transfer = true; // If the floor system is designed so no shear units are used in strength (except for fire, Strength_without_shear_transfer = true)

                    if (!Strength_without_shear_transfer && mLoadCase_Type == calsavikEnumLoadCasetype.Serviceability_LongTerm)
                    {
                        double Concrete_creep = Calc_Concrete_Creep();

                        E_conc /= (1 + Concrete_creep);

                        if (ConcProperties.LongTermConditions.ToUpper().Contains("CONTROLLED"))
                        {
                            Creep_factor = mMatrixParameters.Product.J2.DeadLoad;
                        }
                        else
                        {
                            Creep_factor = 3.0;
                        }
                        E_t /= Creep_factor;        //DEAD LOADS
                    }

                    if (mLoadCase_Type == calsavikEnumLoadCasetype.Serviceability_LongTerm)
                    {
                        if (Strength_without_shear_transfer == true)
                        {
                            if (ConcProperties.LongTermConditions != null)
                            {
                                if (ConcProperties.LongTermConditions.ToUpper().Contains("CONTROLLED"))
                                {
                                    Creep_factor = 3.0;
                                }
                                else
                                {
                                    Creep_factor = 6.0;
                                }
                                E_t /= Creep_factor;
                                E_conc /= Creep_factor;
                            }
                        }
                    }
                    else
                    {
                        Creep_factor = 1;
                    }

                    //modifies the moment of inertia of the flooring board to the modulus of elasticity of the flooring board (from the modulus of elasticity of the concrete).
                    double I_concrete = NoSections * E_t *
                        Math.Pow(mMatrixParameters.Section.DepthEffective, 3) * mMatrixParameters.Section.BreadthEffective / 12;

                    //moment of inertia about their own centroidal axis
                    double I_t =
                        E_t * Math.Pow(mMatrixParameters.Section.DepthEffective, 3) * mMatrixParameters.Section.BreadthEffective / 12;

                    // The effective slab width is the timber width plus 0.2 * 0.7 * L, capped at
                    // the spacing. For 2 x 45 wide with L = 6000 this gives 90 + 840 = 930, so a
                    // 600 spacing governs.
                    double betaEI = Math.Min(NoSections * mMatrixParameters.Section.BreadthEffective + 0.2 * (0.7 * ConcProperties.L), ConcProperties.Spacing);

                    double I_conc = betaEI * Math.Pow(ConcProperties.slab_thickness, 3) / 12;

                    double A_CONCRETE = betaEI * ConcProperties.slab_thickness;
                    double A_LVL = NoSections * mMatrixParameters.Section.BreadthEffective * mMatrixParameters.Section.DepthEffective;
                    // The effective spacing is weighted 3:1 towards S_1. S_1 = 100 and S_2 = 300
                    // give 75 + 75 = 150.
                    double Seff = ConcProperties.S_1 * 0.75 + 0.25 * ConcProperties.S_2;
                    double Kserv = Kserv_TCC_floors(ConcProperties.notch_type, NoSections * mMatrixParameters.Section.BreadthEffective, NoSections);
                    double Ku = Ku_TCC_floors(ConcProperties.notch_type, NoSections * mMatrixParameters.Section.BreadthEffective, NoSections);
                    // This is the distance between slab and timber centroids. A 100 slab, 17 ply
                    // and 240 depth give 50 + 17 + 120 = 187.
                    double H = ConcProperties.slab_thickness / 2 + ConcProperties.plywood_thickness + mMatrixParameters.Section.DepthEffective / 2;

                    if (mLoadCase_Type == calsavikEnumLoadCasetype.Serviceability_LongTerm)
                    {
                        if (Strength_without_shear_transfer == true)
                        {
                            // The connector service stiffness gets the same creep factor as the
                            // moduli, so gama_c drops along with them.
                            Kserv /= (Creep_factor);
                        }
                        else
                        {
                            double Creep_factor2 = 2.608695652173913; // value for C16 live above plywood
                            Kserv /= (Creep_factor2);
                        }
                    }

                    double gama_c_serv = gama_c(E_conc, A_CONCRETE, Kserv, ConcProperties.L, Seff);//Review L for FS.   
                    double gama_c_long_serv = gama_c(E_conc, A_CONCRETE, Kserv, ConcProperties.L, Seff);//Review L for FS.  
                    double gama_c_u = gama_c(E_conc, A_CONCRETE, Ku, ConcProperties.L, Seff);//Review L for FS.  

                    double ac_serv = aC(E_t, A_LVL, H, gama_c_serv, E_conc, A_CONCRETE, gama_t);
                    double ac_long_serv = aC(E_t, A_LVL, H, gama_c_serv, E_conc, A_CONCRETE, gama_t);
                    double ac_u = aC(E_t, A_LVL, H, gama_c_u, E_conc, A_CONCRETE, gama_t);

                    double at_serv = At(gama_c_serv, E_conc, A_CONCRETE, H, gama_t, E_t, A_LVL);
                    double at_long_serv = At(gama_c_serv, E_conc, A_CONCRETE, H, gama_t, E_t, A_LVL);
                    double at_u = At(gama_c_u, E_conc, A_CONCRETE, H, gama_t, E_t, A_LVL);

                    // The third argument is I_concrete, which already includes E_t, so EI_eff adds
                    // it as a stiffness without multiplying by a modulus again.
                    double EI_eff_serv = EI_eff(E_conc, I_conc, I_concrete, gama_c_serv, A_CONCRETE, ac_serv, E_t, gama_t, A_LVL, at_serv);
                    double EI_eff_long_serv = EI_eff(E_conc, I_conc, I_concrete, gama_c_long_serv, A_CONCRETE, ac_long_serv, E_t, gama_t, A_LVL, at_long_serv);
                    double EI_eff_u = EI_eff(E_conc, I_conc, I_concrete, gama_c_u, A_CONCRETE, ac_u, E_t, gama_t, A_LVL, at_u);

                    //Set the effective I of each LC
                    this.mEIX = EI_eff_serv;

                    //Calculate the modulus of resistance of the concrete with fully composit action for shear and flexure. (note used in shear check of vertical plywood shear vibration check.
                    //http://www.cement.org/tech/cct_aashto_noships.asp
                    Z_concrete = (2 * EI_eff_u) / (gama_c_u * ConcProperties.E_concrete * ConcProperties.slab_thickness);

                    //Calculate the modulus of resistance of the LVL with fully composit action for shear and flexure.
                    Z_LVL_TCC = (2 * EI_eff_u) / (gama_t * mMatrixParameters.Product.E.X * mMatrixParameters.Section.DepthEffective);

                    //Store the TCC variables to do with the composit action calculations
                    this.TCCProperties = new calsavikCS_MatrixTCCResults();

                    this.TCCProperties.Setconcrete_breadth = betaEI;
                    this.TCCProperties.SetA_CONCRETE = A_CONCRETE;
                    this.TCCProperties.SetA_LVL = A_LVL;
                    this.TCCProperties.Setgama_t = gama_t;
                    this.TCCProperties.SetE_c = E_conc;
                    this.TCCProperties.SetE_t = E_t;
                    this.TCCProperties.SetI_conc = I_conc;
                    this.TCCProperties.SetI_t = I_concrete / E_t;
                    this.TCCProperties.SetH = H;
                    this.TCCProperties.SetSeff = Seff;

                    // LoadCase_Type must be set before this call. Only Serviceability,
                    // Serviceability_LongTerm and Strength are accepted; any other value throws
                    // after the shared TCCProperties have already been written.
                    if (mLoadCase_Type == calsavikEnumLoadCasetype.Serviceability)
                    {
                        this.mEIX = EI_eff_serv;
                        this.TCCProperties.SetEI_eff_serv = EI_eff_serv;
                        this.TCCProperties.Setgama_c_serv = gama_c_serv;
                        this.TCCProperties.Setac_serv = ac_serv;
                        this.TCCProperties.Setat_serv = at_serv;
                    }
                    else if (mLoadCase_Type == calsavikEnumLoadCasetype.Serviceability_LongTerm)
                    {
                        this.mEIX = EI_eff_long_serv;
                        this.TCCProperties.SetEI_eff_long_serv = EI_eff_long_serv;
                        this.TCCProperties.Setgama_c_long_serv = gama_c_long_serv;
                        this.TCCProperties.Setac_long_serv = ac_long_serv;
                        this.TCCProperties.Setat_long_serv = at_long_serv;
                    }
                    else if (mLoadCase_Type == calsavikEnumLoadCasetype.Strength)
                    {
                        this.mEIX = EI_eff_u;
                        // Fire and normal strength results go into separate slots, so one
                        // TCCProperties object can carry both if the same instance is reused.
                        if (mMatrixParameters.ProductAndSection.Product.ConcreteCompProduct.ForStrengthFire)
                        {
                            this.TCCProperties.SetEI_eff_u_Fire = EI_eff_u;
                            this.TCCProperties.Setgama_c_u_Fire = gama_c_u;
                            this.TCCProperties.Setac_u_Fire = ac_u;
                            this.TCCProperties.Setat_u_Fire = at_u;
                        }
                        else
                        {
                            this.TCCProperties.SetEI_eff_u = EI_eff_u;
                            this.TCCProperties.Setgama_c_u = gama_c_u;
                            this.TCCProperties.Setac_u = ac_u;
                            this.TCCProperties.Setat_u = at_u;
                        }
                    }
                    else
                    {
                        throw new Exception("Invalid Load Case Type");
                    }

                    if (mMatrixParameters.Section.DepthEffective > (mMatrixParameters.Section.BreadthEffective))
                    {
                        this.mJJ = Math.Pow(mMatrixParameters.Section.BreadthEffective, 3) * mMatrixParameters.Section.DepthEffective / 3 * (1 - 0.63 * (mMatrixParameters.Section.BreadthEffective) / (mMatrixParameters.Section.DepthEffective));
                    }
                    else
                    {
                        this.mJJ = 1000000;
                    }

                    this.mEIY = mMatrixParameters.Product.E.Y * J6 * Math.Pow(mMatrixParameters.Section.BreadthEffective, 3) * mMatrixParameters.Section.DepthEffective / 12;

                    this.mGJ_Solid = mMatrixParameters.Product.G.X * J6 * (this.mJJ);
                }
                else
                {
                    //If it isn't a solid section we're in trouble
                    throw new Exception("Invalid material category");
                }
            }
            catch (Exception e)
            {
                // As in Section_Properties, only the message of the inner exception is passed on.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Calculates the long-term creep coefficient of the concrete slab.
        /// </summary>
        public double Calc_Concrete_Creep()
        {
            double Alpha2 = 0;
            double Th = 0;          // hypothetical thickness
            double Area = 0;
            double Perimeter = 0;
            double K3 = 1.1;
            double K4 = 0;          // environment factor
            double K5 = 0;          // concrete strength factor
            double Ratio = 0;
            double Phi_basic = 0;   // basic creep coefficient

            calsavikCS_ConcreteCompProduct ConcProperties = mMatrixParameters.Product.ConcreteCompProduct;

            double Betaeff = ConcProperties.Spacing;

            Area = Betaeff * ConcProperties.slab_thickness;
            Perimeter = Betaeff;
            // Perimeter equals Betaeff, so Th always reduces to twice the slab thickness. A 100
            // thick slab gives Th = 200 and Alpha2 = 1 + 1.12 * e^-1.6, about 1.23.
            Th = 2 * Area / Perimeter;
            Alpha2 = 1 + 1.12 * Math.Pow(Math.E, -0.008 * Th);

            // LongTermConditions must not be null here, because ToUpper is called on it without a
            // check.
            if (ConcProperties.LongTermConditions.ToUpper().Contains("CONTROLLED"))
            {
                K4 = 0.65;
            }
            else
            {
                K4 = 0.5;
            }

            if (ConcProperties.fc_concrete <= 50)
            {
                K5 = 1;
            }
            else
            {
                // The strength factor changes only above 50. At 50 and below, K5 is 1.
                Ratio = 0.7 / (K4 * Alpha2);
                K5 = 2 - Ratio - 0.02 * (1 - Ratio) * ConcProperties.fc_concrete;
            }

            double Tau0 = 10950;       // 30 years
            // Tau0 is 30 * 365 days. With Th = 200 and Alpha2 near 1.23, K2 comes out near 1.2.
            double K2 = Alpha2 * Math.Pow(Tau0, 0.8) / (Math.Pow(Tau0, 0.8) + 0.15 * Th);

            // The basic creep coefficient is only set for the listed strengths. Any other
            // fc_concrete leaves Phi_basic at 0, so the method returns 0.
            if (ConcProperties.fc_concrete == 20)
            {
                Phi_basic = 5.2;
            }
            else if (ConcProperties.fc_concrete == 25)
            {
                Phi_basic = 4.2;
            }
            else if (ConcProperties.fc_concrete == 32)
            {
                Phi_basic = 3.4;
            }
            else if (ConcProperties.fc_concrete == 40)
            {
                Phi_basic = 2.8;
            }
            else if (ConcProperties.fc_concrete == 50)
            {
                Phi_basic = 2.4;
            }
            else if (ConcProperties.fc_concrete == 65)
            {
                Phi_basic = 2.0;
            }
            else if (ConcProperties.fc_concrete == 80)
            {
                Phi_basic = 1.7;
            }
            else if (ConcProperties.fc_concrete == 100)
            {
                Phi_basic = 1.5;
            }

            return K2 * K3 * K4 * K5 * Phi_basic;
        }

        /// <summary>
        /// Calculates the shear stiffness based on "calculate_kser" in AS1720.1
        /// </summary>
        /// <param name="beff">Defined by each connection</param>
        /// <returns></returns>
        public double Kserv_TCC_floors(calsavikEnumTCCConnectionType Notch_type, double beff, int NoSections)
        {
            // Rectangular and birdsmouth stiffness grows with beff, while unnotched stiffness
            // grows with the section count only. For example, rectangular with beff = 200 gives
            // (60 + 80) * 1000 = 140,000.
            if (Notch_type == calsavikEnumTCCConnectionType.RectangularBottom)
            {
                return (0.3 * beff + 80) * 1000;
            }
            else if (Notch_type == calsavikEnumTCCConnectionType.TriangularBirdsmouth)
            {
                return (1.05 * beff + 45) * 1000;
            }
            else if (Notch_type == calsavikEnumTCCConnectionType.UnnotchedSFS)
            {
                return 70000 * NoSections;
            }
            else
            {
                // Connection types not listed return 0, which makes gama_c come out as 0 and
                // removes the slab's parallel-axis term.
                return 0;
            }
        }

        /// <summary>
        /// Calculates the shear stiffness based on "calculate_ku" in AS1720.1
        /// </summary>
        /// <param name="beff">Defined by each connection</param>
        /// <returns></returns>
        public double Ku_TCC_floors(calsavikEnumTCCConnectionType Notch_type, double beff, int NoSections)
        {
            if (Notch_type == calsavikEnumTCCConnectionType.RectangularBottom)
            {
                return (0.45 * beff + 45) * 1000;
            }
            else if (Notch_type == calsavikEnumTCCConnectionType.TriangularBirdsmouth)
            {
                // Birdsmouth with beff = 200 gives (250 - 15) * 1000 = 235,000.
                return (1.25 * beff - 15) * 1000;
            }
            else if (Notch_type == calsavikEnumTCCConnectionType.UnnotchedSFS)
            {
                return 44000 * NoSections;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Calcul gamma (AS_1720.1)
        /// </summary>
        /// <param name="E_concrete"></param>
        /// <param name="a_CONCRETE"></param>
        /// <param name="k"></param>
        /// <param name="L"></param>
        /// <param name="seff"></param>
        /// <returns></returns>
        public double gama_c(double E_concrete, double a_CONCRETE, double k, double L, double seff)
        {
            // For positive inputs the result lies in (0, 1]. A very stiff connection (large k)
            // tends to 1, meaning full composite action. When k is 0, the division gives infinity
            // and the result is 0.
            double Gama_c = 1 / (1 + (Math.Pow(Math.PI, 2) * E_concrete * a_CONCRETE * seff) / (k * Math.Pow(L, 2)));
            return Gama_c;
        }

        /// <summary>
        /// Calcul ac (AS_1720.1)
        /// </summary>
        /// <param name="E_t"></param>
        /// <param name="A_LVL"></param>
        /// <param name="H"></param>
        /// <param name="gama_c"></param>
        /// <param name="E_concrete"></param>
        /// <param name="A_concrete"></param>
        /// <param name="gama_t"></param>
        /// <returns></returns>
        public double aC(double E_t, double A_LVL, double H, double gama_c, double E_concrete, double A_concrete, double gama_t)
        {
            // This is the distance from the composite neutral axis to the slab centroid. It
            // shrinks as the slab's axial stiffness grows.
            double ac = gama_t * E_t * A_LVL * H / (gama_c * E_concrete * A_concrete + gama_t * E_t * A_LVL);
            return ac;
        }

        /// <summary>
        /// Calcul at (AS_1720.1)
        /// </summary>
        /// <param name="gama_c"></param>
        /// <param name="E_concrete"></param>
        /// <param name="A_concrete"></param>
        /// <param name="H"></param>
        /// <param name="gama_t"></param>
        /// <param name="E_t"></param>
        /// <param name="A_LVL"></param>
        /// <returns></returns>
        public double At(double gama_c, double E_concrete, double A_concrete, double H, double gama_t, double E_t, double A_LVL)
        {
            // ac and at always add up to H because both share one denominator. This splits the
            // distance between the slab and timber centroids in proportion to the other layer's
            // axial stiffness.
            double at = gama_c * E_concrete * A_concrete * H / (gama_c * E_concrete * A_concrete + gama_t * E_t * A_LVL);
            return at;
        }

        /// <summary>
        /// Calcul EI_Effective (AS_1720.1)
        /// </summary>
        /// <param name="E_concrete"></param>
        /// <param name="I_concrete"></param>
        /// <param name="EIx_LVL"></param>
        /// <param name="gama_c"></param>
        /// <param name="A_concrete"></param>
        /// <param name="Ac"></param>
        /// <param name="E_t"></param>
        /// <param name="gama_t"></param>
        /// <param name="A_LVL"></param>
        /// <param name="At"></param>
        /// <returns></returns>
        public double EI_eff(double E_concrete, double I_concrete, double EIx_LVL, double gama_c, double A_concrete, double Ac, double E_t, double gama_t, double A_LVL, double At)
        {
            // This is the sum of both own-axis stiffnesses plus the parallel-axis terms, each
            // scaled by its gamma.
            double EI_eff = E_concrete * I_concrete + EIx_LVL + gama_c * E_concrete * A_concrete * Math.Pow(Ac, 2) + gama_t * E_t * A_LVL * Math.Pow(At, 2);
            return EI_eff;
        }


        /// <summary>
        /// Establishes the point loads that get applied to each node of the load case
        /// </summary>
        public void EstablishPointLoads(int SpanNo = 0)
        {
            // Dead point loads are applied first, then floor and then roof concentrated loads, all
            // for the same SpanNo.
            LoadingPointDL(SpanNo);
            LoadingPoint_FloorConcentrated(SpanNo);
            LoadingPoint_RoofConcentrated(SpanNo);
        }
    }
}
