/*
 * Outcome codes for an external query. Success is fixed at 0, and the others follow in declaration
 * order from 1 to 7, so inserting one shifts later values.
 */
namespace SelectBusiness.Mobile
{
   public enum ExternalQueryResult
   {
      Success = 0,
      InvalidProject,
      InvalidCompressor,
      InvalidPowerFrequency,
      InvalidCondensing, 
      InvalidEvaporating,
      InvalidSuction,
      InvalidSubcoolingOrLiqTemp
   }
}
