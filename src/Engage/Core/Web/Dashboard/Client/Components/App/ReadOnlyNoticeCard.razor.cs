/*
 * Blazor code-behind for a card that takes a planned outage record from its parent as a parameter
 * and has a string localizer injected.
 */
using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Engage.Core.Web.Dashboard.Client.Components.App;

public partial class ReadOnlyNoticeCard : ComponentBase
{
    [Parameter]
    public PlannedOutageRecord OutageRecord { get; set; }

    [Inject]
    private IStringLocalizer<EngageResource> localizer { get; set; }
}
