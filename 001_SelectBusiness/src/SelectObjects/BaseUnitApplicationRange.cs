/*
 * Values 1, 2, 4 and 8 are single bits, and BothLowAndMediumTemperature, 3, equals LowTemperature
 * | MeduimTemperature.
 */
namespace SelectBusiness.SelectObjects
{
   public enum BaseUnitApplicationRange
   {
      LowTemperature = 1,
      MeduimTemperature = 2,
      BothLowAndMediumTemperature = 3,
      AirConditioning = 4,
      HeatPump = 8,
   }
}
