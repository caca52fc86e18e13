/*
 * Shows the journeys available for one business entity as cards, lets the user narrow them by a
 * title search, and opens a portal dialog for a chosen journey. On start the page picks an entity
 * and loads its journeys through PortalStateObject, which holds the loaded list. Search handlers
 * rebuild FilteredJourneys from JourneyList. The page subscribes to PortalStateObject.StateChanged
 * after the first load and unsubscribes in Dispose.
 */
using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard.Client.Components;
using Engage.Core.Web.Dashboard.Client.Components.Portal;
using Engage.Core.Web.Dashboard.Client.Extensions;
using Engage.Core.Web.Dashboard.Client.Globals;
using Engage.Core.Web.Dashboard.Client.Services;
using Engage.Core.Web.Dashboard.Client.Services.AppStateObjects;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using static Engage.Core.Web.Dashboard.Client.Components.EntityListView;
using static Engage.Core.Web.Dashboard.Client.Helpers.OutageHelper;

namespace Engage.Core.Web.Dashboard.Client.Pages;

[Authorize(Roles = "UI-Module:Engagement-Portal, Engage Super Admin, Engage Developer, Office User Admin")]
[Route("/engagement/portal")]
public partial class Portal : ComponentBase, IDisposable
{
    [CascadingParameter]
    public Components.Error Error { get; set; }

    [CascadingParameter]
    public DashboardWindowSize WindowSize { get; set; }

    [Inject]
    IStringLocalizer<EngageResource> localizer { get; set; }

    [Inject]
    private PortalStateObject PortalStateObject { get; set; }

    [Inject]
    public IEngageDataManager DataManager { get; set; }

    [Inject]
    private AppState AppState { get; set; }

    public PushPortalCampaignList JourneyList { get; set; } = new();

    public PushPortalCampaignList FilteredJourneys { get; set; } = new();

    public List<ReportDataSetModel> LstReportDataSetModel = [];

    public String SelectedParent { get; set; } = "";

    public PortalDialog PortalDialogRef { get; set; }

    public string FilteredValue { get; set; }

    public bool SearchValue { get; set; }

    public string SelectedChild { get; set; } = null;

    public bool SelectedChildHasChildren { get; set; }

    /// <summary>
    /// Recomputed by UpdateCard each time parameters are set, so it follows WindowSize.
    /// </summary>
    protected CardOrientation CardOrientation = CardOrientation.Horizontal;

    public TreeItem SelectedEntity { get; set; }

    public bool MobilePortalListVisible { get; set; } = false;

    private bool IsLoaderVisible { get; set; }

    private bool isSmallScreen { get; set; }

    private bool isMediumScreen { get; set; }

    private bool ReadOnly { get; set; }

    /// <summary>
    /// The active selection is set before the form is fetched by ChildCampaignId, so the dialog
    /// opens only once its form has loaded.
    /// </summary>
    private async Task OpenPortalDialog(PushPortalCampaignListItem journeySelection)
    {
        IsLoaderVisible = true;
        PortalStateObject.SetActiveJourneySelection(this, journeySelection);
        await PortalStateObject.GetPortalForm(this, journeySelection.ChildCampaignId);
        IsLoaderVisible = false;
        PortalDialogRef.Show();
        StateHasChanged();
    }

    /// <summary>
    /// Changes raised by this page are skipped because its own handlers already call
    /// StateHasChanged. InvokeAsync moves the re-render onto the renderer's context, since the
    /// event may fire from elsewhere.
    /// </summary>
    private async Task PortalForm_StateChanged(ComponentBase source, string property)
    {
        if (source != this)
        {
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// Adapts the async handler to the event's void-returning delegate.
    /// </summary>
    private async void PortalStateObject_StateChanged(ComponentBase source, string property) => await PortalForm_StateChanged(source, property);

    protected override async Task OnInitializedAsync()
    {
        ReadOnly = CheckForReadOnlyOutage(PlannedOutageFeature.Engagement);
        IsLoaderVisible = true;
        // With exactly one accessible location, that location is used as a leaf item with an empty
        // parent name. Otherwise the last tree selection in AppState is reused, and if that is
        // null no journeys load.
        if (AppState.CurrentAllUserInfo.AccessibleEntities.Where(m => m.Type == BusinessEntityType.Location).ToList().Count == 1)
        {
            var location = AppState.CurrentAllUserInfo.AccessibleEntities.First(m => m.Type == BusinessEntityType.Location);
            SelectedEntity = new TreeItem()
            {
                HasChildren = false,
                Id = location.Id,
                ParentId = location.Parent,
                ParentName = string.Empty,
                Text = location.Title
            };
        }
        else
        {
            SelectedEntity = AppState.SelectedEntityFromTreeview;
        }
        if (SelectedEntity != null)
        {
            await TreeItemSelectHandler(SelectedEntity); 
        }
        // Subscribed only after the initial load, so that load raises no re-render through this
        // handler.
        PortalStateObject.StateChanged += PortalStateObject_StateChanged;
        IsLoaderVisible = false;
    }

    protected override void OnParametersSet()
    {
        UpdateCard();
        base.OnParametersSet();
    }

    private void UpdateCard()
    {
        // Large gives horizontal cards; every other size gives vertical ones.
        CardOrientation = WindowSize == DashboardWindowSize.Large ? CardOrientation.Horizontal : CardOrientation.Vertical;
    }

    void IDisposable.Dispose() => PortalStateObject.StateChanged -= PortalStateObject_StateChanged;

    private void OpenMobilePortalListDialog() => MobilePortalListVisible = true;

    private void DialogCloseHandler() => MobilePortalListVisible = false;

    private async Task TreeItemSelectHandler(TreeItem entity)
    {
        IsLoaderVisible = true;
        // SetJourneyList fills PortalStateObject.JourneyList, and the page then keeps that same
        // list object.
        await PortalStateObject.SetJourneyList(this, entity.Id);
        JourneyList = PortalStateObject.JourneyList;
        // Refilled in place rather than reassigned, matching the other handlers.
        FilteredJourneys.List.Clear();
        FilteredJourneys.List.AddRange(JourneyList.List);

        if (isMediumScreen)
        {
            MobilePortalListVisible = true;
        }
        
        SelectedChild = entity.Text;
        SelectedChildHasChildren = entity.HasChildren;
        SelectedParent = entity.ParentName;
        // Stored in AppState so that reopening the page brings back this entity.
        AppState.SelectedEntityFromTreeview = entity;
        IsLoaderVisible = false;
        StateHasChanged();
    }

    private void SearchValueHandler(string value)
    {
        // An empty or null search restores the full list and turns the search flag off.
        if (string.IsNullOrEmpty(value))
        {
            FilteredJourneys.List.Clear();
            FilteredJourneys.List.AddRange(JourneyList.List);
            SearchValue = false;
        }
        else
        {
            // Unlike ChangeValues, this path leaves SearchValue and FilteredValue unchanged.
            LoadFilteredData(value);
        }
        StateHasChanged();
    }

    private void ClearSearchHandler()
    {
        // Re-reads the list from the state object before restoring the unfiltered view.
        JourneyList = PortalStateObject.JourneyList;
        FilteredJourneys.List.Clear();
        FilteredJourneys.List.AddRange(JourneyList.List);
        SearchValue = false;
        StateHasChanged();
    }

    public PushPortalCampaignList LoadFilteredData(string filter)
    {
        // Lowercases both sides for a case-insensitive substring match on the localized title. For
        // example, the filter "Spr" matches a title "Spring Promo".
        var newList = JourneyList.List.Where(c => c.GetLocalizedTitle().ToLower().Contains(filter.ToLower())).ToList();
        FilteredJourneys.List.Clear();
        FilteredJourneys.List.AddRange(newList);
        // Returns FilteredJourneys itself, not a new list.
        return FilteredJourneys;
    }

    private void ChangeValues(string input)
    {
        // Only null resets the list here. An empty string goes to LoadFilteredData, where
        // Contains("") is true, so every journey still matches but SearchValue becomes true.
        if (input is null)
        {
            // Refilled in place, so FilteredJourneys never shares JourneyList's instance.
            FilteredJourneys.List.Clear();
            FilteredJourneys.List.AddRange(JourneyList.List);
            SearchValue = false;
        }
        else
        {
            SearchValue = true;
            FilteredValue = input;
            // Assigns the same instance that LoadFilteredData already refilled.
            FilteredJourneys = LoadFilteredData(FilteredValue);
        }
        StateHasChanged();
    }
}
