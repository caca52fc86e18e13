/*
 * List component that passes a selected journey item up to its parent through OnJourneySelected.
 */
using System.Threading.Tasks;
using Engage.Core.Web.Dashboard.Client.Extensions;
using Engage.Core.Data.Shared;
using Microsoft.AspNetCore.Components;

namespace Engage.Core.Web.Dashboard.Client.Components.Portal;

public partial class PortalJourneyList : ComponentBase
{
    [Parameter]
    public PushPortalCampaignList Journeys { get; set; }

    [Parameter]
    public EventCallback<PushPortalCampaignListItem> OnJourneySelected { get; set; }

    private bool Small { get; set; }
    private bool Medium { get; set; }

    /// <summary>
    /// Awaits the parent's callback, so the selection completes before this handler returns.
    /// </summary>
    private async Task JourneySelected(PushPortalCampaignListItem journey)
    {
        await OnJourneySelected.InvokeAsync(journey);
    }
}
