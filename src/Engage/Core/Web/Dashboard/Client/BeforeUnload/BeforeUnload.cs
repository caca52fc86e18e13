namespace Engage.Core.Web.Dashboard.Client.BeforeUnload
{
    /// <summary>
    /// The app-wide service for the browser's before-unload confirmation, registered by
    /// AddBeforeUnload. No page asks for the confirmation yet, so it holds nothing.
    /// </summary>
    public class BeforeUnload
    {
    }
}
