/*
 * Declares the HTML builders for three documents: a report, a data sheet and an Sepr report. Each
 * document has separate header, body and sometimes footer strings. GetReportCover returns the
 * cover as raw bytes, not as HTML.
 */
using System;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Abstract
{
   public interface IReportHtmlGenerator
   {
      string GenerateReportPageHeader(string brand);
      string GenerateReportPageFooter();
      /// <summary>
      /// The pack variant also takes a PackViewModel and a required capacity.
      /// </summary>
      string GenerateReportHtml(Guid currentUserId, bool includeProjectDetails);
      string GeneratePackReportHtml(Guid currentUserId, PackViewModel pack, double requiredCapacity, bool includeProjectDetails);

      string GenerateDataSheetPageHeader( Guid currentUserId, bool isAhri, string brand);
      string GenerateDataSheetPageFooter();
      string GenerateDataSheetHtml(Guid currentUserId, bool isAhri);

      string GenerateSeprReportPageHeader();
      string GenerateSeprReportHtml(Guid currentUserId);

      byte[] GetReportCover();
   }
}
