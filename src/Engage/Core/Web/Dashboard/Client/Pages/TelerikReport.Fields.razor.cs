/*
 * Holds the state of the report page component: an injected localizer, lists of location, journey
 * and dataset models, chart and statistics models, and date bounds for the pickers. Every
 * collection and model starts as an empty instance rather than null, so it can be read before any
 * data is assigned. All dates come from the local clock when the component instance is created,
 * not when a report is requested.
 */
using Engage.Core.Data.Shared;
using Engage.Core.Services.Core._TempMoveToShared.Reports;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace Engage.Core.Web.Dashboard.Client.Pages
{
    public partial class TelerikReport : ComponentBase
    {
        /// <summary>
        /// CSS media query that matches viewports up to 480 pixels wide.
        /// </summary>
        private string SmallScreenMediaQuery { get; set; } = "(max-width: 480px)";
        private List<ReportsJourneyModel> SelectedBusinessEntityJourneyList = new();

        /// <summary>
        /// Blazor sets this from dependency injection before lifecycle methods run, so the default!
        /// placeholder is never the value in use.
        /// </summary>
        [Inject]
        IStringLocalizer<EngageResource> localizer { get; set; } = default!;

        private List<ReportsLocationModel> businessEntitiesHierearchyList { get; set; } = new();
        public List<ReportDataSetModel> uniqueBusinessEntitiesReportDataSetModelList { get; set; } = new();
        private List<ReportsJourneyModel> reportsJourneyModelList { get; set; } = new();
        private List<ReportDataSetModel> TwelveWeeksLookBackReportDataSetModelList { get; set; } = new();
        private List<ReportDataSetModel> MonthOverviewReportDataSetModelList { get; set; } = new();
        private ReportsJourneyOverviewStatisticsModel reportsJourneyOverviewStatisticsModel { get; set; } = new();
        private ReportsDataModel reportsJourneyPatientStartsModel { get; set; } = new();
        private ReportsDataModel reportsJourneyPatientOptinRateModel { get; set; } = new();
        private ReportsDataModel reportsJourneyPatientStartsMethodModel { get; set; } = new();

        private List<ReportsLocationModel> BusinessEntityList { get; set; } = new();
        private string SelectedBusinessEntityParentName { get; set; } = "";

        /// <summary>
        /// Default range runs from one month before creation to creation time; for example, a page
        /// created on 15 March spans 15 February to 15 March.
        /// </summary>
        private DateTime FromDate { get; set; } = DateTime.Now.AddMonths(-1);
        private DateTime ToDate { get; set; } = DateTime.Now;

        private DateTime MonthFromDate { get; set; } = DateTime.Now.AddMonths(-1);
        /// <summary>
        /// Both month bounds start at the same instant, one month back, so the month selection
        /// initially points into the previous month.
        /// </summary>
        private DateTime MonthToDate { get; set; } = DateTime.Now.AddMonths(-1);

        private DateTime SelectedDate { get; set; } = DateTime.Now;
        /// <summary>
        /// Picker limits: the earliest start is one year back, the latest start is one day back,
        /// and the overall maximum is now.
        /// </summary>
        public DateTime MinFrom = DateTime.Now.AddYears(-1);
        public DateTime MinTo = DateTime.Now.AddDays(-1);
        public DateTime Max = DateTime.Now;
        public string MonthOverview = string.Empty;

        public string JourneySentTime = string.Empty;

        private List<string> patientStartMethod = new List<string>();

        public TooltipPosition  ReportsDatepickerMonthTooltip { get; set; } = TooltipPosition.Bottom;

        public Object[] AxisCrossingValue = new object[] { 0 };
    }
}
