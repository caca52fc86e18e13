/*
 * Numbers axis modes from one, so the default value zero matches no mode.
 */
namespace Engage.Core.Web.Dashboard.Client.Globals
{
    public enum ReportsXAxisMode
    {
        Day = 1,
        Month = 2,
        Year = 3
    }
}
