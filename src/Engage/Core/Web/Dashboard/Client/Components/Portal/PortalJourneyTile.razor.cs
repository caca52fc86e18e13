/*
 * Tile for one journey; selecting it hands the bound Journey item to the parent through the
 * JourneySelected callback.
 */
using System.Threading.Tasks;
using Engage.Core.Web.Dashboard.Client.Extensions;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Engage.Core.Data.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Engage.Core.Web.Dashboard.Client.Components.Portal;

public partial class PortalJourneyTile : ComponentBase
{
    [Inject]
    private IStringLocalizer<EngageResource> localizer { get; set; }

    [Parameter]
    public PushPortalCampaignListItem Journey { get; set; }
    
    [Parameter]
    public EventCallback<PushPortalCampaignListItem> JourneySelected { get; set; }
    
    private bool Small { get; set; }
    private bool Medium { get; set; }

    /// <summary>
    /// Passes the tile's own Journey parameter, so the parent receives the same item it bound to
    /// this tile.
    /// </summary>
    public async Task JourneySelectHandler()
    {
        await JourneySelected.InvokeAsync(Journey);
    }
}
