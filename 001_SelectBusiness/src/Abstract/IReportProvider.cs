/*
 * Looks up a single report file for a user by report id.
 */
using System;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
   public interface IReportProvider
   {
      ReportFileViewModel GetReport(Guid userId, Guid reportId);
   }
}
