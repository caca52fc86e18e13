/*
 * Holds client-side dashboard state: user info read live from a static helper, the tree selection,
 * a language choice and planned-outage records. Refreshing outages replaces the list, then raises
 * StateChanged with the calling component and a label so subscribers can react.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Engage.Core.Data.Shared;
using static Engage.Core.Web.Dashboard.Client.Components.EntityListView;
using Microsoft.AspNetCore.Components;

namespace Engage.Core.Web.Dashboard.Client.Services {
    public class AppState : AppStateBase {
        public SFUserView CurrentAllUserInfo => Blazor.Utilities.WebAssemblyAppHelper.UserInfo;
        public SFUser CurrentUser => CurrentAllUserInfo?.User;
        /// <summary>
        /// Falls back to a fresh empty view when no user info exists, so callers get a non-null
        /// value; each such read builds a new instance.
        /// </summary>
        public BusinessEntityDashboardView CurrentUserAccount => CurrentAllUserInfo?.AccountEntity ?? new BusinessEntityDashboardView();
        public TreeItem SelectedEntityFromTreeview { get; set; }
        /// <summary>
        /// Starts empty so reads before the first fetch see no outages instead of null.
        /// </summary>
        public List<PlannedOutageRecord> ActivePlannedOutageRecords { get; private set; } = new List<PlannedOutageRecord>();
        public LocalizationLanguageCode? CurrentLocalizationLanguageCode = null;

        public AppState(IEngageDataManager dataManager) {
            _dataManager = dataManager;
        }

        public async Task SetActivePlannedOutageRecordsAsync(ComponentBase source) {
            ActivePlannedOutageRecords = await _dataManager.GetActivePlannedOutageRecords();
            // Raised only after the assignment, so handlers read the new list.
            NotifyStateChanged(source, "SetActivePlannedOutageRecords");
        }

        private readonly IEngageDataManager _dataManager;
    }

    public class AppStateBase {
        public event Action<ComponentBase, string> StateChanged;

        public void NotifyStateChanged(ComponentBase source, string property) {
            // With no subscribers the call does nothing.
            StateChanged?.Invoke(source, property);
        }
    }
}
