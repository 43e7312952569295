/*
 * Read-write decimal values for a system diagram: line Pd values, superheat, condensing,
 * evaporating and liquid temperatures, suction gas return and Evi rise.
 */
namespace SelectBusiness.Abstract
{
   public interface ISystemDiagramViewModel
   {
      decimal DischargeLinePd { get; set; }

      decimal SuctionLinePd { get; set; }

      decimal UsefulSuperheat { get; set; }

      decimal CondensingTemperature { get; set; }

      decimal EvaporatingTemperature { get; set; }

      decimal LiquidTemperature { get; set; }

      decimal SuctionGasReturn { get; set; }

      decimal EviLiquidLineTempRise { get; set; }
   }
}
