/*
 * Shows a searchable, alphabetically ordered list of the property-type business entities the
 * current user can access, rendered only for authorized users. On initialization it subscribes to
 * the shared AppState change event and builds AllData from AppState's user info. Search input
 * narrows FilteredData by case-insensitive substring match on Text, and clearing the search
 * restores the full list. Clicking an item stores it in AppState as the selected entity and raises
 * TreeItemSelected. RebindTreeView reloads the list and reapplies the current filter, and Dispose
 * removes the event handler.
 */
using Engage.Blazor.Utilities;
using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard.Client.Services;
using Engage.Core.Web.Dashboard.Shared.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System.Net;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Telerik.Blazor.Components;

namespace Engage.Core.Web.Dashboard.Client.Components;

public class EntityListView : ComponentBase, IDisposable
{
    IList<TreeItem> AllData { get; set; } = new List<TreeItem>();
    IEnumerable<TreeItem> FilteredData { get; set; } = new List<TreeItem>();
    [Parameter] public EventCallback<TreeItem> TreeItemSelected { get; set; }
    [Inject] AppState AppState { get; set; }
    [Parameter] public TreeItem SelectedParent { get; set; }
    [Parameter] public string SelectedChild { get; set; }
    [Parameter] public TreeItem SelectedEntity { get; set; }
    public string FilteredValue { get; set; }
    [Inject] IStringLocalizer<EngageResource> localizer { get; set; }
    public bool SearchValue { get; set; }
    private IEnumerable<TreeItem> RootEntity { get; set; }
    /// <summary>
    /// The delegate is kept in a field so Dispose can unsubscribe this exact instance, because a
    /// new lambda would not match the one that was added.
    /// </summary>
    private Action<ComponentBase, string> stateChangedHandler;


    protected override async Task OnInitializedAsync()
    {
        stateChangedHandler = async (source, property) => await AppState_StateChanged(source, property);
        AppState.StateChanged += stateChangedHandler;
      
       AllData = await GetAllData();
        FilteredData = AllData;
    }

    private async Task AppState_StateChanged(ComponentBase source, string property)
    {
        // Skips the rerender when this component raised the change itself. InvokeAsync runs
        // StateHasChanged on the renderer's context, because the event may be raised from other
        // components.
        if (source != this)
        {
            await InvokeAsync(StateHasChanged);
        }
    }

    /// <summary>
    /// A null input resets to the full list. Any other string, including an empty one, sets
    /// SearchValue and filters; LoadFilteredData returns all of AllData for an empty string.
    /// </summary>
    private void ChangeValues(string input)
    {
        if (input == null)
        {
            FilteredData = AllData;
            SearchValue = false;
        }
        else
        {
            SearchValue = true;
            FilteredValue = input;
            FilteredData = LoadFilteredData(FilteredValue); 
        }
        StateHasChanged();
    }

    private void ClearSearch()
    {
        SearchValue = false;
        FilteredValue = null;
        // Passing null restores FilteredData to AllData and triggers the rerender.
        ChangeValues(null);
    }

    public IEnumerable<TreeItem> LoadFilteredData(string filter)
    {
        // Both sides are lower-cased, so the filter "tower" matches "East Tower". ToList captures
        // the matches at this moment.
        IEnumerable<TreeItem> sortedData = !string.IsNullOrEmpty(filter)
            ? AllData.Where(c => c.Text.ToLower().Contains(filter?.ToLower())).ToList()
            : AllData;
        // TreeItem does not override Equals, so Distinct removes only repeated references to the
        // same instance.
        return sortedData.Distinct();
    }
        

    public async Task ItemClicked(TreeItem node)
    {
        // Stays null when the node has no ParentId or when its parent is not in AllData, which
        // holds only property-type items.
        SelectedParent = AllData.FirstOrDefault(c => c.Id == node.ParentId);
        AppState.SelectedEntityFromTreeview = node;
        SelectedEntity = node;

        await TreeItemSelected.InvokeAsync(node);
    }

    //this method adds a TreeItem with the core business entity data
    async private Task<List<TreeItem>> GetAllData(bool isCurrentUserInfoNeeded = false)
    {
        List<TreeItem> entities = new List<TreeItem>();
        
        List<BusinessEntityDashboardView> data = new List<BusinessEntityDashboardView>();

        // Both branches read the same AccessibleEntities list. Only the rebind path awaits
        // TokenAuthUtilities.Login before reading it.
        if (isCurrentUserInfoNeeded)
        {
            await TokenAuthUtilities.Login();

            data = AppState.CurrentAllUserInfo.AccessibleEntities;
        }
        else
        {
            data = AppState.CurrentAllUserInfo.AccessibleEntities;
        }


        // Only Property entities become items. HasChildren and ParentName are still computed
        // against every accessible entity, and ParentName falls back to an empty string when no
        // parent is found.
        foreach (var entity in data.Where(m=>m.Type==BusinessEntityType.Property))
        {
            entities.Add(new TreeItem()
            {
                Id = entity.Id,
                Text = entity.Title,
                ParentId = entity.Parent,
                HasChildren = data.Any(m => m.Parent == entity.Id),
                ParentName=data.Where(m=>m.Id==entity.Parent).FirstOrDefault()?.Title??"",
            });
        }

        return entities;
    }

    /// <summary>
    /// 1. get the latest data including current user info(accessible)
    /// 2. Reapply the current filter
    /// 3. Rebind the tree view
    /// </summary>
    /// <returns></returns>
    public async Task RebindTreeView()
    {
        AllData = await GetAllData(true);
        // After a cleared search FilteredValue is null, so the full list comes back.
        FilteredData = LoadFilteredData(FilteredValue);
        StateHasChanged();
    }

    void IDisposable.Dispose()
    {
        AppState.StateChanged -= stateChangedHandler;


    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AuthorizeView>(0);
        // Content is supplied only for the Authorized state, so nothing is rendered for other
        // users.
        builder.AddAttribute(1, "Authorized", (RenderFragment<AuthenticationState>)(context => authorizedBuilder =>
        {
            authorizedBuilder.OpenElement(2, "div");
            authorizedBuilder.AddAttribute(3, "class", "listview__search mt-3 mx-2");
            authorizedBuilder.OpenComponent<SearchBar>(4);
            authorizedBuilder.AddAttribute(5, "SearchValueEntered", EventCallback.Factory.Create<string>(this, ChangeValues));
            authorizedBuilder.AddAttribute(6, "ClearSearchClick", EventCallback.Factory.Create(this, ClearSearch));
            authorizedBuilder.AddAttribute(7, "Placeholder", (string)localizer["search-entities"]);
            authorizedBuilder.CloseComponent();
            authorizedBuilder.CloseElement();
            authorizedBuilder.AddMarkupContent(8, "<hr class=\"mt-4\">");

            authorizedBuilder.OpenElement(9, "div");
            authorizedBuilder.AddAttribute(10, "class", "listview__div");

            authorizedBuilder.OpenComponent<TelerikListView<TreeItem>>(11);
            // Sorting happens at render time. With paging off, PageSize 2000 only affects the
            // component's own settings.
            authorizedBuilder.AddAttribute(12, "Data", FilteredData.OrderBy(e => e.Text));
            authorizedBuilder.AddAttribute(13, "Pageable", false);
            authorizedBuilder.AddAttribute(14, "PageSize", 2000);
            authorizedBuilder.AddAttribute(15, "Class", "listview__list");
            authorizedBuilder.AddAttribute(16, "Template", (RenderFragment<TreeItem>)(item => itemBuilder =>
            {
                itemBuilder.OpenElement(17, "div");
                itemBuilder.AddAttribute(18, "onclick", EventCallback.Factory.Create(this, () => ItemClicked(item)));

                string selectedClass = string.Empty;
                // Selection is compared by Id against AppState, so a reloaded item with the same
                // Id stays marked.
                if (AppState.SelectedEntityFromTreeview != null && item.Id == AppState.SelectedEntityFromTreeview.Id)
                {
                    selectedClass = "listview-item-selected";
                }

                // The selected class is applied only in this unfiltered branch.
                if (string.IsNullOrEmpty(FilteredValue))
                {
                    itemBuilder.OpenElement(19, "div");
                    itemBuilder.AddAttribute(20, "class", selectedClass);
                    itemBuilder.AddContent(21, item.Text);
                    itemBuilder.CloseElement();
                }
                else
                {
                    // The item text and the filter are HTML-encoded before ToHighlightedString,
                    // because its result is rendered as raw markup rather than as escaped text.
                    MarkupString highlighted = (MarkupString)EngageExtensions.ToHighlightedString(WebUtility.HtmlEncode(item.Text), WebUtility.HtmlEncode(FilteredValue));
                    itemBuilder.OpenElement(22, "p");
                    itemBuilder.AddAttribute(23, "style", "margin:0");
                    itemBuilder.AddContent(24, highlighted);
                    itemBuilder.CloseElement();
                }

                itemBuilder.CloseElement();
            }));
            authorizedBuilder.CloseComponent();

            // The empty-state message appears whenever the list is empty, whether because nothing
            // matched the filter or because there are no accessible property entities.
            if (FilteredData.Count() < 1)
            {
                authorizedBuilder.OpenElement(25, "div");
                authorizedBuilder.AddAttribute(26, "class", "text-center mt-3");
                authorizedBuilder.OpenElement(27, "h5");
                authorizedBuilder.AddContent(28, (string)localizer["no-results"]);
                authorizedBuilder.CloseElement();
                authorizedBuilder.OpenElement(30, "p");
                authorizedBuilder.AddContent(31, (string)localizer["no-results-sub"]);
                authorizedBuilder.CloseElement();
                authorizedBuilder.CloseElement();
            }

            authorizedBuilder.CloseElement();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// A flattened entity record used for display; ParentId and ParentName refer to the entity's
    /// parent in the accessible data.
    /// </summary>
    public class TreeItem
    {
        public Guid Id { get; set; }
        public string Text { get; set; }
        public Guid? ParentId { get; set; }
        public bool HasChildren { get; set; }
        public string ParentName { get; set; }
    }
}
