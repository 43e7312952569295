/*
 * Builds the HTML documents from which report pages are made: a project report for one selected
 * compressor or condensing unit, a pack report for several compressors, a data sheet with an
 * envelope chart and rating tables, and an SEPR report, plus separate header and footer documents.
 * The constructor picks a decimal separator from a two-letter language code and loads three style
 * sheets from embedded resources. Every later call inlines one or more of these sheets into its
 * own standalone html document. Each public method pulls view models for the user's current
 * project from IViewModelFactory and hands them to private helpers, each of which returns one HTML
 * fragment. It then joins the fragments in a fixed order, with images embedded as base64 data URIs
 * and labels written as [key.Name] tokens rather than text. No field of this class is set after
 * construction, so the public methods need no particular call order.
 */
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Globalization;

namespace SelectBusiness.Concrete
{
    /// <summary>
    /// Every public method returns a complete html document string except GetReportCover, which
    /// returns raw PDF bytes read from an embedded resource.
    /// </summary>
    public class ReportHtmlGenerator : IReportHtmlGenerator
    {
        /// <summary>
        /// Passed to every ToRoundedString call, so all numbers this class rounds itself share one
        /// separator. It is set once in the constructor and is "." when no language is given or no
        /// culture matches.
        /// </summary>
        private string DecimalSeparator { get; set; }
        /// <summary>
        /// Source of every project view model. The same instance is given to
        /// EnvelopeBitmapGenerator, so the envelope chart reads the same project data as the
        /// tables.
        /// </summary>
        private IViewModelFactory ViewModelFactory { get; set; }
        /// <summary>
        /// Queried for the data version each time a header or footer is built, not once at
        /// construction.
        /// </summary>
        private IVersionManager VersionManager { get; set; }
        private IUserManager UserManager { get; set; }
        /// <summary>
        /// Version text supplied by the caller and printed unchanged in headers and footers.
        /// </summary>
        private string SoftwareVersion { get; set; }
        /// <summary>
        /// Style sheet for the project, pack and SEPR documents, copied into a style element of
        /// each one because every header, footer and body is a separate html document.
        /// </summary>
        private string ReportStyle { get; set; }
        /// <summary>
        /// Extra rules used only in SEPR documents, where they are written after ReportStyle and so
        /// come later in the cascade for equal selectors.
        /// </summary>
        private string SeprReportStyle { get; set; }
        /// <summary>
        /// Style sheet used only by the data sheet header, footer and body.
        /// </summary>
        private string DataSheetStyle { get; set; }
        /// <summary>
        /// Built in the constructor from the same factory and used only by GenerateDataSheetHtml to
        /// draw the envelope image.
        /// </summary>
        private EnvelopeBitmapGenerator EnvelopeBitmapGenerator { get; set; }

        /// <summary>
        /// The three style resources are read here, so construction needs them to exist in this
        /// assembly. language may be null, which selects "." as the separator.
        /// </summary>
        public ReportHtmlGenerator(IViewModelFactory viewModelFactory, IVersionManager versionManager,
            IUserManager userManager, string softwareVersion, string language)
        {
            // Takes the first culture, in the order GetCultures returns them, whose two-letter ISO
            // code equals language. The == test is ordinal and case-sensitive, so the code must
            // use the same case the culture reports.
            if (language != null)
            {
           // Find the current culture info item
                var culture =
                    CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(c => c.TwoLetterISOLanguageName == language);
                // An unmatched code, for example one no culture uses, falls back to "." exactly as
                // the null branch does.
                DecimalSeparator = (culture != null) ? culture.NumberFormat.NumberDecimalSeparator : ".";
            }
            else
            {
                DecimalSeparator = ".";
            }

            ViewModelFactory = viewModelFactory;
            UserManager = userManager;
            // Created here so the chart generator shares the factory instance passed to this
            // constructor.
            EnvelopeBitmapGenerator = new EnvelopeBitmapGenerator(viewModelFactory);
            VersionManager = versionManager;
            SoftwareVersion = softwareVersion;
            // The names below are manifest resource names in this assembly. Each stream is read to
            // the end once and closed, and the text is kept as a string for the life of the
            // object.
            var currentAssembly = Assembly.GetExecutingAssembly();
            using (var stream = currentAssembly.GetManifestResourceStream("SelectBusiness.Resources.ReportStyle.txt"))
                using (var reader = new StreamReader(stream))
                {
                    ReportStyle = reader.ReadToEnd();
                }
            using (var stream = currentAssembly.GetManifestResourceStream("SelectBusiness.Resources.DataSheetStyle.txt"))
                using (var reader = new StreamReader(stream))
                {
                    DataSheetStyle = reader.ReadToEnd();
                }
            // SEPR rules are kept apart from ReportStyle because only the SEPR header and body
            // inline both sheets.
            using (var stream = currentAssembly.GetManifestResourceStream("SelectBusiness.Resources.SeprReportStyle.txt"))
                using (var reader = new StreamReader(stream))
                {
                    SeprReportStyle = reader.ReadToEnd();
                }
        }

        /// <summary>
        /// Loads an image from the Resources namespace of the embedded resources. A missing
        /// resource yields a blank 1x1 bitmap instead of an exception, so the page still renders
        /// with an empty image.
        /// </summary>
        private Bitmap LoadBitmap(string filename)
        {
            var currentAssembly = Assembly.GetExecutingAssembly();
            Bitmap retVal;
            using (var stream = currentAssembly.GetManifestResourceStream("SelectBusiness.Resources." + filename))
            {
                if (stream != null)
                {
                    // Image.FromStream needs its stream to stay open while the image lives.
                    // Copying into a new Bitmap detaches the result, so both the stream and the
                    // temporary image can be disposed here.
                    var image = global::System.Drawing.Image.FromStream(stream);
                    retVal = new Bitmap(image);
                    image.Dispose();
                }
                else
                {
                    // A 1x1 bitmap still encodes as JPEG, so callers convert it to base64 exactly
                    // as they would a real logo.
                    retVal = new Bitmap(1, 1);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Header document repeated on report pages: two logos, left and right, on a ReportStyle
        /// page. brand "D" selects an alternative left logo; any other value, null included,
        /// selects the default one.
        /// </summary>
        public string GenerateReportPageHeader(string brand)
        {
            var valrerixLogo = (brand == "D")
                ? LoadBitmap("dwm_valrerix_logo2.jpg")
                : LoadBitmap("valrerix_logo2.jpg");
            var velledexLogo = LoadBitmap("velledex_logo.jpg");
            var sb = new StringBuilder();

            var versionText = string.Format("[key.SoftwareVersion]: {0}<br />[key.DataVersion] {1}",
                SoftwareVersion, VersionManager.GetDataVersion());

            // Headers carry their own html, head and style block because they are rendered
            // separately from the report body.
            sb.AppendLine("<html><head>");
            sb.AppendLine("<style type=\"text/css\">");
            sb.AppendLine(ReportStyle);
            sb.AppendLine("</style></head><body>");
            sb.AppendLine("<div class=\"ReportPageHeaderContent\">");            
            sb.AppendLine("<div class=\"ReportPageHeaderLeft\">");
            // Logos are JPEG-encoded and inlined as data URIs, so the document refers to no
            // external files.
            sb.Append("<img src=\"data:image/jpeg;base64,");
            sb.Append(ImageToBase64(valrerixLogo, ImageFormat.Jpeg));
            sb.AppendLine("\" style=\"margin:55px 0 0 35px;\" />");
            sb.AppendLine("</div><div class=\"ReportPageHeaderRight\">");
            sb.Append("<img src=\"data:image/jpeg;base64,");
            sb.Append(ImageToBase64(velledexLogo, ImageFormat.Jpeg));
            sb.AppendLine("\" style=\"margin:0 35px 0 0;\" />");
            sb.AppendLine("</div></div>");
            sb.AppendLine("</body></html>");

            return sb.ToString();
        }

        /// <summary>
        /// Footer document with a fixed link, the software version from the constructor and the
        /// data version fetched at call time.
        /// </summary>
        public string GenerateReportPageFooter()
        {
            var sb = new StringBuilder();

            sb.Append("<html><head>");
            sb.AppendLine("<style type=\"text/css\">");
            sb.AppendLine(ReportStyle);
            sb.AppendLine("</style></head><body>");

            sb.Append("<div class=\"ReportFooterContent\">");
            sb.Append("<a href=\"http://www.compressor-vendor.example\">www.compressor-vendor.example</a><br />");
            sb.Append("[key.SoftwareVersion]: ");
            sb.Append(SoftwareVersion);
            sb.Append("<br />");
            sb.Append("[key.DataVersion]: ");
            sb.Append(VersionManager.GetDataVersion());
            sb.Append("</div></body></html>");

            return sb.ToString();
        }

        /// <summary>
        /// Builds the body of the single-unit project report. All five view models are fetched
        /// before the base model check, so every factory call runs even when the report ends up
        /// empty. Sections follow in this order: title, optional project and user details,
        /// operating conditions, performance, mechanical data, electrical data, then included and
        /// optional accessories.
        /// </summary>
        public string GenerateReportHtml(Guid currentUserId, bool includeProjectDetails)
        {
            var sb = new StringBuilder();
            sb.AppendLine("<html><head>");
            sb.AppendLine("<style type=\"text/css\">");
            sb.AppendLine(ReportStyle);
            sb.AppendLine("</style></head><body>");

            sb.Append("<div class=\"ReportContainer\">");
            // The title logo is loaded on every call; if the resource is missing, LoadBitmap
            // supplies a blank 1x1 bitmap.
            var select8Logo = LoadBitmap("Select8logo2.jpg");

            sb.Append("<div class=\"ReportTitleSection\">");
            sb.Append("<div class=\"ReportTitleSectionLeft\">");
            sb.Append("<img src=\"data:image/jpeg;base64,");
            sb.Append(ImageToBase64(select8Logo, ImageFormat.Jpeg));
            sb.Append("\" />");
            sb.Append("</div><div class=\"ReportTitleSectionRight\">");
            // Visible labels are written as [key.Name] tokens and are not turned into text
            // anywhere in this class.
            sb.Append("[key.ProjectReport]");
            sb.Append("</div></div>");

            var conditions = ViewModelFactory.GetConditionsSettingsForCurrentProject(currentUserId);
            var performance = ViewModelFactory.GetPerformanceForCurrentProject(currentUserId);
            var techData = ViewModelFactory.GetTechnicalDataForCurrentProject(currentUserId);
            var accessories = ViewModelFactory.GetAccessoriesForCurrentProject(currentUserId);
            var refrigerantDetails = ViewModelFactory.GetRefrigerantDetailsForCurrentProject(currentUserId);

            // Project and user details are fetched only when asked for, so leaving them out saves
            // two lookups.
            if (includeProjectDetails)
            {
                var projectDetails = ViewModelFactory.GetProjectDetailsForCurrentProject(currentUserId);
                sb.Append("<div class=\"ReportSection ProjectDetails NoPageBreak\">");
                sb.Append(GetProjectDetailsHtml(projectDetails));
                sb.Append("</div>");

                var userDetails = UserManager.GetUserDetails(currentUserId);
                sb.Append("<div class=\"ReportSection UserDetails NoPageBreak\">");
                sb.Append(GetUserDetailsHtml(userDetails));
                sb.Append("</div>");
            }
            
            // Without a base model index nothing is selected, and the body then holds only the
            // title and the empty-report notice.
            if (conditions.BaseModelIndex.HasValue)
            {
                sb.Append("<div class=\"ReportSection NoPageBreak\">");
                sb.Append("<div class=\"ReportBorderedSection\">");
                // false marks a single-unit report, so GetOpCondsHtml adds the required capacity
                // (unless the selection is manual) and the selected unit line.
                sb.Append(GetOpCondsHtml(conditions, refrigerantDetails, false));
                sb.Append("</div></div>");

                sb.Append("<div class=\"ReportSection NoPageBreak\">");
                sb.Append(GetPerformanceDataHtml(performance, conditions));
                sb.Append("</div>");

                sb.Append("<div class=\"ReportSection NoPageBreak\">");
                // The flag is true only for a condensing unit view whose base model is null or not
                // HLR. For example, a condensing unit view with an HLR model gives false, and the
                // compressor headings are used.
                sb.Append(GetTechDataHtml(techData, (conditions.IsCondensingUnitView && (conditions.BaseModel == null || !conditions.BaseModel.IsHLR))));
                sb.Append("</div>");

                sb.Append("<div class=\"ReportSection NoPageBreak\">");
                sb.Append(GetElectricalDataHtml(techData, conditions.PowerSupplyName,
                    (conditions.IsCondensingUnitView && (conditions.BaseModel == null || !conditions.BaseModel.IsHLR))));
                sb.Append("</div>");

                // accessories
                sb.Append("<div class=\"ReportSection NoPageBreak\">");
                // The first argument is a key name, which GetAccessoriesHtml wraps into a [key.…]
                // heading.
                sb.Append(GetAccessoriesHtml("AccessoriesIncludedCAPS", accessories.AccessoriesIncluded));
                sb.Append("</div>");

                sb.Append("<div class=\"ReportSection NoPageBreak\">");
                sb.Append(GetAccessoriesHtml("AccessoriesOptionalCAPS", accessories.AccessoriesOptional));
                sb.Append("</div>");
            }
            else
            {
               sb.Append(GenerateEmptyReport());
            }
            sb.Append("</div>");
            sb.Append("</body></html>");
            return sb.ToString();
        }

        /// <summary>
        /// Builds the body for a pack of compressors. pack and requiredCapacity come from the
        /// caller; only the conditions, refrigerant details, performance and, when asked, project
        /// details come from the factory. Unlike GenerateReportHtml, no user details section is
        /// added.
        /// </summary>
        public string GeneratePackReportHtml(Guid currentUserId, PackViewModel pack, double requiredCapacity, bool includeProjectDetails)
        {
            var sb = new StringBuilder();
            sb.Append("<html><head>");
            sb.AppendLine("<style type=\"text/css\">");
            sb.AppendLine(ReportStyle);
            sb.Append("</style></head><body>");

            sb.Append("<div class=\"ReportContainer\">");
            var select8Logo = LoadBitmap("Select8logo2.jpg");

            sb.Append("<div class=\"ReportTitleSection\">");
            sb.Append("<div class=\"ReportTitleSectionLeft\">");
            sb.Append("<img src=\"data:image/jpeg;base64,");
            sb.Append(ImageToBase64(select8Logo, ImageFormat.Jpeg));
            sb.Append("\" />");
            sb.Append("</div><div class=\"ReportTitleSectionRight\">");
            sb.Append("[key.ProjectReport]");
            sb.Append("</div></div>");

            var conditions = ViewModelFactory.GetConditionsSettingsForCurrentProject(currentUserId);
            var refrigerantDetails = ViewModelFactory.GetRefrigerantDetailsForCurrentProject(currentUserId);
            var performance = ViewModelFactory.GetPerformanceForCurrentProject(currentUserId);

            if (includeProjectDetails)
            {
                var projectDetails = ViewModelFactory.GetProjectDetailsForCurrentProject(currentUserId);
                sb.Append("<div class=\"ReportSection ProjectDetails NoPageBreak\">");
                sb.Append(GetProjectDetailsHtml(projectDetails));
                sb.Append("</div>");
            }

            // A pack whose compressor total is zero or less gets the empty-report notice instead
            // of conditions and performance.
            if (pack.TotalNumberOfCompressors > 0)
            {
                // Here one bordered box wraps both the conditions section and the pack summary
                // section. This nests the other way from the single-unit report, where each
                // section holds its own box.
                sb.Append("<div class=\"ReportBorderedSection\">");
                sb.Append("<div class=\"ReportSection NoPageBreak\">");
                // true drops the required capacity and selected-unit rows from the conditions,
                // because the pack summary shows the capacity and the models.
                sb.Append(GetOpCondsHtml(conditions, refrigerantDetails, true));
                sb.Append("</div><div class=\"ReportSection NoPageBreak\">");
                sb.Append(GetPackSummary(pack, requiredCapacity, conditions.CapacityUnit));
                sb.Append("</div></div>");

                // This wrapper has no NoPageBreak class, so the list of models may split across
                // pages, while each model block inside carries its own NoPageBreak.
                sb.Append("<div class=\"ReportSection\">");
                sb.Append(GetPerformanceDataHtml(currentUserId, pack, conditions.PowerFrequency, conditions.CapacityUnit));
                sb.Append("</div>");
            }
            else
           {
               sb.Append(GenerateEmptyReport());
           }
            sb.Append("</div>");
            sb.Append("</body></html>");
            return sb.ToString();
        }
        
        /// <summary>
        /// One fixed notice shared by all three report bodies. It is plain text rather than a
        /// [key.…] token, so it always appears in English.
        /// </summary>
        private string GenerateEmptyReport()
        {
            return ("<div class=\"ReportSection\"><p>No Compressor data available for report.</p></div>");
        }

        #region Report html generation
        /// <summary>
        /// Builds the project title, contact line and a one-line address. Trim is called on
        /// ContactName, CompanyName, each address line, Postcode and Country, so each of them must
        /// be non-null. The blank tests use trimmed values, but the untrimmed originals are written
        /// out.
        /// </summary>
        private string GetProjectDetailsHtml(ProjectDetailsViewModel projectDetails)
        {
            var sb = new StringBuilder();
            sb.Append("<div class=\"ReportBorderedSection\">");
            sb.Append("[key.ProjectDetails]: ");
            sb.Append(projectDetails.Title);
            sb.Append("<br />");

            sb.Append("[key.Contact]: ");
            // The contact line appears when either name is non-blank, and the comma goes in only
            // when both are. For example, ContactName "A" with a blank CompanyName gives "A".
            if (!string.IsNullOrEmpty(projectDetails.ContactName.Trim()) ||
                !string.IsNullOrEmpty(projectDetails.CompanyName.Trim()))
            {
                sb.Append(projectDetails.ContactName);
                if (!string.IsNullOrEmpty(projectDetails.ContactName.Trim()) &&
                    !string.IsNullOrEmpty(projectDetails.CompanyName.Trim())) sb.Append(", ");
                sb.Append(projectDetails.CompanyName);
                sb.Append("<br />");
            }

            // Each non-blank address part is followed by ", " and Country is added bare, so the
            // parts join in order with one separator between each pair.
            if (!string.IsNullOrEmpty(projectDetails.AddressLine1.Trim()))
            {
                sb.Append(projectDetails.AddressLine1);
                sb.Append(", ");
            }
            if (!string.IsNullOrEmpty(projectDetails.AddressLine2.Trim()))
            {
                sb.Append(projectDetails.AddressLine2);
                sb.Append(", ");
            }
            if (!string.IsNullOrEmpty(projectDetails.AddressLine3.Trim()))
            {
                sb.Append(projectDetails.AddressLine3);
                sb.Append(", ");
            }
            if (!string.IsNullOrEmpty(projectDetails.Postcode.Trim()))
            {
                sb.Append(projectDetails.Postcode);
                sb.Append(", ");
            }
            if (!string.IsNullOrEmpty(projectDetails.Country.Trim()))
            {
                sb.Append(projectDetails.Country);
            }

            // Removes the separator left when Country is blank, so "Line A, P1, " becomes "Line A,
            // P1". When every part is blank nothing was added, and the preceding text ends with a
            // tag, so nothing is removed.
            if (sb.ToString().EndsWith(", "))
                sb.Remove(sb.Length - 2, 2);

            sb.Append("</div>");
            return sb.ToString();
        }

        /// <summary>
        /// Emits the summary as a run of spans inside a TwoColumnSection. A standard pack starts
        /// with the required capacity label and value, and every model line is preceded by a blank
        /// span so it pairs with an empty left cell. In a custom pack the label takes the first
        /// cell and the first model sits beside it, with blank spans only before later models.
        /// Example: a custom pack of 2 x A and 1 x B gives CustomPackage, 2 x A, blank, 1 x B.
        /// </summary>
        private string GetPackSummary(PackViewModel pack, double requiredCapacity, string capacityUnit)
        {
            var sb = new StringBuilder();

            sb.Append("<div class=\"TwoColumnSection\">");
            if (!pack.IsCustomPack)
            {
                sb.Append("<span>[key.RequiredCapacity]</span><span>");
                // requiredCapacity comes from the caller, not from the conditions; the unit
                // follows the value with no space.
                sb.Append(requiredCapacity.ToRoundedString(2, DecimalSeparator));
                sb.Append(capacityUnit);
                sb.Append("</span>");
            }
            else
            {
                sb.Append("<span>[key.CustomPackage]</span>");
            }

            var first = true;
            foreach(var model in pack.Models)
            {
                // Models with NumberInPack of zero or less are left out entirely and do not clear
                // the first flag.
                if (model.NumberInPack > 0)
                {
                    if (!pack.IsCustomPack || !first)
                    {
                        sb.Append("<span>&nbsp;</span>");                        
                    }
                    sb.Append("<span>");
                    sb.Append(model.NumberInPack);
                    sb.Append(" x ");
                    sb.Append(model.Name);
                    sb.Append("</span>");
                    // first only matters for custom packs; in a standard pack every model line
                    // gets the blank span regardless.
                    first = false;
                }
            }
            sb.Append("<div class=\"Clear\"></div></div>");

            return sb.ToString();
        }

        /// <summary>
        /// Writes the refrigerant properties, then the operating conditions as label and value span
        /// pairs. Which rows appear depends on the view. Condensing temperature or pressure rows
        /// appear only outside a condensing unit view or for HLR models; system views add line-loss
        /// rows. The suction row shows return temperature or superheat, the next row shows cool gas
        /// temperature or subcooling, and non-HLR condensing units show ambient. Unless
        /// isPackReport, the required capacity and selected unit follow. A nullable value with no
        /// value is shown as 0 through GetValueOrDefault.
        /// </summary>
        private string GetOpCondsHtml(ConditionsSettingsViewModel conditions, RefrigerantDetailsViewModel refrigerantDetails, bool isPackReport)
        {
            var sb = new StringBuilder();

            sb.Append(GetRefrigerantPropertiesHtml(refrigerantDetails));

            sb.Append("<div class=\"TwoColumnSection\">");
            sb.Append("<span class=\"SectionSubTitle\">[key.OperatingConditions]:</span>");

            sb.Append("<div class=\"TwoColumnSection\">");
            //Row1
            sb.Append("<span class=\"ReportItemLeft\">[key.EvaporatingTemperature] ");
            sb.Append(conditions.TemperatureUnit);
            sb.Append("</span><span class=\"ReportItemRight\">");
            // Evaporating temperature is shown in every view.
            sb.Append(conditions.EvaporatingTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
            sb.Append("</span>");

            // If the current view mode is a condensing unit view mode AND is not an HLR, the condensing temperature, condensing pressure and discharge pressure options should be skipped. Show Ambient only.
            if (!conditions.IsCondensingUnitView || (conditions.BaseModel != null && (conditions.BaseModel.IsHLR)))
            {
                // For CO2 the condensing side may be given as a temperature or as a pressure;
                // other refrigerants always show condensing temperature.
                if (conditions.PrimaryRefrigerant.IsCO2)
                {
                    if(conditions.CondIsTemp)
                    {
                        sb.Append("<span class=\"ReportItemLeft\">[key.CondensingTemperature] ");
                        sb.Append(conditions.TemperatureUnit);
                        sb.Append("</span><span class=\"ReportItemRight\">");
                        sb.Append(conditions.CondensingTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                        sb.Append("</span>");
                    }
                    else if (conditions.CondensingPressure.GetValueOrDefault() < conditions.PrimaryRefrigerant.CritPress)
                    {
                        sb.Append("<span class=\"ReportItemLeft\">[key.CondensingPressure] ");
                        sb.Append(conditions.PressureUnit);
                        sb.Append("</span><span class=\"ReportItemRight\">");
                        sb.Append(conditions.CondensingPressure.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                        sb.Append("</span>");
                    }
                    else
                    {
                        sb.Append("<span class=\"ReportItemLeft\">[key.DischargePressure] ");
                        sb.Append(conditions.PressureUnit);
                        sb.Append("</span><span class=\"ReportItemRight\">");
                        sb.Append(conditions.CondensingPressure.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                        sb.Append("</span>");
                    }
                }
                else
                {
                    sb.Append("<span class=\"ReportItemLeft\">[key.CondensingTemperature] ");
                    sb.Append(conditions.TemperatureUnit);
                    sb.Append("</span><span class=\"ReportItemRight\">");
                    sb.Append(conditions.CondensingTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                    sb.Append("</span>");
                }
            }
            // Adding Useful Superheat, Suction Line P.D and Discharge Line P.D to system build project report only
            if (conditions.SystemView)
            {
                // These system-view rows are in difference units. The vapour injection test that
                // follows reads BaseModel with no null check, so SystemView needs a base model.
                sb.Append("<span class=\"ReportItemLeft\">[key.UsefulSuperheat] ");
                sb.Append(conditions.TempDiffUnit);
                sb.Append("</span><span class=\"ReportItemRight\">");
                sb.Append(conditions.UsefulSuperheat.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                sb.Append("</span>");

                sb.Append("<span class=\"ReportItemLeft\">[key.SuctionLinePd] ");
                sb.Append(conditions.TempDiffUnit);
                sb.Append("</span><span class=\"ReportItemRight\">");
                sb.Append(conditions.SuctionLinePd.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                sb.Append("</span>");

                sb.Append("<span class=\"ReportItemLeft\">[key.DischargeLinePd] ");
                sb.Append(conditions.TempDiffUnit);
                sb.Append("</span><span class=\"ReportItemRight\">");
                sb.Append(conditions.DischargeLinePd.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                sb.Append("</span>");

                // The liquid line temperature rise row is added only for vapour injection models.
                if (conditions.BaseModel.IsVapourInjection)
                {
                    sb.Append("<span class=\"ReportItemLeft\">[key.LiquidLineTempRise] ");
                    sb.Append(conditions.TempDiffUnit);
                    sb.Append("</span><span class=\"ReportItemRight\">");
                    sb.Append(conditions.LiquidLineTempRise.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                    sb.Append("</span>");
                }
            }
            // Exactly one suction row is written: return temperature in absolute units when UseSgr
            // is set, otherwise superheat in difference units.
            if (conditions.UseSgr)
            {
                sb.Append("<span class=\"ReportItemLeft\">");
                sb.Append("[key.SuctionReturnTemperature] ");
                sb.Append(conditions.TemperatureUnit);
                sb.Append("</span><span class=\"ReportItemRight\">");
                sb.Append(conditions.SGR.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                sb.Append("</span>");
            }
            else
            {
                sb.Append("<span class=\"ReportItemLeft\">");
                sb.Append("[key.SuctionSuperheat] ");
                sb.Append(conditions.TempDiffUnit);
                sb.Append("</span><span class=\"ReportItemRight\">");
                sb.Append(conditions.Superheat.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                sb.Append("</span>");
            }

            // If the current view mode is a condensing unit view mode AND is not an HLR, the condensing temperature, condensing pressure and discharge pressure options should be skipped. Show Ambient only.
            if (!conditions.IsCondensingUnitView || (conditions.BaseModel != null && (conditions.BaseModel.IsHLR)))
            {
                // Cool gas temperature replaces subcooling only when the CO2 pressure is strictly
                // above critical. At exactly the critical pressure, the earlier block labels it
                // discharge pressure while this block still shows subcooling.
                if (conditions.PrimaryRefrigerant.IsCO2 && !conditions.CondIsTemp && conditions.CondensingPressure.GetValueOrDefault() > conditions.PrimaryRefrigerant.CritPress)
                {
                    sb.Append("<span class=\"ReportItemLeft\">[key.CoolGasTemp] ");
                    sb.Append(conditions.TemperatureUnit);
                    sb.Append("</span><span class=\"ReportItemRight\">");
                    sb.Append(conditions.CoolGasTemp.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                    sb.Append("</span>");
                }
                else
                {
                    sb.Append("<span class=\"ReportItemLeft\">[key.Subcooling] ");
                    sb.Append(conditions.TempDiffUnit);
                    sb.Append("</span><span class=\"ReportItemRight\">");
                    sb.Append(conditions.Subcooling.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                    sb.Append("</span>");
                }
            }

            // These conditions are the exact complement of the ones guarding the condensing rows,
            // so a report shows either ambient or the condensing and subcooling rows, never both.
            if (conditions.IsCondensingUnitView)
            {
                if (conditions.BaseModel == null || (conditions.BaseModel != null && !conditions.BaseModel.IsHLR))
                {
                    sb.Append("<span class=\"ReportItemLeft\">[key.Ambient] ");
                    sb.Append(conditions.TemperatureUnit);
                    sb.Append("</span><span class=\"ReportItemRight\">");
                    sb.Append(conditions.Ambient.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                    sb.Append("</span>");
                }
            }

            // Two blank spans form an empty row between the conditions and the capacity and
            // selection rows.
            sb.Append("<span>&nbsp;</span><span>&nbsp;</span>");

            // Stops the required capacity from being displayed in the pack report.
            if (!conditions.IsManualSelection && !isPackReport)
            {
                // Manual selections have no required capacity to show, and pack reports show it in
                // the pack summary instead.
                sb.Append("<span class=\"ReportItemLeft\">");
                sb.Append("[key.RequiredCapacity] ");
                sb.Append(conditions.CapacityUnit);
                sb.Append("</span><span class=\"ReportItemRight\">");
                sb.Append(conditions.Requirement.GetValueOrDefault().ToRoundedString(2, DecimalSeparator));
                sb.Append("</span>");
            }

            // The selection line names the condensing unit in that view, and otherwise the
            // compressor with a load or speed suffix.
            if (!isPackReport)
            {
                if (conditions.IsCondensingUnitView)
                {
                    sb.Append("<span class=\"ReportItemLeft\">[key.CondensingUnitSelected]</span>");
                    sb.Append("<span class=\"ReportItemRight\">");
                    sb.Append(conditions.CondensingUnitName);
                    sb.Append("</span>");
                }
                else
                {
                    sb.Append("<span class=\"ReportItemLeft\">[key.CompressorSelected]</span>");
                    sb.Append("<span class=\"ReportItemRight\">");
                    sb.Append(conditions.CompressorName);
                    // Digital models show the loading percent with N0, that is, no decimals and
                    // the current culture's grouping. Variable speed models show the speed in Hz,
                    // and other models show the name alone. BaseModel must be non-null on this
                    // path.
                    if (conditions.BaseModel.IsDigital)
                    {
                        sb.Append(" ");
                        sb.Append(conditions.PercentLoaded.ToString("N0"));
                        sb.Append("% ");
                        sb.Append("[key.Loaded]");
                    }
                    else if (conditions.BaseModel.IsVariableSpeed)
                    {
                        sb.Append(" [key.At] ");
                        // SpeedHz is turned into text by its own ToString with the current
                        // culture, not with DecimalSeparator.
                        sb.Append(conditions.SpeedHz.ToString());
                        sb.Append("Hz");
                    }
                    sb.Append("</span>");
                }
            }

            sb.Append("<div class=\"Clear\"></div></div>");
            return sb.ToString();
        }

        /// <summary>
        /// Writes the refrigerant name, then the high side and low side property lists. Each
        /// property's Title becomes a token, so Title "Pressure" yields [key.Pressure] followed by
        /// the unit. Values are rounded to two places, and an empty list leaves just its subtitle.
        /// </summary>
        private string GetRefrigerantPropertiesHtml(RefrigerantDetailsViewModel refrigerantDetails)
        {
            var sb = new StringBuilder();

            sb.Append("<div class=\"TwoColumnSection\">");
            sb.Append("<span class=\"ReportItemLeft\">[key.Refrigerant]</span><span class=\"ReportItemRight\">");
            sb.Append(refrigerantDetails.RefrigerantName);
            // Glide refrigerants get a midpoint or dew point suffix chosen by IsMidPoint; others
            // show the name alone.
            if (refrigerantDetails.IsGlide)
            {
                sb.Append(refrigerantDetails.IsMidPoint ? " [key.MidPoint]" : " [key.DewPoint]");
            }
            sb.Append("</span><div class=\"Clear\"></div></div>");

            sb.Append("<div class=\"TwoColumnSection\">");
            sb.Append("<span class=\"SectionSubtitle\">[key.HighSideProperties]:</span>");
            foreach (var property in refrigerantDetails.HighSideProperties)
            {
                sb.Append("<span class=\"ReportItemLeft\">[key.");
                sb.Append(property.Title);
                sb.Append("] ");
                sb.Append(property.Unit);
                sb.Append("</span><span class=\"ReportItemRight\">");
                sb.Append(property.Value.ToRoundedString(2, DecimalSeparator));
                sb.Append("</span>");
            }
            sb.Append("<div class=\"Clear\"></div></div>");

            sb.Append("<div class=\"TwoColumnSection\">");
            sb.Append("<span class=\"SectionSubtitle\">[key.LowSideProperties]:</span>");
            foreach (var property in refrigerantDetails.LowSideProperties)
            {
                sb.Append("<span class=\"ReportItemLeft\">[key.");
                sb.Append(property.Title);
                sb.Append("] ");
                sb.Append(property.Unit);
                sb.Append("</span><span class=\"ReportItemRight\">");
                sb.Append(property.Value.ToRoundedString(2, DecimalSeparator));
                sb.Append("</span>");
            }
            sb.Append("<div class=\"Clear\"></div></div>");

            return sb.ToString();
        }

        /// <summary>
        /// Pack version: one block for each model with NumberInPack above zero. Each block makes
        /// its own factory call with that model's Index, so a pack of n used models makes n
        /// lookups. A totals block follows, built from the pack's own totals. The heading frequency
        /// is the project PowerFrequency, and field names and values are written as given rather
        /// than as key tokens.
        /// </summary>
        private string GetPerformanceDataHtml(Guid currentUserId, PackViewModel pack, int powerFrequency, string capacityUnit)
        {
            var sb = new StringBuilder();
            sb.Append("<div class=\"ReportBorderedSection\">");
            sb.Append("<h2>[key.PerformanceAtSpecifiedPointCAPS]<br />");
            sb.Append("[key.DataAt] ");
            sb.Append(powerFrequency);
            sb.Append("Hz</h2>");

            foreach (var model in pack.Models)
            {
                if (model.NumberInPack > 0)
                {
                    sb.Append("<div class=\"TwoColumnSection NoPageBreak\">");
                    var modelPerformance = ViewModelFactory.GetPerformanceForBaseModelUsingCurrentProject(currentUserId,
                        model.Index);

                    sb.Append("<span><strong>");
                    sb.Append(model.Name);
                    sb.Append("</strong></span><span></span>");
                    sb.Append("<div class=\"Clear\"></div>");

                    foreach (var performanceField in modelPerformance.PerformanceData)
                    {
                        // Fields flagged HideInReport are skipped; the rest keep the order the
                        // view model lists them in.
                        if (!performanceField.HideInReport)
                        {
                            sb.Append("<span class=\"ReportItemLeft\">");
                            sb.Append(performanceField.Name);
                            sb.Append("</span><span class=\"ReportItemRight\">");
                            sb.Append(performanceField.Value);
                            sb.Append("</span>");
                        }
                    }
                    sb.Append("<div class=\"Clear\"></div></div>");
                }
            }

            sb.Append("<div class=\"TwoColumnSection NoPageBreak\">");
            sb.Append(
                "<strong><span>[key.RefrigerationCapacity]</span><span>");
            // Totals are read from the pack view model, not summed here. Each value is followed by
            // capacityUnit with no space.
            sb.Append(pack.TotalPackageCapacity.ToRoundedString(2, DecimalSeparator));
            sb.Append(capacityUnit);
            sb.Append("</span><span>[key.PowerInput]</span><span>");
            sb.Append(pack.TotalPackagePowerInput.ToRoundedString(2, DecimalSeparator));
            sb.Append(capacityUnit);
            sb.Append("</span></strong>");
            sb.Append("<div class=\"Clear\"></div></div>");
            sb.Append("</div>");
            return sb.ToString();
        }

        /// <summary>
        /// Single-unit version: the heading names the selected condensing unit or compressor and
        /// gives a frequency, then lists every field not flagged HideInReport.
        /// </summary>
        private string GetPerformanceDataHtml(PerformanceViewModel performance,
            ConditionsSettingsViewModel conditions)
        {
            var sb = new StringBuilder();
            sb.Append("<div class=\"ReportBorderedSection\">");
            sb.Append("<h2>[key.PerformanceAtSpecifiedPointCAPS]<br />");
            sb.Append(conditions.IsCondensingUnitView ? conditions.CondensingUnitName : conditions.CompressorName);
            // Variable speed models show SpeedHz, labelled as drive frequency on semi models and
            // as compressor speed otherwise; fixed speed models show PowerFrequency. Example: a
            // variable speed non-semi model at SpeedHz 50 gives "[key.CompressorSpeedAt] 50Hz".
            // BaseModel must be non-null.
            if (conditions.BaseModel.IsVariableSpeed)
            {
                if (conditions.BaseModel.IsSemi)
                {
                    sb.Append(" [key.DriveFrequencyAt] ");
                    sb.Append(conditions.SpeedHz);
                }
                else
                {
                    sb.Append(" [key.CompressorSpeedAt] ");
                    sb.Append(conditions.SpeedHz);
                }
            }
            else
            {
                sb.Append(" [key.DataAt] ");
                sb.Append(conditions.PowerFrequency);                
            }
            sb.Append("Hz</h2>");

            sb.Append("<div class=\"TwoColumnSection\">");
            foreach (var performanceField in performance.PerformanceData)
            {
                if (!performanceField.HideInReport)
                {
                    sb.Append("<span class=\"ReportItemLeft\">");
                    sb.Append(performanceField.Name);
                    sb.Append("</span><span class=\"ReportItemRight\">");
                    sb.Append(performanceField.Value);
                    sb.Append("</span>");
                }
            }
            sb.Append("<div class=\"Clear\"></div></div>");
            sb.Append("</div>");

            return sb.ToString();
        }
        
        /// <summary>
        /// Mechanical data list whose heading is chosen by isCondensingUnitView. Each item's Name
        /// is appended to TechData to form its key, so Name "Weight" becomes [key.TechDataWeight];
        /// values are written raw.
        /// </summary>
        private string GetTechDataHtml(TechnicalDataViewModel techData, bool isCondensingUnitView)
        {
            var sb = new StringBuilder();
            sb.Append("<div class=\"ReportBorderedSection\">");
            if (isCondensingUnitView)
            {
                sb.Append("<h2>[key.CondensingUnitMechanicalDataCAPS]</h2>");
            }
            else
            {
                sb.Append("<h2>[key.CompressorMechanicalDataCAPS]</h2>");
            }
            sb.Append("<div class=\"TwoColumnSection\">");
            foreach (var techItem in techData.MechanicalData)
            {
                sb.Append("<span class=\"ReportItemLeft\">[key.TechData");
                sb.Append(techItem.Name);
                sb.Append("]</span>");
                sb.Append("<span class=\"ReportItemRight\">");
                sb.Append(techItem.Value);
                sb.Append("</span>");
            }
            sb.Append("<div class=\"Clear\"></div></div>");
            sb.Append("</div>");

            return sb.ToString();
        }
        
        /// <summary>
        /// Same layout as GetTechDataHtml over ElectricalData, with the power supply name in
        /// parentheses after the heading.
        /// </summary>
        private string GetElectricalDataHtml(TechnicalDataViewModel techData, string powerSupplyName, bool isCondensingUnitView)
        {
            var sb = new StringBuilder();
            sb.Append("<div class=\"ReportBorderedSection\">");
            if (isCondensingUnitView)
            {
                sb.Append("<h2>[key.CondensingUnitElectricalDataCAPS] (");
            }
            else
            {
                sb.Append("<h2>[key.CompressorElectricalDataCAPS] (");
            }
            sb.Append(powerSupplyName);
            sb.Append(")</h2>");

            sb.Append("<div class=\"TwoColumnSection\">");
            foreach (var techItem in techData.ElectricalData)
            {
                sb.Append("<span class=\"ReportItemLeft\">[key.TechData");
                sb.Append(techItem.Name);
                sb.Append("]</span>");
                sb.Append("<span class=\"ReportItemRight\">");
                sb.Append(techItem.Value);
                sb.Append("</span>");
            }
            sb.Append("<div class=\"Clear\"></div></div>");
            sb.Append("</div>");

            return sb.ToString();
        }
        
        /// <summary>
        /// Both name and value become tokens prefixed with Acc, so Name "X" with Value "Y" renders
        /// as [key.AccX] and [key.AccY]. Values are therefore used as key fragments, not as
        /// numbers. An empty list gives the heading with no rows.
        /// </summary>
        private string GetAccessoriesHtml(string title, List<TechItemViewModel> techItems)
        {
            var sb = new StringBuilder();
            sb.Append("<div class=\"ReportBorderedSection\">");
            sb.Append("<h2>[key.");
            sb.Append(title);
            sb.Append("]</h2>");
            sb.Append("<div class=\"TwoColumnSection\">");
            foreach (var techItem in techItems)
            {
                sb.Append("<span class=\"ReportItemLeft\">[key.Acc");
                sb.Append(techItem.Name);
                sb.Append("]</span>");
                sb.Append("<span class=\"ReportItemRight\">[key.Acc");
                sb.Append(techItem.Value);
                sb.Append("]</span>");
            }
            sb.Append("<div class=\"Clear\"></div></div>");
            sb.Append("</div>");

            return sb.ToString();
        }
        #endregion

        #region Data Sheet generation
        /// <summary>
        /// Data sheet header: a logo, then the frequency, model name and refrigerant in three
        /// cells. brand "D" selects the alternative logo resource. The stream is read directly
        /// rather than through LoadBitmap, so there is no 1x1 fallback. Conditions come from the
        /// same data sheet lookup with isAhri as the body uses, so header and body describe one
        /// condition set.
        /// </summary>
        public string GenerateDataSheetPageHeader(Guid currentUserId, bool isAhri, string brand)
        {
            Bitmap valrerixLogo;
            var currentAssembly = Assembly.GetExecutingAssembly();
            var resource = "SelectBusiness.Resources.valrerix_logo.jpg";
            if (brand == "D")
            {
                resource = "SelectBusiness.Resources.dwm_valrerix_logo.jpg";
            }
            using (var stream = currentAssembly.GetManifestResourceStream(resource))
            {
                var image = global::System.Drawing.Image.FromStream(stream);
                valrerixLogo = new Bitmap(image);
               
            }
            
            var sb = new StringBuilder();
            var conditions = ViewModelFactory.GetDataSheetConditionsSettingsForCurrentProject(currentUserId, isAhri);

            sb.Append("<html><head>");
            sb.AppendLine("<style type=\"text/css\">");
            sb.AppendLine(DataSheetStyle);
            sb.AppendLine("</style></head><body>");
            sb.Append("<div class=\"ReportPageHeaderContent\">");
            sb.Append("<img class=\"ValrerixLogo\" src=\"data:image/png;base64,");
            sb.Append(ImageToBase64(valrerixLogo, ImageFormat.Jpeg));
            sb.AppendLine("\" />");
            sb.AppendLine("<div class=\"Clear\"></div>");
            sb.Append("<div class=\"ReportPageHeaderTitle\">");
            sb.Append("<div class=\"HeaderLeft\">");
            sb.AppendFormat("{0}Hz", conditions.PowerFrequency);
            sb.Append("</div><div class=\"HeaderCentre\">");
            sb.Append(conditions.BaseModelName);
            // Digital models get a hundred-percent-loaded suffix after the model name.
            if (conditions.BaseModel.IsDigital)
            {
                sb.Append(" [key.HundredPercentLoaded]");
            }
            sb.Append("</div><div class=\"HeaderRight\">");
            sb.Append(conditions.PrimaryRefrigerant.Name);
            // Glide refrigerants are always labelled dew point here; there is no midpoint choice
            // as in the report's refrigerant line.
            if (conditions.PrimaryRefrigerant.IsGlide)
            {
                sb.Append(" [key.DewPoint]");
            }
            sb.Append("</div><div class=\"Clear\"></div></div></div></body></html>");
            return sb.ToString();
        }

        /// <summary>
        /// Data sheet footer: version text on the left, a URL key token in the centre and today's
        /// date on the right.
        /// </summary>
        public string GenerateDataSheetPageFooter()
        {
            var sb = new StringBuilder();
            var versionText = string.Format("[key.SoftwareVersion]: {0}<br />[key.DataVersion] {1}", SoftwareVersion, VersionManager.GetDataVersion());

            sb.AppendLine("<html><head>");
            sb.AppendLine("<style type=\"text/css\">");
            sb.AppendLine(DataSheetStyle);
            sb.AppendLine("</style></head><body>");
            sb.AppendLine("<div class=\"ReportPageTop\"></div>");
            sb.AppendLine("<div class=\"ReportPageFooterContent\">");
            sb.AppendLine("<span class=\"ReportPageFooterLeft\">");
            sb.AppendLine(versionText);
            sb.AppendLine("</span><span class=\"ReportPageFooterCentre\">");
            sb.AppendLine("[key.VelledexUrl]");
            sb.AppendLine("</span><span class=\"ReportPageFooterRight\">");
            // The date comes from the local clock at call time. In a custom .NET format string "/"
            // is replaced by the current culture's date separator, so the slash itself may vary.
            sb.AppendLine(DateTime.Now.ToString("dd/MM/yyyy"));
            sb.AppendLine("</span></div></div>");
            sb.AppendLine("</body></html>");
            return sb.ToString();
        }

        /// <summary>
        /// Saves the image in the given format to memory and returns bare base64 with no data URI
        /// prefix, which callers write themselves. The image is not disposed here.
        /// </summary>
        private string ImageToBase64(Image image, ImageFormat format)
        {
            using (var ms = new MemoryStream())
            {
                // Convert Image to byte[]
                image.Save(ms, format);
                var imageBytes = ms.ToArray();

                // Convert byte[] to Base64 String
                var base64String = Convert.ToBase64String(imageBytes);
                return base64String;
            }
        }

        /// <summary>
        /// Builds the data sheet body. Sections follow in this order: envelope chart, envelope key,
        /// table header, rating tables, mechanical and electrical data, included and optional
        /// accessories, and motor options. Every view model and the chart are produced before the
        /// base model check, so they are all computed even when the empty notice is the only
        /// output.
        /// </summary>
        public string GenerateDataSheetHtml(Guid currentUserId, bool isAhri)
        {
            var sb = new StringBuilder();
            sb.AppendLine("<html><head>");
            sb.AppendLine("<style type=\"text/css\">");
            sb.AppendLine(DataSheetStyle);
            sb.AppendLine("</style></head><body>");

            sb.Append("<div class=\"ReportContainer\">");
            var conditions = ViewModelFactory.GetDataSheetConditionsSettingsForCurrentProject(currentUserId, isAhri);
            var techData = ViewModelFactory.GetTechnicalDataForCurrentProject(currentUserId);
            var accessories = ViewModelFactory.GetAccessoriesForCurrentProject(currentUserId);
            // The chart is drawn at 560 by 420 pixels on white with 12-point Arial, then inlined
            // below as PNG.
            var envelopeImage = EnvelopeBitmapGenerator.GetDataSheetEnvelopeImageForCurrentProject(currentUserId, 560, 420, Color.White,
new Font("Arial", 12f), isAhri);
            var envelopeKey = ViewModelFactory.GetDataSheetEnvelopeKeyForCurrentProject(currentUserId, isAhri);
            var tables = ViewModelFactory.GetDataSheetTablesForCurrentProject(currentUserId, isAhri);
            var motorCodes = ViewModelFactory.GetMotorCodesForCurrentProject(currentUserId);

            // Without a base model index only the empty-report notice is written.
            if (conditions.BaseModelIndex.HasValue)
            {

                // Generate envelope image
                sb.AppendLine("<div class=\"EnvelopeImageContainer\">");
                sb.Append("<img src=\"data:image/png;base64,");
                sb.Append(ImageToBase64(envelopeImage, ImageFormat.Png));
                sb.AppendLine("\" />");
                sb.Append("</div>");

                sb.Append("<div class=\"ReportSection NoPageBreak\">");
                sb.Append(GetEnvelopeKeyHtml(envelopeKey));
                sb.Append("</div>");

                // The table header states the suction and liquid conditions shared by every table
                // that follows it.
                sb.Append(GetTablesHeader(conditions, conditions.TemperatureUnit, conditions.TempDiffUnit));
                sb.Append(GetTablesHtml(tables, conditions.TemperatureUnit));

                sb.Append("<div class=\"ReportSection NoPageBreak\">");
                // Same flag as in the electrical call below, written out in a longer but
                // equivalent form: true only for a condensing unit view with a null or non-HLR
                // base model.
                sb.Append(GetTechDataHtml(techData, (conditions.IsCondensingUnitView && (conditions.BaseModel == null || (conditions.BaseModel != null && !conditions.BaseModel.IsHLR)))));
                sb.Append("</div>");

                sb.Append("<div class=\"ReportSection NoPageBreak\">");
                sb.Append(GetElectricalDataHtml(techData, conditions.PowerSupplyName,
                    (conditions.IsCondensingUnitView && (conditions.BaseModel == null || !conditions.BaseModel.IsHLR))));
                sb.Append("</div>");

                // accessories
                sb.Append("<div class=\"ReportSection NoPageBreak\">");
                sb.Append(GetAccessoriesHtml("AccessoriesIncludedCAPS",accessories.AccessoriesIncluded));
                sb.Append("</div>");

                sb.Append("<div class=\"ReportSection NoPageBreak\">");
                sb.Append(GetAccessoriesHtml("AccessoriesOptionalCAPS", accessories.AccessoriesOptional));
                sb.Append("</div>");

                //     motor options
                sb.Append("<div class=\"ReportSection NoPageBreak\">");
                // Motor options come last and list every code returned for the current project.
                sb.Append(GetMotorCodesHtml(motorCodes));
                sb.Append("</div>");
            }
            else
            {
                sb.Append(GenerateEmptyReport());
            }
            sb.Append("</div>");
            sb.Append("</body></html>");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the embedded cover PDF as bytes. A missing resource gives an empty array rather
        /// than null, so callers can test Length.
        /// </summary>
        public byte[] GetReportCover()
        {
            var currentAssembly = Assembly.GetExecutingAssembly();
            byte[] cover;
            using (var stream = currentAssembly.GetManifestResourceStream("SelectBusiness.Resources.Select_8_A4_Cover.pdf"))
            {
                if (stream != null)
                {
                    cover = new Byte[stream.Length];

                    // The array is sized from stream.Length and filled by a single Read call.
                    stream.Read(cover, 0, cover.Length);
                }
                else
                {
                    cover = new byte[0];
                }
            }
            return cover;
        }

        #region Html DataSheet generation
        /// <summary>
        /// Builds the legend for the envelope chart in two lines. The first line holds the start
        /// label, one swatch for each key item and, when needed, a gray dashed maximal envelope
        /// item. After a Clear div, the second line holds the fixed blue maximum evaporating line,
        /// a red pressure limit for condensing units and a black vertical line for the power limit.
        /// </summary>
        private string GetEnvelopeKeyHtml(EnvelopeKeyViewModel envelopeKey)
        {
            var sb = new StringBuilder();
            sb.Append("<div class=\"ReportBorderedSection\">");
            sb.Append("<div class=\"EnvelopeKey\">");
            sb.Append("<span class=\"EnvelopeKeyStart\">[key.MinEvapTempWith]</span>\n");
            foreach (var envelopeKeyItem in envelopeKey.EnvelopeKeys)
            {
                if (envelopeKeyItem.IsCrossHatched)
                {
                    // ColorTranslator.ToHtml gives a name for a named colour, so Color.Blue
                    // becomes "Blue"; other colours come out as a #RRGGBB hex value.
                    sb.Append(GenerateHatchedEnvelopeKeyItem(ColorTranslator.ToHtml(envelopeKeyItem.KeyColour), envelopeKeyItem.KeyName));
                }
                else
                {
                    sb.Append(GenerateEnvelopeKeyItem(ColorTranslator.ToHtml(envelopeKeyItem.KeyColour), envelopeKeyItem.KeyName));
                }
            }
            // The maximal envelope item needs both flags; a maximal key that is not dashed adds
            // nothing here.
            if (envelopeKey.HasMaximalKey && envelopeKey.MaximalKeyIsDashed)
            {
                sb.Append(GenerateDashedEnvelopeKeyItem(ColorTranslator.ToHtml(Color.Gray), "[key.MaximalEnvelope]"));
            }
            // Clears the floats so the fixed items that follow start on a new line.
            sb.Append("<div class=\"Clear\"></div>");
            sb.Append(GenerateEnvelopeKeyItem(ColorTranslator.ToHtml(Color.Blue), "[key.MaxEvapTemp]"));
            if (envelopeKey.IsCondensingUnit)
            {
                sb.Append(GenerateNarrowEnvelopeKeyItem(ColorTranslator.ToHtml(Color.Red), "[key.MaxPressureLimit]"));
            }
            if (envelopeKey.HasMaxPowerLine)
            {
                sb.Append(GenerateVerticalEnvelopeKeyItem(ColorTranslator.ToHtml(Color.Black), envelopeKey.MaxPowerLineKey));
            }
            sb.Append("<div class=\"Clear\"></div>\n");
            sb.Append("</div></div>");

            return sb.ToString();
        }

        /// <summary>
        /// Wraps each table in its own NoPageBreak section and wrapper div. An empty Tables list
        /// gives an empty string.
        /// </summary>
        private string GetTablesHtml(TablesViewModel tables, string temperatureUnit)
        {
            var sb = new StringBuilder();
            foreach (var table in tables.Tables)
            {
                sb.Append("<div class=\"ReportSection NoPageBreak\">");
                sb.Append("<div class=\"ReportTableSection\">");
                sb.AppendLine(GetHtmlTable(table, temperatureUnit));
                sb.AppendLine("</div>");
                sb.AppendLine("</div>"); // report section
            }
            return sb.ToString();
        }

        /// <summary>
        /// Three header cells. The left cell holds return temperature or superheat, the centre
        /// holds the evaporating temperature label, and the right holds liquid temperature or
        /// subcooling, all rounded to one place. Absolute quantities use temperatureUnit and
        /// differences use tempDiffUnit. For example, UseSgr false with Superheat 10 writes the
        /// superheat label, 10 rounded to one place, then the difference unit.
        /// </summary>
        private string GetTablesHeader(ConditionsSettingsViewModel conditions, string temperatureUnit, string tempDiffUnit)
        {
            var sb = new StringBuilder();
            sb.Append("<div class=\"TablesSectionHeader\"><div class=\"HeaderLeft\">");
            if (conditions.UseSgr)
            {
                sb.Append("[key.SuctionReturnTemperature] ");
                sb.Append(conditions.SGR.GetValueOrDefault().ToRoundedString(1, DecimalSeparator));
                sb.Append(temperatureUnit);
            }
            else
            {
                sb.Append("[key.SuctionSuperheat] ");
                sb.Append(conditions.Superheat.GetValueOrDefault().ToRoundedString(1, DecimalSeparator));
                sb.Append(tempDiffUnit);
            }
            sb.Append("</div><div class=\"HeaderCentre\">");
            sb.Append("[key.EvaporatingTemperature] ");
            sb.Append(temperatureUnit);
            sb.Append("</div><div class=\"HeaderRight\">");
            if (conditions.UseLiq)
            {
                sb.Append("[key.LiquidTemperature] ");
                sb.Append(conditions.LiquidTemp.GetValueOrDefault().ToRoundedString(1, DecimalSeparator));
                sb.Append(temperatureUnit);
            }
            else
            {
                sb.Append("[key.LiquidSubcooling] ");
                sb.Append(conditions.Subcooling.GetValueOrDefault().ToRoundedString(1, DecimalSeparator));
                sb.Append(tempDiffUnit);
            }
            sb.AppendLine("</div></div>");
            return sb.ToString();
        }

        /// <summary>
        /// Writes one rating table. A first head row holds the corner label and the table title,
        /// and a second holds the unit corner and the column headings. Each data row then gives a
        /// row heading and one cell per value. Rows flagged as transcritical headers split the
        /// output into a further table that repeats the column headings.
        /// </summary>
        private string GetHtmlTable(TableViewModel table, string temperatureUnit)
        {
            var sb = new StringBuilder();
            sb.AppendLine("<div class=\"SelectDataTableWrapper\">");
            // ViewParameter becomes part of a CSS class, so "Capacity" gives the class
            // CapacityTable.
            sb.AppendLine(string.Format("<table class=\"SelectDataTable {0}Table\">", table.ViewParameter));

            // Column Headings 
            sb.Append("<thead><td class=\"SelectDataTableRowHeader BoldItem\"><span>");
            if (table.IsCondensingUnit)
            {
                sb.Append("[key.Ambient]");
            }
            else
            {
                sb.Append("[key.Cond]"); 
            }
            sb.AppendLine("</span></td>");
            // The title cell's colspan is set from the number of data rows.
            sb.Append("<td class=\"BoldItem\" colspan=\"");
            sb.Append(table.RowData.Count);
            sb.Append("\">[key.");
            sb.Append(table.DisplayName);
            sb.Append("] ");
            sb.Append(table.Unit);
            sb.AppendLine("</td></thead>");

            // Row headings

            sb.AppendLine("<thead>");
            // The corner cell shows the temperature unit above the row headings.
            sb.Append("<td class=\"SelectDataTableTopCorner\"><span>");
            sb.Append(temperatureUnit);
            sb.AppendLine("</span></td>");
            foreach (var colHeader in table.ColumnHeaders)
            {
                sb.AppendLine(string.Format("<td class=\"SelectDataTableColumnHeader\"><span>{0}</span></td>",
                    colHeader));
            }
            sb.AppendLine("</thead>");

            // One parity flag serves the whole table, including any pieces after a transcritical
            // split, so the row striping carries on across the gap.
            var isEvenRow = false; 

            // Table Data
            foreach (var rowData in table.RowData)
            {
                // A transcritical header row closes the current table and wrapper, opens new ones
                // and repeats the column headings with "Tgc" in the corner. The same row is then
                // still written as an ordinary data row in the new table.
                if (rowData.IsTranscritHeader)
                {
                    // To add a gap between Transcritical tables; close the current table,
                    // add the gap div, and then reopen the table.
                    sb.AppendLine("</table></div>");
                    sb.AppendLine(string.Format("<div class=\"SelectDataTableWrapper\"><table class=\"SelectDataTable {0}Table\">", table.ViewParameter));
                    sb.AppendLine("<thead>");
                    sb.AppendLine("<td class=\"SelectDataTableTopCorner\"><span>Tgc</span></td>");
                    foreach (var colHeader in table.ColumnHeaders)
                    {
                        sb.AppendLine(string.Format("<td class=\"SelectDataTableColumnHeader\"><span>{0}</span></td>", colHeader));
                    }
                    sb.AppendLine("</thead>");
                }

                sb.AppendLine(string.Format("<tr class=\"{0}\" >", GetNextRowStyle(ref isEvenRow)));

                sb.AppendLine(string.Format("<td class=\"SelectDataTableRowHeader\">{0}</span></td>",
                    rowData.Header));

                // RowValues and ErrorValues are read at the same index, so ErrorValues must be at
                // least as long as RowValues.
                for (int i = 0; i < rowData.RowValues.Count; i++)
                {
                    var value = rowData.RowValues[i];
                    var errorClass = rowData.ErrorValues[i];

                    double val;
                    // TryParse uses the current culture and only decides the branch; the original
                    // string is what gets written. A value that does not parse, such as an empty
                    // string, gives an empty cell carrying only errorClass.
                    if (double.TryParse(value, out val))
                    {
                        // In preliminary tables every numeric cell gets the PreliminaryData class
                        // in place of its error class.
                        if (table.IsPreliminaryData)
                        {
                            sb.AppendLine(string.Format("<td class=\"SelectDataTableCell PreliminaryData\">{0}</td>",
                                value));
                        }
                        else
                        {
                            sb.AppendLine(string.Format("<td class=\"SelectDataTableCell {1}\">{0}</td>", value,
                                errorClass));
                        }
                    }
                    else
                    {
                        sb.AppendLine(string.Format("<td class=\"{0}\"></td>",
                            errorClass)); // If value is not a number we need to show two greater than symbols meaning out of range  (>>)
                    }
                }
                sb.AppendLine("</tr>");
            }

            sb.AppendLine("</table>");
            sb.AppendLine("</div>");
            return sb.ToString();
        }

        /// <summary>
        /// Returns the class for the current row and then flips the flag. Starting from false, this
        /// yields OddTableRow, EvenTableRow, OddTableRow, and so on.
        /// </summary>
        private string GetNextRowStyle(ref bool isEvenRow)
        {
            var result = isEvenRow ? "EvenTableRow" : "OddTableRow";
            isEvenRow = !isEvenRow;
            return result;
        }
        /// <summary>
        /// One row for each motor code, with six cells in the same order as the headings. An empty
        /// list gives the headings only. AppendFormat writes non-string values with the current
        /// culture.
        /// </summary>
        private string GetMotorCodesHtml(List<MotorCodeViewModel> motorCodes)
        {
            var sb = new StringBuilder();
            sb.Append("<div class=\"ReportBorderedSection\">");
            sb.Append("<h2>[key.MotorOptionsCAPS]</h2>");
            sb.Append("<table class=\"MotorCodesTable\">");
            sb.Append("<thead>");
            sb.Append("<td>[key.MotorCode]</td><td>[key.PowerSupply]</td><td>[key.NominalVoltage]</td>");
            sb.Append("<td>[key.StartConnection]</td><td>[key.DolConnection]</td><td>[key.AmpsFactor]</td>");
            sb.Append("</thead>");
            foreach (var motorCode in motorCodes)
            {
                sb.Append("<tr>");
                // Each property is written as it comes, with no key token and no rounding.
                sb.AppendFormat("<td>{0}</td>", motorCode.MotorCode);
                sb.AppendFormat("<td>{0}</td>", motorCode.PowerSupply);
                sb.AppendFormat("<td>{0}</td>", motorCode.NominalVoltage);
                sb.AppendFormat("<td>{0}</td>", motorCode.StartConnection);
                sb.AppendFormat("<td>{0}</td>", motorCode.DolConnection);
                sb.AppendFormat("<td>{0}</td>", motorCode.AmpsFactor);
                sb.Append("</tr>");
            }
            sb.Append("</table>");
            sb.Append("</div>");

            return sb.ToString();
        }
        #endregion

        #region HTML snippets
        /// <summary>
        /// A colour box followed by label text. The five snippet builders share this shape and
        /// differ only in the swatch div's class and the style property that takes the colour.
        /// </summary>
        private string GenerateEnvelopeKeyItem(string colour, string key)
        {
            var sb = new StringBuilder();
            sb.Append("<div class=\"EnvelopeKeyItem\">\n");
            sb.Append("<div class=\"EnvelopeKeyColourBox\" style=\"background-color:");
            sb.Append(colour);
            sb.Append("\"></div>\n");
            sb.Append("<span class=\"EnvelopeKeyText\">");
            sb.Append(key);
            sb.Append("</span>\n");
            sb.Append("</div>\n");
            return sb.ToString();
        }

        /// <summary>
        /// The colour serves as both the background colour and a 2px solid border. An embedded PNG
        /// is tiled over that background, centred and repeating, to give the hatching.
        /// </summary>
        private string GenerateHatchedEnvelopeKeyItem(string colour, string key)
        {
            var sb = new StringBuilder();
            sb.Append("<div class=\"EnvelopeKeyItem\">\n");
            sb.Append("<div class=\"EnvelopeKeyHatchedBox\" style=\"background: ");
            sb.Append(colour);
            sb.Append(" url(data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAYAAACp8Z5+AAAAGXRFWHRTb2Z0d2FyZQBBZG9iZSBJbWFnZVJlYWR5ccllPAAAAyZpVFh0WE1MOmNvbS5hZG9iZS54bXAAAAAAADw/eHBhY2tldCBiZWdpbj0i77u/IiBpZD0iVzVNME1wQ2VoaUh6cmVTek5UY3prYzlkIj8+IDx4OnhtcG1ldGEgeG1sbnM6eD0iYWRvYmU6bnM6bWV0YS8iIHg6eG1wdGs9IkFkb2JlIFhNUCBDb3JlIDUuNi1jMDY3IDc5LjE1Nzc0NywgMjAxNS8wMy8zMC0yMzo0MDo0MiAgICAgICAgIj4gPHJkZjpSREYgeG1sbnM6cmRmPSJodHRwOi8vd3d3LnczLm9yZy8xOTk5LzAyLzIyLXJkZi1zeW50YXgtbnMjIj4gPHJkZjpEZXNjcmlwdGlvbiByZGY6YWJvdXQ9IiIgeG1sbnM6eG1wPSJodHRwOi8vbnMuYWRvYmUuY29tL3hhcC8xLjAvIiB4bWxuczp4bXBNTT0iaHR0cDovL25zLmFkb2JlLmNvbS94YXAvMS4wL21tLyIgeG1sbnM6c3RSZWY9Imh0dHA6Ly9ucy5hZG9iZS5jb20veGFwLzEuMC9zVHlwZS9SZXNvdXJjZVJlZiMiIHhtcDpDcmVhdG9yVG9vbD0iQWRvYmUgUGhvdG9zaG9wIENDIDIwMTUgKFdpbmRvd3MpIiB4bXBNTTpJbnN0YW5jZUlEPSJ4bXAuaWlkOkNBNkRBNkI3QjMyMTExRTdCODUzRDMzMEIyNjY1QjlGIiB4bXBNTTpEb2N1bWVudElEPSJ4bXAuZGlkOkNBNkRBNkI4QjMyMTExRTdCODUzRDMzMEIyNjY1QjlGIj4gPHhtcE1NOkRlcml2ZWRGcm9tIHN0UmVmOmluc3RhbmNlSUQ9InhtcC5paWQ6Q0E2REE2QjVCMzIxMTFFN0I4NTNEMzMwQjI2NjVCOUYiIHN0UmVmOmRvY3VtZW50SUQ9InhtcC5kaWQ6Q0E2REE2QjZCMzIxMTFFN0I4NTNEMzMwQjI2NjVCOUYiLz4gPC9yZGY6RGVzY3JpcHRpb24+IDwvcmRmOlJERj4gPC94OnhtcG1ldGE+IDw/eHBhY2tldCBlbmQ9InIiPz4Mlkl1AAAAJElEQVR42mL8//8/AxCACRBg/A8RYYQJwgQYYILIAmBBgAADALOZEfY/1FYAAAAAAElFTkSuQmCC) repeat scroll center center; ");
            sb.AppendFormat("border: 2px solid {0};", colour);
            sb.Append("\"></div>\n");
            sb.Append("<span class=\"EnvelopeKeyText\">");
            sb.Append(key);
            sb.Append("</span>\n");
            sb.Append("</div>\n");
            return sb.ToString();
        }

        /// <summary>
        /// The colour is applied only as the bottom border colour; the swatch's shape comes from
        /// its class.
        /// </summary>
        private string GenerateDashedEnvelopeKeyItem(string colour, string key)
        {
            var sb = new StringBuilder();
            sb.Append("<div class=\"EnvelopeKeyItem\">\n");
            sb.Append("<div class=\"EnvelopeKeyDashedItem\" style=\"border-bottom-color:");
            sb.Append(colour);
            sb.Append("\"></div>\n");
            sb.Append("<span class=\"EnvelopeKeyText\">");
            sb.Append(key);
            sb.Append("</span>\n");
            sb.Append("</div>\n");
            return sb.ToString();
        }

        /// <summary>
        /// A swatch in the EnvelopeKeyColourLine class, filled with the colour as its background.
        /// </summary>
        private string GenerateNarrowEnvelopeKeyItem(string colour, string key)
        {
            var sb = new StringBuilder();
            sb.Append("<div class=\"EnvelopeKeyItem\">\n");
            sb.Append("<div class=\"EnvelopeKeyColourLine\" style=\"background-color:");
            sb.Append(colour);
            sb.Append("\"></div>\n");
            sb.Append("<span class=\"EnvelopeKeyText\">");
            sb.Append(key);
            sb.Append("</span>\n");
            sb.Append("</div>\n");
            return sb.ToString();
        }

        /// <summary>
        /// A swatch in the EnvelopeKeyColourVerticalLine class, filled with the colour as its
        /// background.
        /// </summary>
        private string GenerateVerticalEnvelopeKeyItem(string colour, string key)
        {
            var sb = new StringBuilder();
            sb.Append("<div class=\"EnvelopeKeyItem\">\n");
            sb.Append("<div class=\"EnvelopeKeyColourVerticalLine\" style=\"background-color:");
            sb.Append(colour);
            sb.Append("\"></div>\n");
            sb.Append("<span class=\"EnvelopeKeyText\">");
            sb.Append(key);
            sb.Append("</span>\n");
            sb.Append("</div>\n");
            return sb.ToString();
        }
        #endregion
        #endregion
        #region SEPR

        /// <summary>
        /// SEPR header, styled with both sheets in order. The left cell holds the desktop key and
        /// the versions, and the right cell holds the current date.
        /// </summary>
        public string GenerateSeprReportPageHeader()
        {
            var sb = new StringBuilder();
            var versionText = string.Format("[key.SoftwareVersion]: {0}<br />[key.DataVersion] {1}",
                SoftwareVersion, VersionManager.GetDataVersion());

            sb.AppendLine("<html><head>");
            sb.AppendLine("<style type=\"text/css\">");
            sb.AppendLine(ReportStyle);
            sb.AppendLine(SeprReportStyle);
            sb.AppendLine("</style></head><body>");
            sb.AppendLine("<div class=\"ReportPageHeaderContent SeprHeaderContent\">");
            sb.AppendLine("<div class=\"ReportPageHeaderLeft\">");
            sb.Append("[key.SelectDesktop], ");
            sb.Append(versionText);
            sb.AppendLine("</div><div class=\"ReportPageHeaderRight\">");
            // "dd MMMM yyyy" writes the full month name in the current culture, from the local
            // clock at call time.
            sb.Append(DateTime.Now.ToString("dd MMMM yyyy"));
            sb.AppendLine("</div></div>");
            sb.AppendLine("</body></html>");

            return sb.ToString();
        }

        /// <summary>
        /// Builds the SEPR table from the project conditions and the SEPR results. A header row is
        /// followed by one row for each result item, then the capacity control, an optional
        /// degradation coefficient row and contact details. Unlike the other bodies, there is no
        /// base model check before the model name is read.
        /// </summary>
        public string GenerateSeprReportHtml(Guid currentUserId)
        {
            var sb = new StringBuilder();
            var model = ViewModelFactory.GetConditionsSettingsForCurrentProject(currentUserId);
            var seprResults = ViewModelFactory.GetSeprResultsForCurrentProject(currentUserId);
            sb.AppendLine("<html><head>");
            sb.AppendLine("<style type=\"text/css\">");
            sb.AppendLine(ReportStyle);
            sb.AppendLine(SeprReportStyle);
            sb.AppendLine("</style></head><body>");

            sb.Append("<div class=\"ReportContainer\">");
            sb.Append("<div class=\"SeprHeader\">");
            sb.Append("<div class=\"SeprHeaderLeft\">[key.Model]: ");
            // BaseModel and PrimaryRefrigerant must be non-null, since their names are read
            // directly.
            sb.Append(model.BaseModel.Name);
            sb.Append("</div><div class=\"SeprHeaderCenter\">[key.Refrigerant]: ");
            sb.Append(model.PrimaryRefrigerant.Name);
            sb.Append(" [key.DewPoint]</div><div class=\"SeprHeaderRight\">[key.SI]</div></div>");
            sb.Append("<div class=\"SeprDataTable\">"); // SELECT data table
            sb.Append("<div class=\"SeprDataHeaderRow\">");
            sb.Append("<div class=\"SeprDataCell Column1\">[key.Item]</div>");
            sb.Append("<div class=\"SeprDataCell Column2\">[key.Symbol]</div>");
            // The LT and MT value columns appear only when the results contain them. The row
            // builders get the same two flags, so their cells line up with this header.
            if (seprResults.HasLt)
            {
                sb.Append("<div class=\"SeprDataCell Column3\">[key.ValueLt]</div>");
            }
            if (seprResults.HasMt)
            {
                sb.Append("<div class=\"SeprDataCell Column4\">[key.ValueMt]</div>");
            }
            sb.Append("<div class=\"SeprDataCell Column5\">[key.Unit]</div>");
            sb.Append("</div>");

            foreach (var row in seprResults.Items)
            {
                // Section header rows use a cell spanning item and symbol, plus their own unit.
                // Other rows use the five-column layout.
                sb.Append(row.IsSectionHeader
                    ? GetSeprCalculationHeaderRow(row, seprResults.HasLt, seprResults.HasMt, row.Unit)
                    : GetSeprCalculationRow(row, seprResults.HasLt, seprResults.HasMt));
            }
            sb.Append("<div class=\"SeprDataSectionHeaderRow\">");
            sb.AppendFormat("<div class=\"SeprDataCell ColumnAll\">[key.OtherItems]</div>");
            sb.Append("</div>");

            sb.Append("<div class=\"SeprDataRow\">");
            sb.AppendFormat("<div class=\"SeprDataCell Column1\">[key.CapacityControl]</div>");
            sb.AppendFormat("<div class=\"SeprDataCell Column2\">{0}</div>", string.Empty);
            // The capacity control value always goes in Column3, and a blank Column4 is added only
            // when both levels exist, so the row has as many value cells as the header. With MT
            // only, the value sits in Column3 under the header's Column4.
            sb.AppendFormat("<div class=\"SeprDataCell Column3\">{0}</div>", seprResults.CapacityControl);
            if (seprResults.HasMt && seprResults.HasLt)
            {
                sb.AppendFormat("<div class=\"SeprDataCell Column4\">{0}</div>", "");
            }
            sb.AppendFormat("<div class=\"SeprDataCell Column5\">{0}</div>", string.Empty);
            sb.Append("</div>");

            // Shown when at least one present level does not use COP. Every present level then
            // gets its coefficient cell, even one that does use COP.
            if ((seprResults.HasLt && !seprResults.UsesCopLt) || (seprResults.HasMt && !seprResults.UsesCopMt))
            {
                sb.Append("<div class=\"SeprDataRow\">");
                sb.AppendFormat("<div class=\"SeprDataCell Column1\">[key.DegredationCoefficient]</div>");
                sb.AppendFormat("<div class=\"SeprDataCell Column2\">Cds</div>");
                if (seprResults.HasLt)
                {
                    sb.AppendFormat("<div class=\"SeprDataCell Column3\">{0}</div>", seprResults.DegredationCoefficientLt);
                }
                if (seprResults.HasMt)
                {
                    sb.AppendFormat("<div class=\"SeprDataCell Column4\">{0}</div>", seprResults.DegredationCoefficientMt);
                }
                sb.AppendFormat("<div class=\"SeprDataCell Column5\">{0}</div>", string.Empty);
                sb.Append("</div>");
            }

            // The contact row uses wide cells that span the symbol, value and unit columns.
            sb.Append("<div class=\"SeprContactDataRow\">");
            sb.AppendFormat("<div class=\"SeprDataCell Column1b\">[key.ContactDetails]</div>");
            sb.AppendFormat("<div class=\"SeprDataCell Column2345\">[key.VelledexContactInfo]</div>");
            sb.Append("</div>");
            sb.Append("</div>"); // SELECT data table
            sb.Append("</body></html>");
            return sb.ToString();
        }

        /// <summary>
        /// One ordinary SEPR row: item, symbol, the LT and/or MT values as flagged, then the unit.
        /// Values are written as given, with no rounding here.
        /// </summary>
        private string GetSeprCalculationRow(SeprDataItemViewModel item, bool hasLt, bool hasMt)
        {
            var sb = new StringBuilder();
            sb.Append("<div class=\"SeprDataRow\">");
            sb.AppendFormat("<div class=\"SeprDataCell Column1\">{0}</div>", item.Item);
            sb.AppendFormat("<div class=\"SeprDataCell Column2\">{0}</div>", item.Symbol);
            if (hasLt)
            {
                sb.AppendFormat("<div class=\"SeprDataCell Column3\">{0}</div>", item.LtValue);
            }
            if (hasMt)
            {
                sb.AppendFormat("<div class=\"SeprDataCell Column4\">{0}</div>", item.MtValue);
            }
            sb.AppendFormat("<div class=\"SeprDataCell Column5\">{0}</div>", item.Unit);
            sb.Append("</div>");
            return sb.ToString();
        }

        /// <summary>
        /// Section header row. The caller passes row.Unit, the same object's unit, as unit.
        /// </summary>
        private string GetSeprCalculationHeaderRow(SeprDataItemViewModel item, bool hasLt, bool hasMt, string unit)
        {
            var sb = new StringBuilder();
            sb.Append("<div class=\"SeprDataSectionHeaderRow\">");
            sb.AppendFormat("<div class=\"SeprDataCell Column12\">{0}</div>", item.Item);
            if (hasLt)
            {
                sb.AppendFormat("<div class=\"SeprDataCell Column3\">{0}</div>", item.LtValue);
            }
            if (hasMt)
            {
                sb.AppendFormat("<div class=\"SeprDataCell Column4\">{0}</div>", item.MtValue);
            }
            // A null unit leaves out the unit cell altogether, so a header row may end one cell
            // early.
            if (unit != null)
            {
                sb.AppendFormat("<div class=\"SeprDataCell Column5\">{0}</div>", unit);
            }
            sb.Append("</div>");
            return sb.ToString();
        }
        #endregion
        #region User details
        /// <summary>
        /// Builds the author block: name and company, one address line, then phone and email, each
        /// followed by a break. The final break is removed so the block ends on text.
        /// </summary>
        private string GetUserDetailsHtml(UserDetailsViewModel userDetails)
        {
            var sb = new StringBuilder();
            sb.Append("<div class=\"ReportBorderedSection\">");
            sb.Append("[key.AuthorName]: ");

            // First name and surname are joined with one space and then trimmed, so a missing part
            // leaves no stray space and both missing gives "".
            var authorsName = string.Format("{0} {1}", userDetails.FirstName, userDetails.Surname).Trim();

            if (!string.IsNullOrWhiteSpace(authorsName) || !string.IsNullOrWhiteSpace(userDetails.Company))
            {
                sb.Append(authorsName);
                if (!string.IsNullOrWhiteSpace(authorsName) && !string.IsNullOrWhiteSpace(userDetails.Company))
                    sb.Append(", ");
                sb.Append(userDetails.Company);
                sb.Append("<br />");
            }

            // The address is built apart so that an all-blank address adds no line. Each part is
            // written as given, followed by ", " only when it is not blank. Country is trimmed and
            // so must be non-null.
            var addressLine = new StringBuilder();
            addressLine.Append(userDetails.AddressLine1);

            if (!string.IsNullOrWhiteSpace(userDetails.AddressLine1)) addressLine.Append(", ");
            addressLine.Append(userDetails.AddressLine2);

            if (!string.IsNullOrWhiteSpace(userDetails.AddressLine2)) addressLine.Append(", ");
            addressLine.Append(userDetails.AddressLine3);

            if (!string.IsNullOrWhiteSpace(userDetails.AddressLine3)) addressLine.Append(", ");
            addressLine.Append(userDetails.Postcode);

            if (!string.IsNullOrWhiteSpace(userDetails.Postcode)) addressLine.Append(", ");
            addressLine.Append(userDetails.Country.Trim());

            // Example: AddressLine1 "Line A", Postcode "P1" and a blank Country give "Line A, P1,
            // ", which becomes "Line A, P1".
            if (addressLine.ToString().EndsWith(", "))
                addressLine.Remove(addressLine.Length - 2, 2);

            if (addressLine.Length > 0)
            {
                sb.Append(addressLine.ToString());
                sb.Append("<br/>");
            }

            if (!string.IsNullOrWhiteSpace(userDetails.PhoneNumber))
            {
                // The label and the number are separated by a colon and two spaces, as written.
                sb.AppendFormat("[key.Phone]:  {0}", userDetails.PhoneNumber);
                sb.Append("<br />");
            }

            if (!string.IsNullOrWhiteSpace(userDetails.EmailAddress))
            {
                sb.AppendFormat("[key.Email]:  {0}", userDetails.EmailAddress);
                sb.Append("<br />");
            }

            // Removes the six-character "<br />" left after the last line added by the name, phone
            // or email blocks.
            if (sb.ToString().EndsWith("<br />")) sb.Remove(sb.Length - 6, 6);

            sb.Append("</div>");
            return sb.ToString();
        }
        #endregion
    }
}
