/*
 * Numbers three window sizes from zero so they compare in size order.
 */
namespace Engage.Core.Web.Dashboard.Client.Globals
{
    public enum DashboardWindowSize
    {
        Small = 0,
        Medium = 1,
        Large = 2
    }
}
