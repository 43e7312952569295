/* Stand-in for Aserep32.dll (refrigerant properties, ILK_* entry points): see fluids.h. */
#include "fluids.h"

static char fluid_path[1024];

void ILK_Set_Fluids(const char *path)
{
    strncpy(fluid_path, path ? path : "", sizeof fluid_path - 1);
}

int ILK_p_D(const char *refr, double t, double *p)
{
    const fluid *f = fluid_named(refr);
    if (!f) return 1;
    *p = sat_pressure(f, t);
    return 0;
}

int ILK_p_B(const char *refr, double t, double *p) { return ILK_p_D(refr, t, p); }

void ILK_t_D(const char *refr, double p, double *t)
{
    const fluid *f = fluid_named(refr);
    if (f && p > 0) *t = sat_temperature(f, p);
}

void ILK_t_B(const char *refr, double p, double *t) { ILK_t_D(refr, p, t); }

void ILK_h_L(const char *refr, double t, double *h)
{
    const fluid *f = fluid_named(refr);
    if (f) *h = liquid_enthalpy(f, t);
}

void ILK_h_V(const char *refr, double t, double p, double *h)
{
    const fluid *f = fluid_named(refr);
    if (f && p > 0) *h = vapour_enthalpy(f, t, p);
}

void ILK_V_V(const char *refr, double t, double p, double *v)
{
    const fluid *f = fluid_named(refr);
    if (f && p > 0) *v = vapour_volume(f, t, p);
}

void ILK_s_V(const char *refr, double t, double p, double *s)
{
    const fluid *f = fluid_named(refr);
    if (f && p > 0) *s = vapour_entropy(f, t, p);
}
