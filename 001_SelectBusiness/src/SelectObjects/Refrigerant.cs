/*
 * Gives refrigerant properties with temperatures in °C, pressures in bar and enthalpy and entropy
 * in kJ units. CO2 (name "R744") goes to the CO2 routines with their own range and critical-point
 * limits; every other refrigerant goes to the general routines by name. Lookups report failure
 * through ref_error, and most OR it into cumerror. The secant solvers p1_disotrop, p1_dfentha,
 * p1_t_liqH and p1_t_vH invert those lookups and react to ref_error. isen_power builds on
 * p1_disotrop, and the mid-point helpers convert between dew, bubble and mean values. flowcf,
 * flowcf2 and p1_isen are standalone formulas.
 */
using System;

using System.Runtime.InteropServices;

namespace SelectBusiness.SelectObjects
{
    public class Refrigerant
    {
        /// <summary>
        /// PPASCAL turns the bar values taken by public methods into the pascals the native calls
        /// take. KELVIN turns °C into K, and KILO turns J into kJ.
        /// </summary>
        private const int PPASCAL = 100000;
        private const double KELVIN = 273.15;
        private const double KILO = 1000.0;
        public string name;
        public int index;
        public char glide;
        public double dnisen;
        /// <summary>
        /// Set once any lookup on this object has failed. No method here resets it.
        /// </summary>
        public bool cumerror;
        /// <summary>
        /// Holds the latest lookup's failure. The CO2 paths except p1_s_V clear it first, but the
        /// general paths only ever set it, so one failure stays visible to later checks.
        /// </summary>
        public bool ref_error;
        /// <summary>
        /// Critical pressure (bar), temperature (°C) and volume are filled only for CO2 and stay 0
        /// otherwise.
        /// </summary>
        public double critPress;
        public double critTemp;
        public double critVol;
        /// <summary>
        /// Set only when name is exactly "R744", compared case-sensitively.
        /// </summary>
        public bool isCO2;

        #region Unmanaged Methods


        /// <summary>
        /// SUBROUTINE
        /// Returns the dew pressure for the refrigerant,
        /// temperature is in Kelvin,
        /// pressure is in  Pa
        /// </summary>
        [DllImport("Aserep32.dll")] 
        private static extern int ILK_p_D(
            [MarshalAs(UnmanagedType.LPStr)] string Refr,
            double T,
            ref double pD);

       /// <summary>
       /// SUBROUTINE
       /// Returns the bubble pressure for the refrigerant,
       /// temperature is in Kelvin,
       /// pressure is in  Pa
       /// </summary>
       [DllImport("Aserep32.dll")] 
        private static extern int ILK_p_B(
            [MarshalAs(UnmanagedType.LPStr)] string Refr,
            double T,
            ref double pB);

       /// <summary>
       /// SUBROUTINE
       /// Returns the enthalpy of the refrigerant liquid
       /// given by the temperature,
       /// T is in  Kelvin,
       /// h is in J/kg,
       /// </summary>
       [DllImport("Aserep32.dll")] 
        private static extern void ILK_h_L(
           string Refr,
           double T,
           ref double hB);

       /// <summary>
       /// SUBROUTINE
       /// Returns the enthalpy of the refrigerant vapour
       /// given by the temperature and pressure,
       /// T is in Kelvin,
       /// P is in Pascal,
       /// h is in J/kg,
       /// </summary>
       [DllImport("Aserep32.dll")] 
        private static extern void ILK_h_V(
            string Refr,
            double T,
            double P,
            ref double vD);

       /// <summary>
       /// SUBROUTINE
       /// Returns the temperature for the given refrigerant vapour pressure
       /// as a dew temperature,
       /// T is in Kelvin,
       /// P is in Pascal,
       /// </summary>
       [DllImport("Aserep32.dll")] 
        private static extern void ILK_t_D(
           string Refr,
           double p,
           ref double T);


       /// <summary>
       /// SUBROUTINE
       /// Returns the specific volume of the refrigerant vapour 
       /// given by the temperature and pressure,
       /// T is in Kelvin,
       /// P is in Pascal,
       /// v is in m3/kg,
       /// </summary>
       [DllImport("Aserep32.dll")] 
        private static extern void ILK_V_V(
           string Refr,
           double T,
           double p,
           ref double v);

       /// <summary>
       /// SUBROUTINE
       /// Returns the specific entropy of the refrigerant vapour 
       /// given by the temperature and pressure,
       /// T is in Kelvin,
       /// P is in Pascal,
       /// S is in J/kgK,
       /// </summary>
       [DllImport("Aserep32.dll")]
       private static extern void ILK_s_V(
           string Refr,
           double T,
           double p,
           ref double S);

       /// <summary>
       /// SUBROUTINE
       /// Returns the temperature for the given refrigerant liquid pressure
       /// as a bubble temperature,
       /// T is in Kelvin,
       /// P is in Pascal,
       /// </summary>
       [DllImport("Aserep32.dll")] 
        private static extern void ILK_t_B(
            string Refr,
            double p,
            ref double T);

       /// <summary>
       /// Receives a path string. initialise is its only caller here.
       /// </summary>
       [DllImport("Aserep32.dll")]
       private static extern void ILK_Set_Fluids(string path);

        #endregion Unmanaged Methods

        #region Other CO2 calls

       /// <summary>
       /// Every argument is passed by reference. Callers convert to K and Pa first and convert the
       /// results back.
       /// </summary>
       [DllImport("CO2_LIB32.dll")]
       private static extern void PTVCO2(ref Double t, ref Double v, ref Int16 istoff,ref Double p);

       [DllImport("CO2_LIB32.dll")]
       private static extern void TPVCO2(ref Double p, ref Double v, ref Int16 istoff, ref Double t);

       [DllImport("CO2_LIB32.dll")]
       private static extern void VPTCO2(ref Double p, ref Double t, ref Int16 istoff, ref  Double v);

       [DllImport("CO2_LIB32.dll")]
       private static extern void HTVCO2(ref Double t, ref Double v, ref Int16 istoff, ref Double h);
       
       [DllImport("CO2_LIB32.dll")]
       private static extern void STVCO2(ref Double t, ref Double v, ref Int16 istoff, ref Double s);
  
       [DllImport("CO2_LIB32.dll")]
       private static extern void CPCO2(ref Double t, ref Double v, ref Int16 istoff, ref Double c);
  
       [DllImport("CO2_LIB32.dll")]
       private static extern void CVCO2(ref Double t, ref Double v, ref Int16 istoff, ref Double c);
  
       [DllImport("CO2_LIB32.dll")]
       private static extern void TVPSCO2(ref Double p, ref Double h, ref Int16 istoff, ref Double t, ref Double v);
    
       [DllImport("CO2_LIB32.dll")]
       private static extern void TVPHCO2(ref Double p, ref Double h, ref Int16 istoff, ref Double t, ref Double v);
       
       [DllImport("CO2_LIB32.dll")]
       private static extern void KRITCO2(ref Double p, ref Double v, ref Double t, ref Double x);
 
       [DllImport("CO2_LIB32.dll")]
       private static extern void VLPTCO2(ref Double p, ref Double t, ref Int16 istoff, ref Double v);

        #endregion Other CO2 calls


        public Refrigerant(string aName, double isen_value, int anID, char aGlide)
        {
            this.name       = aName;
            this.dnisen     = isen_value;
            this.index      = anID;
            this.glide      = aGlide;
            this.isCO2      = this.name.Equals("R744");
            // Runs after isCO2 is set, because it reads that flag.
            this.setCriticalValues();
            // Defaults to -1 when no sort order is given.
            this.SortOrder = -1;
        }

        public Refrigerant(string aName, double isen_value, int anID, char aGlide,int sortOrder)
        {
            this.name = aName;
            this.dnisen = isen_value;
            this.index = anID;
            this.glide = aGlide;
            this.isCO2 = this.name.Equals("R744");
            this.setCriticalValues();
            this.SortOrder = sortOrder;
        }

        /// <summary>
        /// Static: forwards the path to ILK_Set_Fluids and touches no instance.
        /// </summary>
        public static void initialise(string path)
        {
            Refrigerant.ILK_Set_Fluids(path);
        }

        public int SortOrder { get; set; }
        public bool DataAvailable { get; set; }

        /// <summary>
        /// For CO2 this stores the critical point in °C and bar and discards KRITCO2's fourth
        /// output. Other refrigerants keep zeros, so no critPress checks apply to them.
        /// </summary>
        private void setCriticalValues()
        {
            if (this.isCO2)
            {
                double dummy = 0;
                KRITCO2(ref this.critPress, ref this.critVol, ref this.critTemp, ref dummy);
                this.critTemp -= KELVIN;
                this.critPress /= PPASCAL;
            }
        }

        /// <summary>
        /// Returns the dew pressure in bar at t °C. For CO2 it clears ref_error and then handles
        /// three cases. Above critTemp it flags an error and returns 0. Below -56 it returns 5.2
        /// without error. Otherwise it calls PTVCO2 with T in K. Other refrigerants call ILK_p_D
        /// and divide the Pa result by PPASCAL.
        /// </summary>
        public double p1_p_D(double t)
        {
            double pD = 0;
            
            if (this.isCO2)
            {
                this.ref_error = false;
                if (t > this.critTemp)
                {
                    this.ref_error = true;
                    pD = 0.0;
                }
                else if (t < -56.0)
                {
                    pD = 5.2;
                }
                else
                {
                    try
                    {
                        pD = 1.0;
                        double T = t + KELVIN;
                        double v = -1.0;
                        Int16 nQual = 99;
                        PTVCO2(ref T, ref v, ref nQual, ref pD);
                        pD /= PPASCAL;
                    }
                    catch (Exception)
                    {
                        this.ref_error = true;
                        pD = 0.0;
                    }
                }
            }
            else
            {
                try
                {
                    ILK_p_D(this.name, t + KELVIN, ref pD);
                    pD /= PPASCAL;
                }
                catch (Exception)
                {
                    this.ref_error = true;
                }
            }

            // Folds this call's ref_error into cumerror.
            this.cumerror = this.cumerror || this.ref_error;

            return pD;
        }

        /// <summary>
        /// For CO2 this returns p1_p_D's dew pressure, limits included. Others call ILK_p_B.
        /// </summary>
        public double p1_p_B(double t)
        {
            double pB = 0;

            if (this.isCO2)
            {
                pB = this.p1_p_D(t);
            }
            else
            {
                try
                {
                    ILK_p_B(this.name, t + KELVIN, ref pB);
                    pB /= PPASCAL;
                }
                catch (Exception)
                {
                    this.ref_error = true;
                }
            }

            this.cumerror = this.cumerror || this.ref_error;

            return pB;
        }

        /// <summary>
        /// Returns the dew temperature in °C at p bar. For CO2 above critPress it flags an error
        /// and returns critTemp + 0.01. Below 5.2 it returns -56 without error, matching the limits
        /// of p1_p_D.
        /// </summary>
        public double p1_t_D(double p)
        {
            double t = 0;

            if (this.isCO2)
            {
                this.ref_error = false;
                if (p > this.critPress)
                {
                    this.ref_error = true;
                    t = this.critTemp + 0.01;
                }
                else if (p < 5.2)
                {
                    t = -56.0;
                }
                else
                {
                    try
                    {
                        t = 1.0;
                        double P = p * PPASCAL;
                        double v = -1.0;
                        Int16 nQual = 99;
                        TPVCO2(ref P, ref v, ref nQual, ref t);
                        t -= KELVIN;
                    }
                    catch (Exception)
                    {
                        this.ref_error = true;
                        t = 0.0;
                    }
                }
            }
            else
            {
                try
                {
                    ILK_t_D(this.name, p * PPASCAL, ref t);
                    t -= KELVIN;
                }
                catch (Exception)
                {
                    this.ref_error = true;
                }
            }

            this.cumerror = this.cumerror || this.ref_error;

            return t;
        }

        /// <summary>
        /// For CO2 this returns p1_t_D's result. Others call ILK_t_B.
        /// </summary>
        public double p1_t_B(double p)
        {
            double t = 0;

            if (this.isCO2)
            {
                t = this.p1_t_D(p);
            }
            else
            {
                try
                {
                    ILK_t_B(this.name, p * PPASCAL, ref t);
                    t -= KELVIN;
                }
                catch (Exception)
                {
                    this.ref_error = true;
                }
            }

            this.cumerror = this.cumerror || this.ref_error;

            return t;
        }

        /// <summary>
        /// Returns liquid enthalpy in kJ/kg. p is used only on the CO2 path; ILK_h_L takes
        /// temperature alone.
        /// </summary>
        public double p1_h_L(double t, double p)
        {
            double hB = 0;

            if (this.isCO2)
            {
                this.ref_error = false;
                try
                {
                    hB = 1.0;
                    double T = t + KELVIN;
                    double P = p * PPASCAL;
                    Int16 nQual = 99;
                    double v = 0d;
                    bool is2ph = false;
                    // Below critPress, a t above the dew temperature less 0.01 passes v as -1.0;
                    // otherwise VLPTCO2 supplies v. The inner p1_t_D call rewrites ref_error.
                    if (p < this.critPress)
                    {
                        double tCond = this.p1_t_D(p);
                        is2ph = t > tCond - 0.01;
                    }

                    if (is2ph)
                    {
                        v = -1.0;
                    }                        
                    else
                    {
                        VLPTCO2(ref P, ref T, ref nQual, ref v);
                    }
                    HTVCO2(ref T, ref v, ref nQual, ref hB);
                    hB /= KILO;
                }
                catch (Exception)
                {
                    this.ref_error = true;
                    hB = 0.0;
                }
            }
            else
            {
                try
                {
                    ILK_h_L(this.name, t + KELVIN, ref hB);
                    hB /= KILO;
                }
                catch (Exception)
                {
                    this.ref_error = true;
                }
            }

            this.cumerror = this.cumerror || this.ref_error;

            return hB;
        }

        /// <summary>
        /// Returns vapour enthalpy in kJ/kg. For CO2, VPTCO2 writes the volume into dummy and
        /// HTVCO2 turns T and that volume into enthalpy.
        /// </summary>
        public double p1_h_V(double t, double p)
        {
            double dummy = 0;
            double h = 0;

            if (this.isCO2)
            {
                this.ref_error = false;
                try
                {
                    h = 1.0;
                    // Raises t to at least the dew temperature plus 0.0025, so any request at or
                    // below saturation returns the enthalpy just above it.
                    if (p < this.critPress)
                    {
                        // Fudge cos CO2 lib does not work for saturated vapour
                        double tSat = this.p1_t_D(p) + 0.0025;
                        if (t < tSat)
                        {
                            t = tSat;
                        }
                    }
                    double P = p * PPASCAL;
                    double T = t + KELVIN;
                    Int16 nQual = 99;
                    VPTCO2(ref P, ref T, ref nQual, ref dummy);
                    HTVCO2(ref T, ref dummy, ref nQual, ref h);
                    h /= KILO;
                }
                catch (Exception)
                {
                    this.ref_error = true;
                    h = 0.0;
                }
            }
            else
            {
                try
                {
                    ILK_h_V(this.name, t + KELVIN, p * PPASCAL, ref h);
                    h /= KILO;
                }
                catch (Exception)
                {
                    this.ref_error = true;
                }
            }

            this.cumerror = this.cumerror || this.ref_error;

            return h;
        }

        /// <summary>
        /// Returns the specific volume without scaling.
        /// </summary>
        public double p1_v_V(double t, double p)
        {
            double v = 0;

            if (this.isCO2)
            {
                this.ref_error = false;
                try
                {
                    v = 1.0;
                    double P = p * PPASCAL;
                    double T = t + KELVIN;
                    Int16 nQual = 99;
                    VPTCO2(ref P, ref T, ref nQual, ref v);
                }
                catch (Exception)
                {
                    this.ref_error = true;
                    v = 0.0;
                }
            }
            else
            {
                try
                {
                    ILK_V_V(this.name, t + KELVIN, p * PPASCAL, ref v);
                }
                catch (Exception)
                {
                    this.ref_error = true;
                }
            }

            this.cumerror = this.cumerror || this.ref_error;

            return v;
        }

        /// <summary>
        /// Computes 100·isen/(isen−1)·ps·vflow·((pd/ps)^((isen−1)/isen) − 1). An isen of 0 or less
        /// falls back to 1.06, and isen = 1 or ps = 0 return 0 rather than divide by zero. Example:
        /// isen 1.25, ps 2, pd 8 and vflow 0.01 give 500 × 2 × 0.01 × (4^0.2 − 1) ≈ 3.2.
        /// </summary>
        public double p1_isen(double vflow, double ps, double pd, double isen)
        {
            if (isen <= 0)
            {
                isen = 1.06;
            }

            double power;
            if ((isen != 1.0) && (ps != 0))
            {
                double temp1 = 100.0 * isen / (isen - 1.0);  // kPa -> Pa
                double temp2 = (isen - 1.0) / isen;
                power = temp1 * ps * vflow * (Math.Pow(pd / ps, temp2) - 1.0);
            }
            else
            {
                power = 0.0;
            }

            return power;
        }

        /// <summary>
        /// Returns entropy in kJ/(kg·K). It neither clears ref_error first nor updates cumerror, so
        /// p1_disotrop checks ref_error after each call itself.
        /// </summary>
        public double p1_s_V(double t, double p)
        {
            double s = 0;
            if (this.isCO2)
            {
                try
                {
                    s = 1.0;
                    double P = p * PPASCAL;
                    double T = t + KELVIN;
                    Int16 nQual = 99;
                    double v = 0;
                    VPTCO2(ref P, ref T, ref nQual, ref v);
                    STVCO2(ref T, ref v, ref nQual, ref s);
                    s /= KILO;
                }
                catch (Exception)
                {
                    this.ref_error = true;
                    s = 0.0;
                }
            }
            else
            {
                try
                {
                    ILK_s_V(this.name, t + KELVIN, p * PPASCAL, ref s);
                    s /= KILO;
                }
                catch (Exception)
                {
                    this.ref_error = true;
                }
            }

            return s;
        }

        public override string ToString()
        {
            return this.name;
        }

        /// <summary>
        /// With g scaling B1 and B2, define f(x, D) = x(1 + D·B0) + x²·D·B1 + x³·D·B2. x is solved
        /// so that f = vol at D = rgtemp − 25, and the result is f(x, agtemp − 25)/vol within
        /// clamps. vol is capped at 1, and a vol of 0 gives NaN from 0/0.
        /// </summary>
        public double flowcf(double rgtemp, double agtemp, double vol, double g)
        {
            const double SLOPE = 0.015;
            const double B0 = 0.0186;
            double B1 = -0.03673 * g;
            double B2 = 0.018368 * g * g;
            double x;
            double A;
            double B;
            double D;
            double E;
            double c;
            double X;
            double mx;
            double mn;

            if (vol > 1.0)
            {
                vol = 1.0;
            }

            X = vol;

            if (rgtemp != 25.0)
            {
                D = rgtemp - 25.0;
                x = 0.0;

                // Newton steps start at x = vol and stop when successive values differ by at most
                // 0.0001. When rgtemp is 25 this is skipped and x stays vol.
                while (Math.Abs(X - x) > 0.0001)
                {
                    x = X;
                    A = x * x;
                    B = x * A;
                    X = x - (x * (1.0 + D * B0) + A * D * B1 + B * D * B2 - vol) / (1.0 + D * B0 + 2.0 * x * D * B1 + 3.0 * A * D * B2);
                }


                // The root is held between vol and vol/(1 + D·SLOPE) in either order. For rgtemp
                // 35 and vol 0.8 that range is 0.696 to 0.8.
                c = vol / (1.0 + D * SLOPE);
                mx = vol;
                mn = vol;
                if (c > mx)
                    mx = c;
                else
                    mn = c;

                if (X > mx)
                    X = mx;
                else if (X <= mn)
                    X = mn;
            }

            x = X;
            A = x * x;
            D = agtemp - 25.0;
            // E is f/x, clamped between 1 and 1 + D·SLOPE. With rgtemp 25, agtemp 35, vol 0.8 and
            // g 1 it gives x = 0.8 and E = 1.186 − 0.29384 + 0.11756 ≈ 1.0097, which is inside 1
            // to 1.15, so the result is 1.0097.
            E = (1.0 + D * B0) + x * D * B1 + A * D * B2;
            c = (1.0 + D * SLOPE);
            mx = 1.0;
            mn = 1.0;
            if (c >= mx)
                mx = c;
            else
                mn = c;

            if (E > mx)
                E = mx;
            else if (E < mn)
                E = mn;

            E = E * x / vol;

            return E;
        }

        /// <summary>
        /// Here g scales the input instead of B1 and B2. u = eta_vol_in·g is clamped to 0.1–1.14,
        /// and x is solved by Newton to within 0.001 so that f(x, t1_in − 25) = u. The result is
        /// f(x, t1_out − 25)/u, with no clamp.
        /// </summary>
        public double flowcf2(double eta_vol_in, double g_factor, double t1_in, double t1_out)
        {
            // eta_vol_in = displacement if value is less than 1.0, otherwise it is volflow
            if (eta_vol_in > 1.0)
            {
                eta_vol_in = 1.0;
            }

            const double B0 = 0.0186;
            const double B1 = -0.03673;
            const double B2 = 0.018368;

            const double t10 = 0.00100;
            const double t20 = 25.0;
            
            double x;
            double t = 0.0;
            double b;
            double c;

            double g = g_factor;

            double u = eta_vol_in * g;
            if (u > 1.14)
            {
                u = 1.14;
            }
            else if (u < 0.1)
            {
                u = 0.1;
            }


            double t1 = t1_in- t20;
            double x1 = u;
            double dx = 1.1;
            do
            {
                t = x1;
                c = t * t;
                b = c * t;
                x1 = t - (t * (1.0 + t1 * B0) + c * t1 * B1 + b * t1 * B2 - u) / (1.0 + t1 * B0 + 2.0 * t * t1 * B1 + 3.0 * c * t1 * B2);
                dx = Math.Abs(x1 - t);
            }
            while (dx > t10);

            t = x1;
            c = t * t;

            t1 = t1_out - t20;
            double e = 1.0 + (B0 + B1 * t + B2 * c) * t1;
            e = e * x1 / u;

            return e;
        }

        /// <summary>
        /// Finds the temperature at pv2 whose vapour entropy equals the entropy at tv1 and pv1. It
        /// runs a secant search seeded at t2 and t2 + 0.1 and returns the final entropy in s2c. The
        /// local ref_error gathers failures from every p1_s_V call. After 100 steps without
        /// convergence it sets the field and returns 0 with s2c = 0.
        /// </summary>
        public double p1_disotrop(double tv1, double tliq, double pv1, double pv2, out double s2c)
        {
            const int maxit = 100;

            bool ref_error = false;

            double t2;
            bool subCrit = false;
            if (this.isCO2)
            {
                 // For CO2 above critPress, p1_t_D would only give critTemp + 0.01 with an error,
                 // so tliq seeds the search instead.
                 subCrit = pv2 > this.critPress;
            }
            if(subCrit) 
            {
                // takes out the triangle problems associated with a condenser
                t2 = tliq;
            }
            else
            {
                t2 = this.p1_t_D(pv2);
            }
            ref_error = ref_error || this.ref_error;

            double txv2 = t2;
            double s1 = this.p1_s_V(tv1, pv1);
            ref_error = ref_error || this.ref_error;

            double s2 = this.p1_s_V(t2, pv2);
            ref_error = ref_error || this.ref_error;
                
            double tx = t2 + 0.1;
            double s3 = this.p1_s_V(tx, pv2);
            ref_error = ref_error || this.ref_error;

            int iteration = 0;
            double delta = Math.Abs(s1 - s3);
            double tNew = 0.0;
            while ((delta > 0.00001) && (iteration < maxit))
            {
                // Equal entropies would divide by zero, so s2 is shifted by 1.0.
                if (s2 == s3)
                {
                    s2 = s2 + 1.0;
                }
                // Example: s1 = 1.80, s2 = 1.70 at 40 and s3 = 1.71 at 40.1 give tNew = 40 −
                // (−0.10 × −0.1)/(−0.01) = 41, which is exact for linear entropy.
                tNew = txv2 - (((s2 - s1) * (txv2 - tx)) / (s2 - s3));
                tx = txv2;
                s3 = s2;
                txv2 = tNew;
                s2 = this.p1_s_V(tNew, pv2);
                ref_error = ref_error || this.ref_error;

                // Setting s2 to s1 makes delta 0, so a failure ends the loop with tNew back at the
                // previous point.
                if (ref_error)
                {
                    s2 = s1;
                    tNew = tx;
                }
                iteration++;
                delta = Math.Abs((double)(s1 - s2));
            }

            // When the second seed already matched, no step runs and t2 + 0.1 is returned. The
            // error from the s2c lookup is not checked.
            if (iteration < maxit)
            {
                if (iteration > 0)
                {
                    delta = tNew;
                }
                else
                {
                    delta = tx;
                }
                s2c = this.p1_s_V(delta, pv2);
                return delta;
            }

            this.ref_error = true;
            s2c = 0;
            return 0.0;
        }

        /// <summary>
        /// Finds the temperature at p where p1_h_V equals h, by a secant search seeded like
        /// p1_disotrop's. Any ref_error returns the point just tried, and ref_error may still be
        /// set from an earlier general-path call. After 100 steps it flags ref_error and returns
        /// t2.
        /// </summary>
        public double p1_dfentha(double p, double tLiq, double h)
        {
            const int maxit = 100;
            double t2;

            bool subCrit = false;
            if (this.isCO2)
            {
                subCrit = p > this.critPress;
            }
            if (subCrit)
            {
                // takes out the triangle problems associated with a condenser
                t2 = tLiq;
            }
            else
            {
                t2 = this.p1_t_D(p);
            }

            double txv2 = t2;
            double h2h = this.p1_h_V(t2 + 0.05, p);
            if (this.ref_error)
            {
                return t2;
            }

            double tx = t2 + 0.1;
            double h3h = this.p1_h_V(tx, p);
            if (this.ref_error)
            {
                return tx;
            }

            int iteration = 0;
            double delta = Math.Abs(h - h3h);
            double tNew = 0.0;
            while ((delta > 0.00001) && (iteration < maxit))
            {
                // Equal enthalpies end the search with ref_error and return tNew, which is 0.0 on
                // the first step.
                if (h2h != h3h)
                {
                    tNew = txv2 - (((h2h - h) * (txv2 - tx)) / (h2h - h3h));
                }
                else
                {
                    this.ref_error = true;
                    return tNew;
                }
                tx = txv2;
                h3h = h2h;
                txv2 = tNew;
                h2h = this.p1_h_V(tNew, p);
                if (this.ref_error)
                {
                    return tNew;
                }

                iteration++;
                delta = Math.Abs((double)(h - h2h));
            }

            if (iteration < maxit)
            {
                if (iteration > 0)
                {
                    delta = tNew;
                }
                else
                {
                    delta = tx;
                }
                return delta;
            }

            this.ref_error = true;
            return t2;
        }

        /// <summary>
        /// Solves p1_h_L(t, p) = h by secant search, seeded at the bubble temperature and 0.1 below
        /// it. A ref_error returns the point just tried, and equal enthalpies return tNew (0.0 on
        /// the first step). A run-out returns 0.0 with ref_error set.
        /// </summary>
        public double p1_t_liqH(double p, double h)
        {
            const int maxit = 100;

            double t2 = this.p1_t_B(p);
            double tPrev = t2;
            double h2 = this.p1_h_L(t2, p);
            if (this.ref_error)
            {
                return t2;
            }

            double tx = t2 - 0.1;
            double h3 = this.p1_h_L(tx, p);
            if (this.ref_error)
            {
                return tx;
            }

            int iteration = 0;
            double delta = Math.Abs(h - h3);
            double tNew = 0.0;
            while ((delta > 0.00001) && (iteration < maxit))
            {
                if (h2 != h3)
                {
                    tNew = tPrev - (((h2 - h) * (tPrev - tx)) / (h2 - h3));
                }
                else
                {
                    this.ref_error = true;
                    return tNew;
                }
                tx = tPrev;
                h3 = h2;
                tPrev = tNew;
                h2 = this.p1_h_L(tNew, p);
                if (this.ref_error)
                {
                    return tNew;
                }
                iteration++;
                delta = Math.Abs((double)(h - h2));
            }
            if (iteration < maxit)
            {
                if (iteration > 0)
                {
                    delta = tNew;
                }
                else
                {
                    delta = tx;
                }
                return delta;
            }

            this.ref_error = true;
            return 0.0;
        }

        /// <summary>
        /// Uses the same scheme on vapour enthalpy, seeded at the dew temperature and 0.1 above it.
        /// It has no supercritical CO2 seed, and a run-out returns 0.0.
        /// </summary>
        public double p1_t_vH(double p, double h)
        {
            const int maxit = 100;

            double t2 = this.p1_t_D(p);
            
            double tPrev = t2;
            
            double h2 = this.p1_h_V(t2, p);
            
            if (this.ref_error)
            {
                return t2;
            }

            double tx = t2 + 0.1;
            double h3 = this.p1_h_V(tx, p);
            if (this.ref_error)
            {
                return tx;
            }

            int iteration = 0;
            double delta = Math.Abs(h - h3);
            double tNew = 0.0;
            while ((delta > 0.00001) && (iteration < maxit))
            {
                if (h2 != h3)
                {
                    tNew = tPrev - (((h2 - h) * (tPrev - tx)) / (h2 - h3));
                }
                else
                {
                    this.ref_error = true;
                    return tNew;
                }
                tx = tPrev;
                h3 = h2;
                tPrev = tNew;
                h2 = this.p1_h_V(tNew, p);
                if (this.ref_error)
                {
                    return tNew;
                }
                iteration++;
                delta = Math.Abs((double)(h - h2));
            }
            if (iteration < maxit)
            {
                if (iteration > 0)
                {
                    delta = tNew;
                }
                else
                {
                    delta = tx;
                }
                return delta;
            }

            this.ref_error = true;
            return 0.0;
        }

        /// <summary>
        /// The vapour enthalpy rise from (sgr, pv1) to p1_disotrop's temperature at pv2 is
        /// multiplied by mf. Step errors are not checked, and a run-out in p1_disotrop makes t2
        /// equal 0.
        /// </summary>
        public double isen_power(double sgr, double liqT, double pv1, double pv2, double mf)
        {
            double s1 = this.p1_s_V(sgr, pv1);
            double t2 = this.p1_disotrop(sgr, liqT, pv1, pv2, out s1);
            double h2 = this.p1_h_V(t2, pv2);
            double h1 = this.p1_h_V(sgr, pv1);
            double power = (h2 - h1) * mf;
            return power;
        }

        /// <summary>
        /// pcond is the mean of the dew and bubble pressures at tcond. h1 is the liquid enthalpy at
        /// pcond's bubble temperature less subcool. pevap moves from the dew pressure toward the
        /// bubble pressure by the share of the liquid-to-vapour span taken by half of hvapTc − h1.
        /// </summary>
        public void getPressFromMid(double tevap, double tcond, double subcool, out double pevap, out double pcond)
        {
            double psat, pliq;

            // raw pressures
            psat = this.p1_p_D(tcond);
            pliq = this.p1_p_B(tcond);

            // mid condensing pressure
            pcond = (pliq + psat) / 2.0;

            // oversaw return bend
            double tliq = this.p1_t_B(pcond);
            double h1 = this.p1_h_L(tliq - subcool, pcond);

            // raw pressures for evaporating
            psat = this.p1_p_D(tevap);
            pliq = this.p1_p_B(tevap);

            // liquid enthalpy at a raw pressure for evaporating    
            double hliq = this.p1_h_L(this.p1_t_B(psat),psat);
            double hvapTc = this.p1_h_V(tevap, psat); 

            double refrigEnthalpChnage = hvapTc - hliq; 
            double compressorEnthalpChnage = (hvapTc - h1) / 2.0;

            // Example: psat 3, pliq 3.4, hvapTc 400, hliq 200 and h1 250 give 75/200 = 0.375, so
            // pevap = 3 + 0.4 × 0.375 = 3.15.
            pevap = psat + ((pliq - psat) * compressorEnthalpChnage / refrigEnthalpChnage);
        }
        /// <summary>
        /// Reverses getPressFromMid. tcond is the mean of the dew and bubble temperatures at pcond.
        /// tevap moves from the bubble temperature toward the dew temperature by where the midpoint
        /// of h1 and the vapour enthalpy lies.
        /// </summary>
        public void getMidFromPress(double pevap, double pcond, double subcool, out double tevap, out double tcond)
        {
            double tsat, tliq;
            tsat = this.p1_t_D(pcond);
            tliq = this.p1_t_B(pcond);
            // mid condensing temperature
            tcond = (tliq + tsat) / 2.0;

            // oversaw return bend
            double h1 = this.p1_h_L(tliq - subcool, pcond);

            // raw pressures for evaporating
            tsat = this.p1_t_D(pevap);
            tliq = this.p1_t_B(pevap);

            // liquid enthalpy at a raw pressure for evaporating    
            double hliq = this.p1_h_L(tliq, pevap);
            double hvapTc = this.p1_h_V(tsat, pevap);

            double refrigEnthalpChnage = h1 - hliq;
            double compressorEnthalpChnage = (hvapTc - h1) / 2.0;

            // With r = h1 − hliq and c = (hvapTc − h1)/2, the share is (r + c)/(r + 2c). For
            // example, tliq −12, tsat −8, hliq 200, h1 250 and hvapTc 400 give 125/200, so tevap =
            // −12 + 4 × 0.625 = −9.5.
            tevap = tliq + ((tsat - tliq) * (refrigEnthalpChnage + compressorEnthalpChnage) / (refrigEnthalpChnage + (2.0 * compressorEnthalpChnage)));
        }

        /// <summary>
        /// pcond is the mean of the dew and bubble pressures, so 10 and 11 bar give 10.5.
        /// </summary>
        public void getPressFromMid(double tcond, out double pcond)
        {
            double psat, pliq;

            // raw pressures
            psat = this.p1_p_D(tcond);
            pliq = this.p1_p_B(tcond);

            // mid condensing pressure
            pcond = (pliq + psat) / 2.0;
        }

        /// <summary>
        /// tcond is the mean of the dew and bubble temperatures at pcond.
        /// </summary>
        public void getMidFromPress(double pcond, out double tcond)
        {
            double tsat, tliq;
            tsat = this.p1_t_D(pcond);
            tliq = this.p1_t_B(pcond);
            // mid condensing temperature
            tcond = (tliq + tsat) / 2.0;
        }

        public double DewTempFromMidTemp(double condMidTemp)
        {
            double Pmid;
            // Returns the dew temperature at the mean condensing pressure.
            this.getPressFromMid(condMidTemp, out Pmid);
            return this.p1_t_D(Pmid);
        }

        public double DewTempFromMidTemp(double evapMidTemp, double condMidTemp, double subCooling)
        {
            double Pevap;
            double Pmid;
            // Only the evaporating pressure is used; Pmid is discarded.
            this.getPressFromMid(evapMidTemp, condMidTemp, subCooling, out Pevap, out Pmid);
            return this.p1_t_D(Pevap);
        }
    }
}
