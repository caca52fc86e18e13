/*
 * Rebuilds the report for the selected journey when Apply is enabled: it recalculates the
 * reporting dates and the twelve-week data set, then derives a distinct-recipient send count plus
 * overview and start-method data from it. It also keeps the earliest allowed to-date in line with
 * the from-date.
 */
using Engage.Core.Data.Shared;
using Engage.Core.Services.Core._TempMoveToShared.Reports;
using Microsoft.AspNetCore.Components;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Engage.Core.Web.Dashboard.Client.Pages
{
    public partial class TelerikReport : ComponentBase
    {
        public async Task GenerateSelectedBusinessEntityReport()
        {
            if (IsApplyButtonEnabled)
            {
                // Gives null if no journey in the list has the selected id.
                selectedJourneyName = SelectedBusinessEntityJourneyList.Where(x => x.Id == selectedJourneyId).FirstOrDefault()?.Name;
                IsLoaderVisible = true;
                // The loader shows for a fixed second, however long the later work takes.
                await Task.Delay(1000);
                IsLoaderVisible = false;
                StateHasChanged();

                IsIntegrationDataExist = false;
                IsKeywordQRCodeDataExist = false;
                IsPortalDataExist = false;

                applyButtonClass = "apply-button";
                await CalculateReportingDates();
                await GenerateSelectedJourneysReportDataSet();
                if (TwelveWeeksLookBackReportDataSetModelList != null && TwelveWeeksLookBackReportDataSetModelList.Count > 0)
                {
                    await SetPatientStartsMethodList();
                    // Each recipient counts once among the rows whose event type is a start
                    // method, so three matching rows from two recipients give 2.
                    totalsend = TwelveWeeksLookBackReportDataSetModelList
                     .Where(x => patientStartMethod.Contains(x.EventType))
                     .DistinctBy(m => new { m.EngageRecipientId })
                     .ToList().Count();
                    await SetOverviewStatisticsData();
                    await SetPatientStartMethodReportData();
                }
                else
                {
                    // An empty result becomes null, so an empty list and no data look the same.
                    TwelveWeeksLookBackReportDataSetModelList = null;
                }
                IsApplyButtonEnabled = false;
            }
            // Set even when Apply was disabled and nothing was regenerated.
            IsGenerateReportClicked = true;
        }
        public void FromDateChangeHandler(DateTime SelectedDateTime)
        {
            // Both values drop the time part, so the to-date cannot fall before the from-date.
            MinTo = SelectedDateTime.Date;
            FromDate = SelectedDateTime.Date;
        }
        void WindowCloseHandler()
        {
            MobileReportsVisible = false;
        }
    }
}
