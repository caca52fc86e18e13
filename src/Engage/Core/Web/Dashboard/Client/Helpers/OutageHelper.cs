using Engage.Core.Data.Shared;
using Engage.Blazor.Utilities;
using System;
using System.Threading.Tasks;

namespace Engage.Core.Web.Dashboard.Client.Helpers
{
    /// <summary>
    /// A helper class that provides functionality for disabling application functionality or logging the
    /// user out of the application given that a planned outage is taking place
    /// </summary>
    public static class OutageHelper
    {
        public static PlannedOutageRecord EngagementReadOnlyRecord { get; set; }
        public static PlannedOutageRecord ReportsReadOnlyRecord { get; set; }

        /// <summary>
        /// Checks if the user is in an outage where the user needs to be logged out given that a planned
        /// outage is ongoing.
        /// </summary>
        public static async Task CheckForCompleteLockoutOutage()
        {
            // If the lockout outage has already begun, log the user out
            if (AppStateHelper.AppState.ActivePlannedOutageRecords.Find(r =>
                    r.Type == PlannedOutageType.Lockout && DateTime.Now > r.Starts) != null)
            {
                // Any lockout whose start time has passed logs the user out, whatever its Feature.
                // Only the start time is compared here.
                await TokenAuthUtilities.Logout();
            }
        }

        /// <summary>
        /// Returns true only when a started read-only outage exists for the given module, and any
        /// other feature value returns false. Both static record properties are refreshed on every
        /// call, whichever module is passed.
        /// </summary>
        public static bool CheckForReadOnlyOutage(PlannedOutageFeature module)
        {

            // Find the read-only outages that have already begun
            var engagementOutageRecord = AppStateHelper.AppState.ActivePlannedOutageRecords.Find(r =>
                    r.Feature == PlannedOutageFeature.Engagement &&
                    r.Type == PlannedOutageType.ReadOnly && DateTime.Now > r.Starts);
            // This is assigned even when null, so a record that is no longer found clears the
            // earlier value.
            EngagementReadOnlyRecord = engagementOutageRecord;

            var reportsOutageRecord = AppStateHelper.AppState.ActivePlannedOutageRecords.Find(r =>
                    r.Feature == PlannedOutageFeature.ReportsPage &&
                    r.Type == PlannedOutageType.ReadOnly && DateTime.Now > r.Starts);
            ReportsReadOnlyRecord = reportsOutageRecord;

            // Each module checks only its own record, so a reports outage never makes Engagement
            // read-only.
            if (module == PlannedOutageFeature.ReportsPage && reportsOutageRecord != null)
            {
                return true;
            }

            if (module == PlannedOutageFeature.Engagement &&
                engagementOutageRecord != null)
            {
                return true;
            }

            return false;
        }
    }
}
