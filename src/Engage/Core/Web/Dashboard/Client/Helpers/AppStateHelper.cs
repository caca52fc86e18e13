using Engage.Core.Web.Dashboard.Client.Repository;
using Engage.Core.Web.Dashboard.Client.Services;

namespace Engage.Core.Web.Dashboard.Client.Helpers
{
    /// <summary>
    /// Provides singleton like behaviour for the AppState script-level object for
    /// use in static classes that cannot inject the AppState object
    /// </summary>
    public static class AppStateHelper
    {
        /// <summary>
        /// Created once per app run, and every static caller reads this same instance and its
        /// ActivePlannedOutageRecords.
        /// </summary>
        public static AppState AppState { get; private set; }

        // Static constructor is called at most one time, before any
        // instance constructor is invoked or member is accessed.
        static AppStateHelper()
        {
            AppState = new AppState(new EngageDataManager(new SFGenericRepository()));
        }
    }
}
