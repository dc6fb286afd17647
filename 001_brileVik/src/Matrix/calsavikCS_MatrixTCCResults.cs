/*
 * Stores a set of named double results, each in a private field read through a read-only property
 * and written through a separate write-only property whose name starts with Set. Nothing here
 * computes or checks a value: whatever code fills the object sets the fields it needs, and unset
 * fields stay 0. Clone returns an independent copy.
 */
namespace solsaFen.Matrix
{
    /// <summary>
    /// Reading and writing use different property names: a value stored with SetE_t is read back
    /// with E_t, and every field has exactly one getter and one setter of this kind.
    /// </summary>
    public class calsavikCS_MatrixTCCResults
    {
        //Variable to store results
        private double mA_LVL;
        /// <summary>
        /// Every field is a plain double, so it reads 0.0 until its Set property is assigned, and
        /// no field is derived from another inside this class.
        /// </summary>
        private double mA_CONCRETE;
        private double mgama_c_u;
        private double mgama_c_u_Fire;
        private double mgama_t;
        private double mac_u;
        private double mac_u_Fire;
        private double mat_u;
        private double mat_u_Fire;
        private double mk1_private;
        private double mE_t;
        private double mE_c;
        private double mI_conc;
        private double mI_t;
        private double mgama_c_long_serv;
        private double mgama_c_serv;
        private double mH;
        private double mSeff;
        private double mEI_eff_u;
        private double mEI_eff_u_Fire;
        private double mEI_eff_serv;
        private double mEI_eff_long_serv;
        private double mac_serv;
        private double mac_long_serv;
        private double mat_serv;
        private double mat_long_serv;
        private double mconcrete_breadth;
        private double mEI_effective;
        /// <summary>
        /// Getters return the stored field as it is, with no unit conversion, range check or
        /// fallback value.
        /// </summary>
        public double EI_effective { get { return mEI_effective; } }
        public double A_CONCRETE { get { return mA_CONCRETE; } }
        public double gama_c_u { get { return mgama_c_u; } }
        public double gama_c_u_Fire { get { return mgama_c_u_Fire; } }
        public double gama_t { get { return mgama_t; } }
        public double ac_u_Fire { get { return mac_u_Fire; } }
        public double ac_u { get { return mac_u; } }
        public double at_u { get { return mat_u; } }
        public double at_u_Fire { get { return mat_u_Fire; } }
        public double k1_private { get { return mk1_private; } }
        public double E_t { get { return mE_t; } }
        public double E_c { get { return mE_c; } }
        public double I_conc { get { return mI_conc; } }
        public double I_t { get { return mI_t; } }
        public double gama_c_long_serv { get { return mgama_c_long_serv; } }
        public double gama_c_serv { get { return mgama_c_serv; } }
        public double H { get { return mH; } }
        public double Seff { get { return mSeff; } }
        public double EI_eff_u { get { return mEI_eff_u; } }
        public double EI_eff_u_Fire { get { return mEI_eff_u_Fire; } }
        public double EI_eff_serv { get { return mEI_eff_serv; } }
        public double EI_eff_long_serv { get { return mEI_eff_long_serv; } }
        public double ac_serv { get { return mac_serv; } }
        public double ac_long_serv { get { return mac_long_serv; } }
        public double at_serv { get { return mat_serv; } }
        public double at_long_serv { get { return mat_long_serv; } }
        public double concrete_breadth { get { return mconcrete_breadth; } }
        public double A_LVL { get { return mA_LVL; } }

        /// <summary>
        /// Set-prefixed properties have no getter, so code such as x = r.SetE_c does not compile;
        /// read the value through the property without the prefix.
        /// </summary>
        public double SetEI_effective { set { mEI_effective = value; } }
        public double SetA_CONCRETE { set { mA_CONCRETE = value; } }
        public double Setgama_c_u { set { mgama_c_u = value; } }
        public double Setgama_c_u_Fire { set { mgama_c_u_Fire = value; } }
        public double Setgama_t { set { mgama_t = value; } }
        public double Setac_u { set { mac_u = value; } }
        public double Setac_u_Fire { set { mac_u_Fire = value; } }
        public double Setat_u { set { mat_u = value; } }
        public double Setat_u_Fire { set { mat_u_Fire = value; } }
        public double Setk1_private { set { mk1_private = value; } }
        public double SetE_t { set { mE_t = value; } }
        public double SetE_c { set { mE_c = value; } }
        public double SetI_conc { set { mI_conc = value; } }
        public double SetI_t { set { mI_t = value; } }
        public double Setgama_c_long_serv { set { mgama_c_long_serv = value; } }
        public double Setgama_c_serv { set { mgama_c_serv = value; } }
        public double SetH { set { mH = value; } }
        public double SetSeff { set { mSeff = value; } }
        public double SetEI_eff_u { set { mEI_eff_u = value; } }
        public double SetEI_eff_u_Fire { set { mEI_eff_u_Fire = value; } }
        public double SetEI_eff_serv { set { mEI_eff_serv = value; } }
        public double SetEI_eff_long_serv { set { mEI_eff_long_serv = value; } }
        public double Setac_serv { set { mac_serv = value; } }
        public double Setac_long_serv { set { mac_long_serv = value; } }
        public double Setat_serv { set { mat_serv = value; } }
        public double Setat_long_serv { set { mat_long_serv = value; } }
        public double Setconcrete_breadth { set { mconcrete_breadth = value; } }
        public double SetA_LVL { set { mA_LVL = value; } }


        /// <summary>
        /// MemberwiseClone copies every field, and since all of them are doubles the clone shares
        /// no state with the original; a later Set call on either one leaves the other unchanged.
        /// </summary>
        public calsavikCS_MatrixTCCResults Clone()
        { 
            return (calsavikCS_MatrixTCCResults)this.MemberwiseClone();
        }


    }

}
