/* Stand-in for the refrigerant property libraries (Aserep32.dll, CO2_LIB32.dll), which cannot be
 * had here: a simple model, not an equation of state. The saturation curve ln p = A - B/T runs
 * through the normal boiling point (the triple point for R744) and the critical point; vapour is an
 * ideal gas; liquid enthalpy is linear in temperature; enthalpy 200 kJ/kg and entropy 1 kJ/kgK
 * for saturated liquid at 0 C. Units: K, Pa, J/kg, J/kgK, m3/kg. */
#include <math.h>
#include <string.h>

typedef struct {
    const char *name;
    double molar_mass;  /* kg/kmol */
    double t1, p1;      /* normal boiling point (R744: triple point), K and Pa */
    double tc, pc;      /* critical point, K and Pa */
    double vc;          /* critical volume, m3/kg */
    double cp_liquid;   /* J/kgK */
    double cp_vapour;   /* J/kgK */
    double v_liquid;    /* m3/kg */
} fluid;

static const fluid fluids[] = {
    { "R404A", 97.60, 226.95, 101325.0, 345.25, 3729000.0, 1.0 / 484.0, 1450.0, 860.0, 0.00085 },
    { "R134a", 102.03, 247.08, 101325.0, 374.21, 4059300.0, 1.0 / 512.0, 1340.0, 830.0, 0.00078 },
    { "R744", 44.01, 216.59, 517950.0, 304.13, 7377300.0, 1.0 / 467.6, 2000.0, 850.0, 0.00095 },
};

static const double T0 = 273.15;

static const fluid *fluid_named(const char *name)
{
    for (size_t i = 0; i < sizeof fluids / sizeof fluids[0]; i++)
        if (name && strcmp(fluids[i].name, name) == 0)
            return &fluids[i];
    return 0;
}

static double gas_constant(const fluid *f) { return 8314.462618 / f->molar_mass; }

static double slope_b(const fluid *f) { return log(f->pc / f->p1) / (1.0 / f->t1 - 1.0 / f->tc); }

static double sat_pressure(const fluid *f, double t) { return f->pc * exp(slope_b(f) * (1.0 / f->tc - 1.0 / t)); }

static double sat_temperature(const fluid *f, double p) { return 1.0 / (1.0 / f->tc - log(p / f->pc) / slope_b(f)); }

static double latent_heat(const fluid *f, double t)
{
    double x = (f->tc - t) / (f->tc - f->t1);
    return x > 0 ? gas_constant(f) * slope_b(f) * pow(x, 0.38) : 0.0;
}

static double liquid_enthalpy(const fluid *f, double t) { return 200000.0 + f->cp_liquid * (t - T0); }

static double vapour_enthalpy(const fluid *f, double t, double p)
{
    double ts = sat_temperature(f, p);
    return liquid_enthalpy(f, ts) + latent_heat(f, ts) + f->cp_vapour * (t - ts);
}

static double vapour_entropy(const fluid *f, double t, double p)
{
    double ts = sat_temperature(f, p);
    return 1000.0 + f->cp_liquid * log(ts / T0) + latent_heat(f, ts) / ts + f->cp_vapour * log(t / ts);
}

static double vapour_volume(const fluid *f, double t, double p) { return gas_constant(f) * t / p; }
