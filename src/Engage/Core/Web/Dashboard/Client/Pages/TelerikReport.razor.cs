/*
 * Backs a role-restricted report page: it picks a business entity, loads that entity's report
 * rows, and offers the entity's journeys in a picker. TreeItemSelectHandler drives this. It stores
 * the pick in AppState, fetches rows through ReportsStateObject into baseReportDataSetModelList,
 * rebuilds BusinessEntityList, and fills the journey list behind a placeholder entry.
 * baseReportDataSetModelList must be loaded before SetBusinessEntityHieararchy or
 * GetReportsJourneys run. The journey and date handlers share IsApplyButtonEnabled and
 * applyButtonClass, and each change clears IsGenerateReportClicked. GenerateChartTooltip turns the
 * chart's shared tooltip points into an HTML summary for one week.
 */
using Engage.Core.Data.Shared;
using Engage.Core.Services.Core._TempMoveToShared;
using Engage.Core.Services.Core._TempMoveToShared.Reports;
using Engage.Core.Web.Dashboard.Client.Components;
using static Engage.Core.Web.Dashboard.Client.Components.EntityListView;
using Engage.Core.Web.Dashboard.Client.Helpers;
using Engage.Core.Web.Dashboard.Client.Services;
using Engage.Core.Web.Dashboard.Client.Services.AppStateObjects.Reports;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Engage.ServiceFabric.Api.Client;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

using Telerik.Blazor;
using Telerik.Blazor.Components;
using Telerik.DataSource;

namespace Engage.Core.Web.Dashboard.Client.Pages
{
    [Authorize(Roles = "Engage Super Admin, Engage Developer, Engage Product Manager")]
    [Route("/telerik-reports")]
    public partial class TelerikReport : ComponentBase
    {
        [Inject]
        public AppState AppState { get; set; } = null!;
        [Inject]
        public ReportsStateObject ReportsStateObject { get; set; } = null!;
        /// <summary>
        /// Raw report rows for the selected tree entity. It is null until the first
        /// TreeItemSelectHandler call and is replaced on every later pick.
        /// </summary>
        public List<ReportDataSetModel> baseReportDataSetModelList { get; set; }
        private bool isMajorUnitNeeded = false;
        private string selectedJourneyId { get; set; }
        private string applyButtonClass { get; set; }
        private ReportsLocationModel selectedBusinessEntity { get; set; } = new ReportsLocationModel();
        public EntityListView.TreeItem? selectedTreeItem { get; set; }
        private ReportsJourneyModel SelectedJourneyModel { get; set; } = null!;
        private string selectedBusinessEntityName { get; set; }
        private string selectedJourneyName { get; set; }
        private string selectedBusinessEntityId { get; set; }
        private bool isSmallScreen { get; set; }
        private bool isMediumScreen { get; set; }
        private bool IsLoaderVisible { get; set; }
        /// <summary>
        /// The chart's x-axis starts in week mode; GenerateChartTooltip reads each category as the
        /// first day of a seven-day span.
        /// </summary>
        private XAxisMode XAxisMode { get; set; } = XAxisMode.Week;
        private int totalsend = 0;
        public bool IsGenerateReportClicked;
        private bool IsKeywordQRCodeDataExist = false;
        private bool IsIntegrationDataExist = false;
        private bool IsRecipientSignUpFormExists = false;
        private bool IsPortalDataExist = false;


        public bool IsApplyButtonEnabled { get; set; } = false;
        public TooltipShowEvent showEvent { get; set; }
        public TelerikChart ChartRef { get; set; } = new();
        private bool MobileReportsVisible;
        public bool ReadOnly { get; set; }

        /// <summary>
        /// The flag simply takes doesMatch. The chart is refreshed only after a 20 ms delay, once
        /// the flag has changed.
        /// </summary>
        private async Task OnSmallScreenMediaChangeHandler(bool doesMatch)
        {
            isSmallScreen = doesMatch ? doesMatch : false;
            await Task.Delay(20);
            ChartRef.Refresh();
        }

        private async Task OnMediumScreenMediaChangeHandler(bool doesMatch)
        {
            isMediumScreen = doesMatch ? doesMatch : false;
            await Task.Delay(20);
            ChartRef.Refresh();
        }

        /// <summary>
        /// The category is parsed as the week's start date, and the end date is six days later,
        /// giving a seven-day span. DateTime.Parse runs outside the try, so an unparseable category
        /// throws from here. Each point from the four named series adds its value as an integer
        /// plus the series label; points from any other series are left out.
        /// </summary>
        public MarkupString GenerateChartTooltip(ChartSeriesTooltipSharedTemplateContext context)
        {
            var points = context.Points;
            var currentWeekStartDate = DateTime.Parse(context.Category.ToString());
            var currentWeekEndDate = currentWeekStartDate.AddDays(6);
            var chartTooltipString = new StringBuilder();

            chartTooltipString.Append("<div>");
            foreach (var point in points)
            {
                if (point.SeriesName == "Keyword/QR Code")
                {
                    chartTooltipString
                    .Append(Convert.ToInt32(point.FormattedValue))
                    .Append(" Keyword/QR Code")
                    .Append("<br/>");
                }

                if (point.SeriesName == "Integration")
                {
                    chartTooltipString
                    .Append(Convert.ToInt32(point.FormattedValue))
                    .Append(" Integration")
                    .Append("<br/>");
                }

                if (point.SeriesName == "Portal")
                {
                    chartTooltipString
                    .Append(Convert.ToInt32(point.FormattedValue))
                    .Append(" Portal")
                    .Append("<br/>");
                }

                if (point.SeriesName == "Web Form")
                {
                    chartTooltipString
                    .Append(Convert.ToInt32(point.FormattedValue))
                    .Append(" Web Form")
                    .Append("<br/>");
                }
            }

            // A formatting exception is swallowed, so the tooltip then ends without its date
            // range.
            try
            {
                chartTooltipString
                .Append(currentWeekStartDate.ToString("dd MMM"))
                .Append(" - ")
                .Append(currentWeekEndDate.ToString("dd MMM yyyy"));
            }
            catch (Exception)
            {
            }

            chartTooltipString.Append("</div>");
            // The cast makes Blazor render the string as raw HTML rather than escaped text.
            return (MarkupString)chartTooltipString.ToString();
        }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // ReadOnly is set from the reporting outage check before any data is loaded.
                ReadOnly = OutageHelper.CheckForReadOnlyOutage(Engage.Core.Data.Shared.PlannedOutageFeature.Reporting);

                applyButtonClass = "apply-button";
                MinTo = FromDate;
                IsLoaderVisible = true;
                List<BusinessEntityDashboardView> allEntityAccessableToCurrentUser = AppState.CurrentAllUserInfo.AccessibleEntities;
                // A user with exactly one accessible entity gets it auto-selected as a parentless,
                // childless tree item.
                if (allEntityAccessableToCurrentUser.Count == 1)
                {
                    var item = allEntityAccessableToCurrentUser.FirstOrDefault();
                    var selecteItem = new EntityListView.TreeItem()
                    {
                        Id = item.Id,
                        Text = item.Title,
                        HasChildren = false,
                        ParentName = string.Empty
                    };
                    await TreeItemSelectHandler(selecteItem);
                }

                // TreeItemSelectHandler stores its item in AppState. For a single-entity user, the
                // item comes back here and the handler runs a second time.
                selectedTreeItem = AppState.SelectedEntityFromTreeview;
                if (selectedTreeItem != null)
                {
                    await TreeItemSelectHandler(selectedTreeItem);
                }

                IsLoaderVisible = false;
            }
            catch (Exception ex)
            {
                // Any failure is only logged, and the loader is hidden so the page does not stay
                // in a loading state.
                Console.WriteLine("Error initializing report::::" + ex.ToString());
                IsLoaderVisible = false;
            }
        }

        [Obsolete]
        public async Task SetBusinessEntityHieararchy_obselete()
        {
            uniqueBusinessEntitiesReportDataSetModelList = baseReportDataSetModelList.DistinctBy(x => x.BusinessEntityId).ToList();
            // The DistinctBy output holds the same row objects, so clearing the self-parent on the
            // root also changes the row in baseReportDataSetModelList. This also stops GetChildren
            // from recursing endlessly on that row.
            var rootNode = uniqueBusinessEntitiesReportDataSetModelList.Where(x => x.BusinessEntityParentId == x.BusinessEntityId).FirstOrDefault();
            if (rootNode != null)
            {
                rootNode.BusinessEntityParentId = Guid.Empty;
            }

            businessEntitiesHierearchyList = baseReportDataSetModelList.Where(x => x.BusinessEntityParentId == AppState.SelectedEntityFromTreeview.Id)
            .Select(c => new ReportsLocationModel()
            {
                Id = c.BusinessEntityId.ToString(),
                Name = c.BusinessEntityName,
                ListChildLocation = GetChildren(uniqueBusinessEntitiesReportDataSetModelList, c.BusinessEntityId.ToString()),
                ListReportJourneys = new List<ReportsJourneyModel>(),
            }).ToList();

            await Task.CompletedTask;
        }

        /// <summary>
        /// Builds a flat entity list with one entry per distinct BusinessEntityId, named from the
        /// first row seen for that id. Child and journey lists start empty, and
        /// TreeItemSelectHandler fills journeys in afterwards.
        /// </summary>
        public async Task SetBusinessEntityHieararchy()
        {
            uniqueBusinessEntitiesReportDataSetModelList = baseReportDataSetModelList.DistinctBy(x => x.BusinessEntityId).ToList();

            BusinessEntityList = uniqueBusinessEntitiesReportDataSetModelList.Select(c =>
            new ReportsLocationModel()
            {
                Id = c.BusinessEntityId.ToString(),
                Name = c.BusinessEntityName,
                ListChildLocation = new List<ReportsLocationModel>(),
                ListReportJourneys = new List<ReportsJourneyModel>(),
            }).ToList();

            await Task.CompletedTask;
        }

        /// <summary>
        /// GetReportsJourneys drops empty journey ids, so the placeholder check finds nothing and
        /// the journey list is attached to the entity. The Find expects the entity to be in
        /// BusinessEntityList.
        /// </summary>
        private async Task RenderSelectedBusinessEntityInfo(ReportsLocationModel selectedBusinessEntity)
        {
            reportsJourneyModelList = GetReportsJourneys(selectedBusinessEntity.Id);

            if (reportsJourneyModelList.Find(x => x.Id == Guid.Empty.ToString()) == null)
            {
                BusinessEntityList.Find(x => x.Id.ToString() == selectedBusinessEntity.Id).ListReportJourneys = reportsJourneyModelList;
            }

            selectedBusinessEntityName = selectedTreeItem != null ? selectedTreeItem.Text : String.Empty;
            selectedJourneyName = SelectedJourneyModel != null ? SelectedJourneyModel.Name : "";
            await Task.CompletedTask;
        }

        [Obsolete]
        public List<ReportsJourneyModel> GetReportsJourneys_obselete(string businessEntityId)
        {
            List<ReportsJourneyModel> listReportsJourneyModel = new List<ReportsJourneyModel>();

            listReportsJourneyModel = baseReportDataSetModelList.DistinctBy(m => new { m.BusinessEntityId, m.JourneyId })
                .Where(x => x.BusinessEntityId.ToString() == businessEntityId && (x.JourneyId != Guid.Empty && x.JourneyId.ToString() != "NULL")).DistinctBy(x => x.JourneyId)
                .Select(c => new ReportsJourneyModel()
                {
                    Id = c.JourneyId.ToString(),
                    Name = c.CompiledJourneyName,
                    BusinessEntityId = c.BusinessEntityId.ToString(),
                    BusinessEntityName = c.BusinessEntityName,
                }).ToList();

            // Each child entity contributes its journeys through a recursive call, so the result
            // covers the entity's whole subtree.
            List<ReportsLocationModel> listChildBusinessEntities = baseReportDataSetModelList.DistinctBy(m => new { m.BusinessEntityId, m.JourneyId })
                .Where(c => c.BusinessEntityParentId.ToString() == businessEntityId)
                .Select(c => new ReportsLocationModel()
                {
                    Id = c.BusinessEntityId.ToString(),
                    Name = c.BusinessEntityName,
                    ListReportJourneys = GetReportsJourneys_obselete(c.BusinessEntityId.ToString()),
                }).DistinctBy(x => x.Id).ToList();

            listReportsJourneyModel.RemoveAll(x => x.Id == Guid.Empty.ToString());

            foreach (var re in listChildBusinessEntities)
            {
                listReportsJourneyModel.AddRange(re.ListReportJourneys);
            }

            return listReportsJourneyModel;
        }

        /// <summary>
        /// Returns only the entity's own journeys, never those of descendants. Rows are first made
        /// distinct per (entity, journey) pair, then filtered to this entity and non-empty
        /// journeys, then made distinct per journey, taking the name from the first surviving row.
        /// The id match is on Guid.ToString() text, so businessEntityId must be in that form.
        /// </summary>
        public List<ReportsJourneyModel> GetReportsJourneys(string businessEntityId)
        {
            List<ReportsJourneyModel> listReportsJourneyModel = new List<ReportsJourneyModel>();

            listReportsJourneyModel = baseReportDataSetModelList.DistinctBy(m => new { m.BusinessEntityId, m.JourneyId })
                .Where(x => x.BusinessEntityId.ToString() == businessEntityId && (x.JourneyId != Guid.Empty && x.JourneyId.ToString() != "NULL")).DistinctBy(x => x.JourneyId)
                .Select(c => new ReportsJourneyModel()
                {
                    Id = c.JourneyId.ToString(),
                    Name = c.CompiledJourneyName,
                    BusinessEntityId = c.BusinessEntityId.ToString(),
                    BusinessEntityName = c.BusinessEntityName,
                }).ToList();
            return listReportsJourneyModel;
        }

        /// <summary>
        /// Recurses once per child level, so parent links must be acyclic; a row that is its own
        /// parent never terminates. Every node at every level shares the single journey list
        /// created here.
        /// </summary>
        public List<ReportsLocationModel> GetChildren(List<ReportDataSetModel> listReportDataSetModel, string parentBusinessEntityId)
        {
            List<ReportsJourneyModel> reportsJourneyModels = new List<ReportsJourneyModel>();

            List<ReportsLocationModel> listChildBusinessEntities = listReportDataSetModel.Where(c => c.BusinessEntityParentId.ToString() == parentBusinessEntityId)
                .Select(c => new ReportsLocationModel()
                {
                    Id = c.BusinessEntityId.ToString(),
                    Name = c.BusinessEntityName,
                    ListReportJourneys = reportsJourneyModels,
                    ListChildLocation = GetChildren(listReportDataSetModel, c.BusinessEntityId.ToString()),

                }).ToList();

            return listChildBusinessEntities;
        }

        public async Task DateOnChangeHandler(DateTime userInput)
        {
            IsGenerateReportClicked = false;
            // The new date is compared with SelectedDate before SelectedDate is reassigned below.
            // The button enables only when the date actually changed and a real journey, not the
            // placeholder, is selected.
            IsApplyButtonEnabled = SelectedDate.Date.CompareTo(userInput.Date) != 0 && selectedJourneyId != null && selectedJourneyId != Guid.Empty.ToString() ? true : false;
            if (IsApplyButtonEnabled)
            {
                applyButtonClass = "apply-button selected";
            }
            else
            {
                applyButtonClass = "apply-button";
            }

            // A date in the current month and year clamps to now. Any other date maps to one month
            // on minus one day; a picked first-of-month becomes the last day of that month, for
            // example day 1 of a 30-day month becomes day 30.
            if (userInput.Month == DateTime.Now.Month && userInput.Year == DateTime.Now.Year)
            {
                SelectedDate = DateTime.Now;
            }
            else
            {
                SelectedDate = userInput.AddMonths(1).AddDays(-1);
            }
            await Task.CompletedTask;
        }

        public async Task JourneyOnChangeHandler()
        {
            // Like the CSS class, the flag follows whether a real journey is selected.
            IsApplyButtonEnabled = selectedJourneyId != null && selectedJourneyId != Guid.Empty.ToString();
            // As with tree and date changes, a journey change invalidates any generated report.
            IsGenerateReportClicked = false;
            Console.WriteLine("Selected Journey Id:::::" + selectedJourneyId);
            if (selectedJourneyId != null && selectedJourneyId != Guid.Empty.ToString())
            {
                applyButtonClass = "apply-button selected";
            }
            else
            {
                applyButtonClass = "apply-button";
            }
            await Task.CompletedTask;
        }

        private async Task TreeItemSelectHandler(EntityListView.TreeItem treeItem)
        {
            // The pick is written to AppState so it survives navigation and is re-applied by
            // OnInitializedAsync.
            selectedTreeItem = treeItem;
            AppState.SelectedEntityFromTreeview = treeItem;
            SelectedBusinessEntityParentName = treeItem.ParentName;
            selectedBusinessEntityName = treeItem.Text.ToString();

            // The page instance is passed along with the entity id. The rows returned here feed
            // every list built below, so this await must finish first.
            baseReportDataSetModelList = await ReportsStateObject.GetReportDataSet(this, treeItem.Id);
            await SetBusinessEntityHieararchy();
            // Clearing the twelve-week data makes the previous entity's look-back rows unavailable
            // after the switch.
            TwelveWeeksLookBackReportDataSetModelList = null;

            IsGenerateReportClicked = false;

            IsLoaderVisible = true;

            // On medium screens, picking an entity also opens the mobile reports view.
            if (isMediumScreen)
            {
                MobileReportsVisible = true;
            }
            IsLoaderVisible = false;
            applyButtonClass = "apply-button";

            SelectedBusinessEntityJourneyList = new List<ReportsJourneyModel>();
            selectedBusinessEntityId = treeItem.Id.ToString();
            Console.WriteLine("code is executing....");
            // If the entity has no entry in BusinessEntityList, selectedBusinessEntity is null and
            // the block below is skipped. In that case selectedJourneyId keeps the all-zero id.
            selectedBusinessEntity = BusinessEntityList.Where(x => x.Id == selectedBusinessEntityId).FirstOrDefault();

            reportsJourneyModelList = new List<ReportsJourneyModel>();
            selectedJourneyId = Guid.Empty.ToString();

            if (selectedBusinessEntity != null && selectedBusinessEntity.Id != Guid.Empty.ToString())
            {
                reportsJourneyModelList = GetReportsJourneys(selectedBusinessEntityId);
                BusinessEntityList.Find(x => x.Id.ToString() == treeItem.Id.ToString()).ListReportJourneys = reportsJourneyModelList;
                // GetReportsJourneys already filters by entity, so this FindAll copies the list
                // rather than narrowing it. The copy keeps the placeholder insert below out of
                // reportsJourneyModelList.
                SelectedBusinessEntityJourneyList = reportsJourneyModelList.FindAll(x => x.BusinessEntityId == selectedBusinessEntityId);

                // The localized placeholder at index 0 uses the all-zero id, which the journey and
                // date handlers treat as no journey selected.
                SelectedBusinessEntityJourneyList.Insert(0, new ReportsJourneyModel()
                { Id = Guid.Empty.ToString(), Name = localizer["select-journey"] });

                BusinessEntityList.Find(x => x.Id == treeItem.Id.ToString()).ListDirectJourneys = SelectedBusinessEntityJourneyList;

                // The list always holds at least the placeholder here, so the default selection is
                // the placeholder's id and name.
                selectedJourneyId = SelectedBusinessEntityJourneyList != null && SelectedBusinessEntityJourneyList.FirstOrDefault() != null ? SelectedBusinessEntityJourneyList.FirstOrDefault().Id : "";

                selectedJourneyName = SelectedBusinessEntityJourneyList != null && SelectedBusinessEntityJourneyList.FirstOrDefault() != null ? SelectedBusinessEntityJourneyList.FirstOrDefault().Name : "";
            }
            // Right after a tree pick, selectedJourneyId is the inserted placeholder, or the
            // all-zero id when the entity was not found, so the button starts disabled.
            IsApplyButtonEnabled = (Guid.Empty.ToString() == selectedJourneyId) ? false : true;
            // The handler runs from the tree as well as from OnInitializedAsync, so a re-render is
            // requested explicitly.
            StateHasChanged();
        }

        /// <summary>
        /// Puts the apply button back in its disabled state, resetting both the flag and the CSS
        /// class together.
        /// </summary>
        public  void SetDisableStyle()
        {
            IsApplyButtonEnabled = false;
            applyButtonClass = "apply-button";
        }
    }
}
