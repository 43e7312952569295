/*
 * Implicit values run from Refrigeration at 0 to Unknown at 13, so reordering members changes
 * their numeric values.
 */
namespace SelectBusiness.SelectObjects
{
   public enum CategoryType
   {
      Refrigeration,
      AirCon,
      Heating,
      Competitor,
      Other,
      Stream,
      Valrerix,
      ServiceCompressor,
      PreviousGen,
      Indoor,
      HLR,
      Outdoor,
      OutdoorNetwork,
      Unknown
   }
}
