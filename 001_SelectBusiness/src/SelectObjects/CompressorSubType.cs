/*
 * Each member is one distinct bit, so values combine with |; for example ECO | INVERTER is 68. No
 * member is 0.
 */
using System;

namespace SelectBusiness.SelectObjects
{
   [Flags]
   public enum CompressorSubType
   {
      AIR_COOLED = 1 << 0,
      SINGLE_PHASE = 1 << 1,
      ECO = 1 << 2,
      ECO3K = 1 << 3,
      DEMAND_COOLING = 1 << 4,
      TWO_STAGE = 1 << 5,
      INVERTER = 1 << 6
   }
}
