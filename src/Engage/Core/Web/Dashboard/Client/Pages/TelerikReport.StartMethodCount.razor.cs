/*
 * Turns one group of report rows, keyed by entry point and date, into a count on a shared
 * SMBReportModel row. It also raises a page-level flag for that entry point once rows for it
 * appear. Calls with different groups fill different count columns of the same model.
 */
using System.Globalization;
using Engage.Core.Data.Shared;
using Engage.Core.Services.Core._TempMoveToShared.Reports;

namespace Engage.Core.Web.Dashboard.Client.Pages;

public partial class TelerikReport
{
    /// <summary>
    /// The key is read through dynamic, so it must expose EventType and V at run time or a
    /// RuntimeBinderException is thrown. An EventType matching none of the four strings leaves the
    /// model and flags unchanged.
    /// </summary>
    public void SetPatientStartMethodCount(IGrouping<object, ReportDataSetModel> PatientStartsByDate, SMBReportModel sMBReportModel)
    {
        if (((dynamic)PatientStartsByDate.Key).EventType == "Entry Point:PushPortal")
        {
            // For example, a group of 5 rows keyed "Entry Point:PushPortal" sets PushPortal to 5.
            sMBReportModel.PushPortal = PatientStartsByDate.Count();
            // V must be a month/day/four-digit-year string, parsed with the invariant culture, or
            // ParseExact throws FormatException.
            sMBReportModel.DatePart = DateTime.ParseExact(((dynamic)PatientStartsByDate.Key).V, "M/d/yyyy", CultureInfo.InvariantCulture);
            // The flag is only ever set to true here, so once set it stays true even when later
            // groups have no rows.
            if (!IsPortalDataExist)
            {
                IsPortalDataExist = PatientStartsByDate.Count() > 0;
            }
        }
        else if (((dynamic)PatientStartsByDate.Key).EventType == "Entry Point:TextKeywordIn")
        {
            sMBReportModel.KeywordIn = PatientStartsByDate.Count();
            sMBReportModel.DatePart = DateTime.ParseExact(((dynamic)PatientStartsByDate.Key).V, "M/d/yyyy", CultureInfo.InvariantCulture);
            if (!IsKeywordQRCodeDataExist)
            {
                IsKeywordQRCodeDataExist = PatientStartsByDate.Count() > 0;
            }
        }
        else if (((dynamic)PatientStartsByDate.Key).EventType == "Entry Point:Integration")
        {
            sMBReportModel.Integration = PatientStartsByDate.Count();
            sMBReportModel.DatePart = DateTime.ParseExact(((dynamic)PatientStartsByDate.Key).V, "M/d/yyyy", CultureInfo.InvariantCulture);
            if (!IsIntegrationDataExist)
            {
                IsIntegrationDataExist = PatientStartsByDate.Count() > 0;
            }
        }
        else if (((dynamic)PatientStartsByDate.Key).EventType == "Entry Point:RecipientSignupForm")
        {
            sMBReportModel.RecipientSingupForm = PatientStartsByDate.Count();
            sMBReportModel.DatePart = DateTime.ParseExact(((dynamic)PatientStartsByDate.Key).V, "M/d/yyyy", CultureInfo.InvariantCulture);
            if (!IsRecipientSignUpFormExists)
            {
                IsRecipientSignUpFormExists = PatientStartsByDate.Count() > 0;
            }
        }
    }
}
