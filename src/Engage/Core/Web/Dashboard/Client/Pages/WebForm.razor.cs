/*
 * Shows a business unit's enabled journeys in a paged grid, filters them by localized title, and
 * shows a QR code for a journey's signup form. On load it picks a unit and runs
 * TreeItemSelectHandler, which fetches journeys through WebFormStateObject and campaign titles
 * through PortalStateObject at the same time. JourneyList holds the unit's enabled journeys, and
 * FilteredJourneys is the grid's data, refilled from it by the search handlers. GridTotal and the
 * pager text read from FilteredJourneys. Opening a journey fetches a QR image from the API and
 * shows it in WebFormDialogRef with explainer text in the user's language.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Engage.Blazor.Utilities;
using Engage.ServiceFabric.Api.Client;
using Engage.Core.Web.Dashboard.Client;
using Engage.Core.Web.Dashboard.Client.Components;
using static Engage.Core.Web.Dashboard.Client.Components.EntityListView;
using Engage.Core.Web.Dashboard.Client.Extensions;
using Engage.Core.Web.Dashboard.Client.Services;
using Engage.Core.Web.Dashboard.Client.Services.AppStateObjects;
using Engage.Core.Web.Dashboard.Client.Services.AppStateObjects.BusinessEntitiy;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard.Globals;
using static Engage.Core.Web.Dashboard.Globals.WebAssemblyGlobals;
using Telerik.Blazor.Components;
using System;
using Engage.Core.Web.Dashboard.Client.Components.WebForm;
using Engage.Core.Web.Dashboard.Client.Components.App;
using Engage.Core.Web.Dashboard.Client.Helpers;
using static Engage.Blazor.Utilities.WebAssemblyAppHelper;

namespace Engage.Core.Web.Dashboard.Client.Pages
{
    [Authorize(Roles = "UI-Module:Engagement-Webform, Engage Super Admin, Engage Developer, Office User Admin")]
    public partial class WebForm
    {
        #region State Injection
        [Inject] AppState AppState { get; set; }

        [Inject] WebFormStateObject WebFormStateObject { get; set; }
        #endregion

        [Inject]
        public IEngageDataManager DataManager { get; set; }

        [Inject] BusinessEntityStateObject BusinessEntityStateObject { get; set; }
        [Inject] PortalStateObject PortalStateObject { get; set; }

        public string SelectedChild { get; set; }
        public bool SelectedChildHasChildren { get; set; }
        public string SelectedParent { get; set; } = "";
        private TelerikGrid<ChildJourney> GridRef { get; set; }

        private bool IsLoaderVisible { get; set; }

        public string FilteredValue { get; set; }

        public bool SearchValue { get; set; }

        /// <summary>
        /// Grid data. The handlers below only clear and refill this list and never reassign it.
        /// </summary>
        public List<ChildJourney> FilteredJourneys { get; set; } = new List<ChildJourney>();
        /// <summary>
        /// Enabled journeys of the selected unit. Each search filters from this list.
        /// </summary>
        public List<ChildJourney> JourneyList { get; set; } = new List<ChildJourney>();
        /// <summary>
        /// Starts with an empty list, so GetTitle and the search can run before any portal data has
        /// loaded.
        /// </summary>
        public PushPortalCampaignList PushPortalItems { get; set; } = new PushPortalCampaignList { List = new List<PushPortalCampaignListItem>() };
        public WebFormDialog WebFormDialogRef { get; set; }
        public BusinessEntityDashboardView CurrentEntity { get; set; }
        public int TotalDisplayedJourneys { get; set; }
        private bool isMobile { get; set; }
        private int GridTotal
        {
            // Counts the filtered rows, not every journey, so the pager total shrinks while a
            // filter is active.
            get { return FilteredJourneys.Count; }
        }
        private string GridPagerInfo
        {
            // Pager text computed from GridPage and GridPageSize (6). Page 2 gives "7 - 12 of N";
            // the upper bound is clamped, so the last page of 8 items reads "7 - 8 of 8".
            get { return $"{((GridPage - 1) * GridPageSize)+1} - {Math.Min(GridPage * GridPageSize, GridTotal)} of {GridTotal.ToString("n0")} {this.localizer["journeys"]}"; }
        }

        private int GridPage { get; set; } = 1;
        private int GridPageSize { get; set; } = 6;

        [Inject] IStringLocalizer<EngageResource> localizer { get; set; }

        public bool MobileQRListVisible { get; set; }
        private bool isSmallScreen { get; set; }
        private bool isMediumScreen { get; set; }
        public TreeItem SelectedEntity { get; set; }
        public string ExplainerText { get; set; }

        public string ImageUrl { get; set; }

        public string baseURL { get; } = AppConfig.ApiRootUrl;

        public bool ReadOnly { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // Read-only mode comes from a planned outage check for the Engagement feature.
            ReadOnly = OutageHelper.CheckForReadOnlyOutage(PlannedOutageFeature.Engagement);

            // When exactly one child entity is accessible, it is selected automatically with an
            // empty parent name. With zero or several, the selection remembered in AppState is
            // used, and if that is null no journeys are loaded.
            if (AppState.CurrentAllUserInfo.AccessibleEntities.Where(m => m.Type == BusinessEntityType.Child).ToList().Count == 1)
            {
                var entity = AppState.CurrentAllUserInfo.AccessibleEntities.Where(m => m.Type == BusinessEntityType.Child).ToList().First();
                SelectedEntity = new TreeItem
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
            {
                await TreeItemSelectHandler(SelectedEntity);
            } 

            // CurrentEntity is set only inside TreeItemSelectHandler, which already requests the
            // header logo for the same id.
            if (CurrentEntity != null)
            {
                await BusinessEntityStateObject.SetHeaderLogoMedia(this, CurrentEntity.Id);
            }

            // An empty search copies all of JourneyList into the grid data.
            SearchValueHandler(string.Empty);
        }

        protected override void OnParametersSet()
        {
            base.OnParametersSet();
            // Blazor calls this after initialization finishes and on every later parameter update,
            // so each update drops any active filter.
            SearchValueHandler(string.Empty);
        }

        private async System.Threading.Tasks.Task TreeItemSelectHandler(TreeItem entity)
        {
            IsLoaderVisible = true;
            JourneyList = new List<ChildJourney>();
            AppState.SelectedEntityFromTreeview = entity;
            // The portal request starts before the web form load is awaited, so both run
            // concurrently. It is awaited afterwards.
            var portalTask = PortalStateObject.SetJourneyList(this, entity.Id);

            await WebFormStateObject.SetJourneyList(this, entity.Id);
            await portalTask;
            // The portal campaign list supplies the titles that GetTitle shows and that the search
            // matches against.
            PushPortalItems = PortalStateObject.JourneyList;

            // Disabled journeys are dropped here and never reach the grid or the search.
            JourneyList = WebFormStateObject.JourneyList.Where(m => m.IsEnabled).ToList();

            // The selected id is looked up among the user's accessible entities.
            CurrentEntity = AppState.CurrentAllUserInfo.AccessibleEntities.Where(e => e.Id == (entity.Id)).FirstOrDefault();

            await BusinessEntityStateObject.SetHeaderLogoMedia(this, CurrentEntity.Id);

            FilteredJourneys.Clear();
            FilteredJourneys.AddRange(JourneyList);
            TotalDisplayedJourneys = FilteredJourneys.Count();

            IsLoaderVisible = false;

            // On medium screens the mobile QR list opens once loading finishes, and
            // WindowCloseHandler closes it again.
            if (isMediumScreen)
            {
                MobileQRListVisible = true;
            }

            // Header labels come straight from the tree item that was selected.
            SelectedChild = entity.Text;
            SelectedChildHasChildren = entity.HasChildren;
            SelectedParent = entity.ParentName;

            StateHasChanged();
        }

        /// <summary>
        /// Returns the localized title of the portal campaign whose ChildCampaignId equals the
        /// journey id. The result is null when no campaign matches or the list is missing.
        /// </summary>
        private string GetTitle(ChildJourney childJourney) => PushPortalItems?.List?.FirstOrDefault(m => m.ChildCampaignId == childJourney.Id)?.GetLocalizedTitle();
        
        private void SearchValueHandler(string value)
        {
            // A null or empty value restores every journey and clears SearchValue. Any other value
            // filters the list, and this method does not set SearchValue to true.
            if (String.IsNullOrEmpty(value))
            {
                FilteredJourneys.Clear();
                FilteredJourneys.AddRange(JourneyList);
                TotalDisplayedJourneys = FilteredJourneys.Count();
                SearchValue = false;
            }
            else
            {
                LoadFilteredData(value);
            }

            // GridRef is null until the grid has rendered, hence the null-conditional call.
            GridRef?.Rebind();
            StateHasChanged();
        }

        /// <summary>
        /// Unlike an empty search, this refetches journeys from the API; as on a unit pick, only
        /// enabled ones are listed.
        /// </summary>
        private async Task ClearSearchHandler()
        {
            // Uses CurrentEntity, so a unit must have been selected first.
            JourneyList = (await DataManager.GetJourneysByBusinessEntityId(CurrentEntity.Id, PlannedOutageFeature.Engagement)).Where(m => m.IsEnabled).ToList();
            FilteredJourneys.Clear();
            FilteredJourneys.AddRange(JourneyList);
            TotalDisplayedJourneys = FilteredJourneys.Count();
            SearchValue = false;
            GridRef?.Rebind();
            StateHasChanged();
        }

        public List<ChildJourney> LoadFilteredData(string filter)
        {
            // Case-insensitive substring match on the title: the filter "house" matches "Open
            // House". Journeys without a title never match.
            var filtered = JourneyList.Where(c => GetTitle(c)?.ToLower().Contains(filter.ToLower()) == true).ToList();

            FilteredJourneys.Clear();
            FilteredJourneys.AddRange(filtered);
            TotalDisplayedJourneys = FilteredJourneys.Count();

            // Returns the shared FilteredJourneys instance, not a copy.
            return FilteredJourneys;
        }

        private async Task OpenWebFormDialog(ChildJourney args)
        {
            ChildJourney selectedJourney = args;
            IsLoaderVisible = true;
            // Sets the active journey first, because the explainer text below is read from
            // WebFormStateObject.ActiveJourneySelection.
            await WebFormStateObject.SetActiveQRJourneySelection(this, selectedJourney);

            // The signup address is the blob storage root plus "/signup/" plus the form id. It is
            // URL-encoded so it can travel as the url query parameter of the QR endpoint.
            var encodedQuery = System.Web.HttpUtility.UrlEncode(WebAssemblyGlobals.BlobStorageRoot + @"/signup/" + selectedJourney.RecipientSignupFormId);
            string url = baseURL + @"/api/QR/GenerateURL?url=" + encodedQuery;
            var client = await SFBasicApi.Client.GetClientWithBearerToken();
            var response = await client.GetAsync(url);
            // The response bytes are base64-encoded into a data URL labeled image/jpeg, which the
            // dialog shows through ImageUrl.
            var responseContentBytes = await response.Content.ReadAsByteArrayAsync();
            var base64 = System.Convert.ToBase64String(responseContentBytes);
            ImageUrl = string.Format("data:image/jpeg;base64,{0}", base64);
            IsLoaderVisible = false;
            StateHasChanged();
            // The dialog opens before ExplainerText is assigned, so the second StateHasChanged
            // below is what renders the text.
            WebFormDialogRef.Show();
            
            // Uses the entry for the user's current language; without one there is no explainer
            // text.
            ExplainerText = WebFormStateObject.ActiveJourneySelection.LocalizationData.Where(m => m.Language == WebAssemblyAppHelper.CurrentUserLanguage).FirstOrDefault()
                ?.DigitalCardExplainerText;
            
            StateHasChanged();
        }

        private void WindowCloseHandler()
        {
            // Hides the mobile QR list that TreeItemSelectHandler opened on medium screens.
            MobileQRListVisible = false;
        }
    }
}
