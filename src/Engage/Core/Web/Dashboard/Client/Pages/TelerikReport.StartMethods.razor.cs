/*
 * Builds the patient start-method chart data for the report page. Look-back events whose type is
 * in patientStartMethod are grouped by a formatted date key and counted per entry channel.
 * SetPatientStartMethodReportData then passes those rows to CheckPatientStartData, which sets the
 * page's per-channel presence flags and isMajorUnitNeeded, and finally binds the dates and rows to
 * reportsJourneyPatientStartsMethodModel.
 */
using Engage.Core.Data.Shared;
using Engage.Core.Services.Core._TempMoveToShared.Reports;
using Engage.Core.Web.Dashboard.Shared;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Engage.Core.Web.Dashboard.Client.Pages
{
    public partial class TelerikReport
    {
        public async Task SetPatientStartMethodReportData()
        {
            // Events are bucketed by their x-axis key, so each row holds one day's, month's or
            // year's count per entry channel, sorted ascending by date.
            List<SMBReportModel> list = TwelveWeeksLookBackReportDataSetModelList.Where(x => patientStartMethod.Contains(x.EventType))
                .GroupBy(x => new { DatePart = GetDateByFormattedStringDate(GetGroupByType(x.EventDate)) })
                .Select(g => new SMBReportModel
                {
                    DatePart = g.Key.DatePart,
                    Integration = g.Count(x => x.EventType == "Entry Point:Integration"),
                    PushPortal = g.Count(x => x.EventType == "Entry Point:PushPortal"),
                    KeywordIn = g.Count(x => x.EventType == "Entry Point:TextKeywordIn"),
                    RecipientSingupForm = g.Count(x => x.EventType == "Entry Point:RecipientSignupForm")
                }).OrderBy(g => g.DatePart).ToList();

            // This runs before binding, so the flags and the axis setting describe the same rows
            // that are bound.
            CheckPatientStartData(list);

            // bind backend model
            reportsJourneyPatientStartsMethodModel.Dates = list.Select(x => x.DatePart.ToString()).ToList();
            reportsJourneyPatientStartsMethodModel.Data = list.ToList();
            // Nothing else is awaited, so the method finishes synchronously.
            await Task.CompletedTask;
        }

        public void CheckPatientStartData(List<SMBReportModel> PatientStartsByDates)
        {
            // The seed of 0 keeps the final Max from throwing when no channel has data; in that
            // case the peak is 0 and a major unit is needed.
            List<int> channelPeaks = new List<int>() { 0 };
            IsPortalDataExist = PatientStartsByDates.Any(x => x.PushPortal > 0);
            IsKeywordQRCodeDataExist = PatientStartsByDates.Any(x => x.KeywordIn > 0);
            IsIntegrationDataExist = PatientStartsByDates.Any(x => x.Integration > 0);
            IsRecipientSignUpFormExists = PatientStartsByDates.Any(x => x.RecipientSingupForm > 0);


            // A channel's peak is added only when that channel has a positive count somewhere,
            // which also means the list passed to Max is non-empty.
            if (IsPortalDataExist)
            {
                channelPeaks.Add(PatientStartsByDates.Max(x => x.PushPortal));
            }

            if (IsKeywordQRCodeDataExist)
            {
                channelPeaks.Add(PatientStartsByDates.Max(x => x.KeywordIn));
            }

            if (IsIntegrationDataExist)
            {
                channelPeaks.Add(PatientStartsByDates.Max(x => x.Integration));
            }
            if (IsRecipientSignUpFormExists)
            {
                channelPeaks.Add(PatientStartsByDates.Max(x => x.RecipientSingupForm));
            }

            // For example, peaks of 0, 3 and 7 give a maximum of 7, which is over 5, so this is
            // false; when every peak is 5 or less, it is true.
            isMajorUnitNeeded = channelPeaks.Max(x => x) > 5 ? false : true;
        }
    }
}
