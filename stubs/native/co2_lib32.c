/* Stand-in for CO2_LIB32.dll (R744 properties, *CO2 entry points): see fluids.h. A volume of -1
 * asks for saturation; a volume no larger than twice the liquid volume is liquid. */
#include "fluids.h"

#define CO2 (&fluids[2])

static int is_liquid(double v) { return v < 0 || v <= 2 * CO2->v_liquid; }

static double pressure_of(double t, double v) { return v < 0 ? sat_pressure(CO2, t) : gas_constant(CO2) * t / v; }

void KRITCO2(double *p, double *v, double *t, double *x)
{
    *p = CO2->pc;
    *v = CO2->vc;
    *t = CO2->tc;
    *x = 0;
}

void PTVCO2(double *t, double *v, short *istoff, double *p) { *p = pressure_of(*t, *v); }

void TPVCO2(double *p, double *v, short *istoff, double *t)
{
    *t = *v < 0 ? sat_temperature(CO2, *p) : *p * *v / gas_constant(CO2);
}

void VPTCO2(double *p, double *t, short *istoff, double *v) { *v = vapour_volume(CO2, *t, *p); }

void VLPTCO2(double *p, double *t, short *istoff, double *v) { *v = CO2->v_liquid; }

void HTVCO2(double *t, double *v, short *istoff, double *h)
{
    *h = is_liquid(*v) ? liquid_enthalpy(CO2, *t) : vapour_enthalpy(CO2, *t, pressure_of(*t, *v));
}

void STVCO2(double *t, double *v, short *istoff, double *s)
{
    *s = is_liquid(*v) ? 1000.0 + CO2->cp_liquid * log(*t / T0) : vapour_entropy(CO2, *t, pressure_of(*t, *v));
}

void CPCO2(double *t, double *v, short *istoff, double *c) { *c = is_liquid(*v) ? CO2->cp_liquid : CO2->cp_vapour; }

void CVCO2(double *t, double *v, short *istoff, double *c)
{
    *c = is_liquid(*v) ? CO2->cp_liquid : CO2->cp_vapour - gas_constant(CO2);
}

/* temperature and volume of vapour at pressure p with entropy s */
void TVPSCO2(double *p, double *s, short *istoff, double *t, double *v)
{
    double ts = sat_temperature(CO2, *p);
    *t = ts * exp((*s - vapour_entropy(CO2, ts, *p)) / CO2->cp_vapour);
    *v = vapour_volume(CO2, *t, *p);
}

/* temperature and volume of vapour at pressure p with enthalpy h */
void TVPHCO2(double *p, double *h, short *istoff, double *t, double *v)
{
    double ts = sat_temperature(CO2, *p);
    *t = ts + (*h - vapour_enthalpy(CO2, ts, *p)) / CO2->cp_vapour;
    *v = vapour_volume(CO2, *t, *p);
}
