/*
 * Shows one business entity's recipient report for a chosen month, loaded through
 * ReportsStateObject and displayed in a Telerik grid as one parent row per subscriber, plus child
 * rows when a subscriber has several records. Start-up, tree selection and date changes all lead
 * to GetAndSetReportData. That method refreshes IndividualRecipientReports (the full set), resets
 * FilteredReports to it, and rebuilds JourneyOptions, ParentList and ChildList. Search,
 * start-method and journey handlers each narrow FilteredReports from the full set, rebuild the
 * lists and then expand or collapse the grid hierarchy through GridRef. Handlers that touch
 * GridRef assume the grid has already rendered.
 */
using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard;
using Engage.Core.Web.Dashboard.Client.Components;
using Engage.Core.Web.Dashboard.Client.Components.App;
using static Engage.Core.Web.Dashboard.Client.Components.EntityListView;
using Engage.Core.Web.Dashboard.Client.Helpers;
using Engage.Core.Web.Dashboard.Client.Repository;
using Engage.Core.Web.Dashboard.Client.Services;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Engage.Core.Web.Dashboard.Client.Services.AppStateObjects.Reports;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using System.ComponentModel;
using System.Numerics;
using Microsoft.AspNetCore.Authorization;
using Telerik.Blazor.Components;
using Telerik.DataSource;

namespace Engage.Core.Web.Dashboard.Client.Pages
{
    [Route("/recipient-reports")]
    [Route("/engagement/recipient-reports")]
    [Authorize(Roles = "UI-Module:Engagement-Reports-Recipient, Engage Super Admin, Engage Developer")]
    public partial class RecipientReports : ComponentBase
    {
        #region Properties

        private readonly IGenericRepository _genericRepository;

        public string SelectedParent { get; set; } = "";
        public List<IndividualRecipientReportItem> IndividualRecipientReports { get; set; } = new List<IndividualRecipientReportItem>();
        public List<IndividualRecipientReportItem> FilteredReports { get; set; } = new List<IndividualRecipientReportItem>();
        public List<IndividualRecipientReportItem> ParentList { get; set; } = new List<IndividualRecipientReportItem>();
        public List<IndividualRecipientReportItem> ChildList { get; set; } = new List<IndividualRecipientReportItem>();
        /// <summary>
        /// Enum.GetValues returns values ordered by their underlying number, so Skip(1) drops the
        /// lowest one and it is never offered as a start-method choice.
        /// </summary>
        public List<JourneyEntryMethod> StartMethodOptions = Enum.GetValues<JourneyEntryMethod>().Skip(1).ToList();
        public List<string> JourneyOptions { get; set; } = new List<string>();
        private int GridPage { get; set; } = 1;

        public string MaskWidth = "45px";

        public string NameWidth = "120px";

        public string PhoneWidth = "130px";

        public string StartMethodWidth = "120px";

        public string DateWidth = "120px";

        public string JourneyWidth = "180px";
    
        public string EpisodesWidth = "92px";

        [Inject] AppState AppState { get; set; }
        [Inject] ReportsStateObject ReportsStateObject { get; set; }

        /// <summary>
        /// Only Month and Year are read from this value, so the day and time have no effect on
        /// which report is loaded.
        /// </summary>
        private DateTime SelectedDate { get; set; } = DateTime.Now;
        public string SelectedChild { get; set; }
        public bool SelectedChildHasChildren { get; set; }
        private TelerikGrid<IndividualRecipientReportItem> GridRef { get; set; }
        public JourneyEntryMethod SelectedStartMethod { get; set; }
        public string SelectedJourney { get; set; }
        public bool RecipientInfoIsMasked { get; set; } = true;
        private bool IsLoaderVisible { get; set; }

        /// <summary>
        /// Keyed by TraceId; an entry is true while ToggleMaskedInfo is awaiting unmasked data for
        /// that row and false once it finishes.
        /// </summary>
        private Dictionary<Guid, bool> loadingStates = new Dictionary<Guid, bool>();

        #endregion

        #region EntityListView

        [Inject] IStringLocalizer<EngageResource> localizer { get; set; }
        public BusinessEntityDashboardView CurrentEntity { get; set; }

        #endregion

        #region Mobile View

        private bool isMediumScreen { get; set; }

        public TreeItem SelectedEntity { get; set; }

        private bool isSmallScreen { get; set; }

        #endregion

        #region Outage Readonly

        private bool ReadOnly { get; set; }

        #endregion

        /// <summary>
        /// If the user can reach exactly one Community entity, it is used directly; otherwise the
        /// tree view's current selection is used. No data is loaded if neither gives an entity.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            IsLoaderVisible = true;

            ReadOnly = OutageHelper.CheckForReadOnlyOutage(PlannedOutageFeature.EngagementReports);

            if (AppState.CurrentAllUserInfo.AccessibleEntities.Where(m => m.Type == BusinessEntityType.Community).ToList().Count == 1)
            {
                var entity = AppState.CurrentAllUserInfo.AccessibleEntities.First(m => m.Type == BusinessEntityType.Community);

                SelectedEntity = new TreeItem()
                {
                    HasChildren = false,
                    Id = entity.Id,
                    ParentId = entity.Parent,
                    ParentName = string.Empty,
                    Text = entity.Title,
                };
            }
            else
            {
                SelectedEntity = AppState.SelectedEntityFromTreeview;

            }

            if (SelectedEntity != null)
                await TreeItemSelectHandler(SelectedEntity);

            IsLoaderVisible = false;
        }

        #region Individual Reports

        /// <summary>
        /// Works on the ParentList row with the same TraceId and switches its name and phone
        /// between masked and unmasked forms. RecipientInfoIsMasked is a single page-wide flag that
        /// flips on every call, whichever row was toggled.
        /// </summary>
        public async Task ToggleMaskedInfo(IndividualRecipientReportItem item)
        {
            loadingStates[item.TraceId] = true;

            var row = ParentList.FirstOrDefault(x => x.TraceId == item.TraceId);

            if (row.FirstName == "****")
            {
                try
                {
                    // Direct-entry rows get the localized "not-provided" text instead of a server
                    // lookup.
                    if (row.EntryMethod == JourneyEntryMethod.Direct)
                    {
                        row.FirstName = localizer["not-provided"];
                    }
                    else
                    {
                        row.FirstName = await ReportsStateObject.GetUnmaskedFirstName(this, item.TraceId);
                    }
                    
                }
                catch
                {
                    // Any failure leaves the name as "not-provided" rather than "****", so the
                    // next toggle on this row masks it again.
                    row.FirstName = localizer["not-provided"];
                }
            }
            else
            {
                row.FirstName = "****";
            }

            // The row's state is inferred from the string length: six characters means masked,
            // twelve means unmasked, and any other length is left unchanged.
            if (row.PhoneNumber.Length == 6)// masked
            {
                try
                {
                    row.PhoneNumber = await ReportsStateObject.GetUnmaskedPhoneNumber(this, item.TraceId);
                }
                catch
                {
                    row.PhoneNumber = localizer["not-provided"];
                }
            }
            else if (row.PhoneNumber.Length == 12) // unmasked
            {
                var phone = row.PhoneNumber;
                // Masking keeps only the last six characters, e.g. "abcdefghijkl" becomes
                // "ghijkl", which the length-6 check above then treats as masked.
                row.PhoneNumber = phone.Substring(phone.Length - 6);
            }



            RecipientInfoIsMasked = !RecipientInfoIsMasked;

            loadingStates[item.TraceId] = false;

            StateHasChanged();
        }

        private async Task OnGridStateInit(GridStateEventArgs<IndividualRecipientReportItem> args)
        {
            // The grid starts out grouped by EntryMethod.
            args.GridState.GroupDescriptors.Add(new GroupDescriptor { Member = "EntryMethod", MemberType = typeof(JourneyEntryMethod) });
        }
        /// <summary>
        /// Resolves CurrentEntity by Id from the user's accessible entities. The entity must be
        /// among them, or CurrentEntity is null and reading its Id throws.
        /// </summary>
        private async Task TreeItemSelectHandler(TreeItem entity)
        {
            IsLoaderVisible = true;

            SelectedChild = entity.Text;
            SelectedChildHasChildren = entity.HasChildren;
            SelectedParent = entity.ParentName;

            CurrentEntity = AppState.CurrentAllUserInfo.AccessibleEntities.Where(e => e.Id == entity.Id).FirstOrDefault();

            await GetAndSetReportData(CurrentEntity.Id);
            StateHasChanged();

            IsLoaderVisible = false;
        }

        private async Task DateSelectHandler(DateTime date)
        {
            SelectedDate = date;

            await GetAndSetReportData(CurrentEntity.Id);
            // Rebind makes the grid pick up the newly loaded lists.
            GridRef.Rebind();

            StateHasChanged();
        }
        /// <summary>
        /// Fetches data for the selected month and year into ReportsStateObject, then copies it
        /// into this page's state.
        /// </summary>
        private async Task GetAndSetReportData(Guid entityId)
        {
            IsLoaderVisible = true;

            int month = SelectedDate.Month;
            int year = SelectedDate.Year;


            await ReportsStateObject.GetIndividualRecipientReportData(this, entityId, month, year);

            IndividualRecipientReports = ReportsStateObject.IndividualRecipientReports;

            // Both properties now reference the same list, which discards any active filter or
            // search.
            FilteredReports = IndividualRecipientReports;

            await SetJourneyOptions();

            await CreateParentAndChildLists();

            IsLoaderVisible = false;
        }

        /// <summary>
        /// Groups FilteredReports by SubscriberId. For example, a subscriber with two rows of 2 and
        /// 3 episodes at 40 and 60 percent becomes one parent row with 5 episodes and 50 percent.
        /// All other fields of that parent come from the subscriber's first row.
        /// </summary>
        private async Task CreateParentAndChildLists()
        {
            ParentList = new List<IndividualRecipientReportItem>();
            ChildList = new List<IndividualRecipientReportItem>();

            var grouped = FilteredReports.GroupBy(item => item.SubscriberId);

            foreach (var group in grouped)
            {
                var parent = new IndividualRecipientReportItem()
                {
                    FirstName = group.First().FirstName, // if there is a FirstName, this is present on all other rows.
                    PhoneNumber = group.First().PhoneNumber, // if there is a PhoneNumber, this is present on all other rows.
                    NumberOfEpisodes = group.Sum(item => item.NumberOfEpisodes),
                    PercentComplete = group.Average(item => item.PercentComplete),
                    CreatedDate = group.First().CreatedDate,
                    EntryMethod = group.First().EntryMethod,
                    BusinessEntityId = group.First().BusinessEntityId,
                    ChildJourneyId = group.First().ChildJourneyId,
                    JourneyName = group.First().JourneyName,
                    Language = group.First().Language,
                    SubscriberId = group.First().SubscriberId,
                    TraceId = group.First().TraceId,
                };

                ParentList.Add(parent);

                // Single-record subscribers add no children, so they show only their parent row.
                if (group.Count() > 1)
                    ChildList.AddRange(group);

            }
        }

        /// <summary>
        /// Collects each distinct JourneyName in FilteredReports and sorts the names
        /// alphabetically. Callers run it right after FilteredReports is reset to the full set.
        /// </summary>
        private async Task SetJourneyOptions()
        {
            JourneyOptions = new List<string>();
            var journeys = FilteredReports.GroupBy(item => item.JourneyName);
            foreach (var journey in journeys)
            {
                JourneyOptions.Add(journey.First().JourneyName);
            }

            JourneyOptions.Sort();
        }

        private void OnRowRenderHandler(GridRowRenderEventArgs args)
        {
            var item = args.Item as IndividualRecipientReportItem;

            // A row gets the "no-children" CSS class when its subscriber contributed nothing to
            // ChildList.
            bool isLastRow = !ChildList.Any(x => x.SubscriberId == item.SubscriberId);

            args.Class = isLastRow ? "no-children" : "";
        }

        private string GetDescription(JourneyEntryMethod method)
        {

            // Reads the enum field's DescriptionAttribute through reflection and falls back to the
            // member name when none is present.
            var attributes = typeof(JourneyEntryMethod).GetField(method.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;

            if (attributes == null) return method.ToString();
            return attributes.Description;
        }

        // searches all fields
        private async Task SearchValueHandler(string value)
        {
            // An empty search restores the full set and collapses every expanded row.
            if (string.IsNullOrEmpty(value) == true)
            {
                FilteredReports = IndividualRecipientReports;
                await CreateParentAndChildLists();
                await CollapseHierarchy();
            }
            else
            {
                FilteredReports = await LoadFilteredData(value);
                await CreateParentAndChildLists(); // for the child row (if there is one).

                // Rows are expanded only when the search matched something, so the matching child
                // rows become visible.
                if (FilteredReports.Count>0)
                    await ExpandHierarchy();
            }

            StateHasChanged();
        }

        /// <summary>
        /// Clears the search by reloading the month's data from the server rather than by restoring
        /// the cached list.
        /// </summary>
        private async Task ClearSearchHandler()
        {
            await GetAndSetReportData(CurrentEntity.Id);
            await CollapseHierarchy();
            GridRef.Rebind();

            StateHasChanged();
        }


        private async Task OnRowClickHandler(GridRowClickEventArgs args)
        {

        }

        private async Task ExpandHierarchy()
        {
            var state = GridRef.GetState();
            // Marking every parent row as expanded opens the child rows of every subscriber at
            // once.
            state.ExpandedItems = ParentList;
            await GridRef.SetStateAsync(state);
        }

        private async Task CollapseHierarchy()
        {
            var state = GridRef.GetState();
            // A null expanded set collapses every row.
            state.ExpandedItems = null;
            await GridRef.SetStateAsync(state);
        }

        /// <summary>
        /// Keeps rows where any of six fields contains the filter as a case-insensitive substring.
        /// It always searches the full set, so start-method or journey filters are not combined
        /// with it. For example, "dir" matches an EntryMethod of Direct. CreatedDate is compared
        /// using its culture-dependent ToString text.
        /// </summary>
        public async Task<List<IndividualRecipientReportItem>> LoadFilteredData(string filter)
        {
            string newFilter = filter.ToLower();

            var filteredData = IndividualRecipientReports
                .Where(c =>
                (
                c.FirstName.ToLower().Contains(newFilter) ||
                c.JourneyName.ToLower().Contains(newFilter) ||
                c.EntryMethod.ToString().ToLower().Contains(newFilter) ||
                c.CreatedDate.ToString().ToLower().Contains(newFilter) ||
                c.NumberOfEpisodes.ToString().ToLower().Contains(newFilter) ||
                c.PhoneNumber.ToLower().Contains(newFilter)
                )
                )
                .ToList();

            await ExpandHierarchy();

            return filteredData;
        }

        public async Task FilterByStartMethod(JourneyEntryMethod method)
        {

            SelectedStartMethod = method;

            // The result is built from the full set, so this filter replaces any journey filter
            // instead of combining with it. JourneyOptions is left unchanged.
            FilteredReports = IndividualRecipientReports.Where(c => c.EntryMethod.Equals(method)).ToList();

            await CreateParentAndChildLists();

            await ExpandHierarchy();

            StateHasChanged();

        }
        public async Task FilterByJourney(string journey)
        {
            // Compares journey names exactly and case-sensitively.
            FilteredReports = IndividualRecipientReports.Where(c => c.JourneyName.Equals(journey)).ToList();

            SelectedJourney = journey;

            await CreateParentAndChildLists();

            await ExpandHierarchy();

            StateHasChanged();

        }

        public async Task ClearFilters()
        {
            // Setting the start method to default returns it to the enum's zero value.
            SelectedStartMethod = default;
            SelectedJourney = null;

            // ClearSearchHandler reloads the data and collapses the grid. The following call then
            // loads the month's data once more and rebinds the grid.
            await ClearSearchHandler();

            await GetAndSetReportData(CurrentEntity.Id);
            GridRef.Rebind();

            StateHasChanged();

        }

        #endregion

    }
}
