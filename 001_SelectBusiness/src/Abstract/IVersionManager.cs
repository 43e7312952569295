/*
 * Supplies database revision, data and software version strings, plus a combined version view
 * model.
 */
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
   public interface IVersionManager
   {
      string GetDatabaseRevisionVersion();

      string GetDataVersion();

      string GetSoftwareVersion();

      VersionInfoViewModel GetFullVersionInfo();
   }
}
