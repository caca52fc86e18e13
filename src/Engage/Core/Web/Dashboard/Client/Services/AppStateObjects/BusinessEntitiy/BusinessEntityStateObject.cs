/*
 * Holds the header logo URL of a business entity. The URL is fetched from the engagement API and
 * then announced through the base class's change notice.
 */
using Engage.Core.Data.Shared;
using Engage.ServiceFabric.Api.Client;
using Microsoft.AspNetCore.Components;

namespace Engage.Core.Web.Dashboard.Client.Services.AppStateObjects.BusinessEntitiy;

/// <summary>
/// The picked business entity's media.
/// </summary>
public class BusinessEntityStateObject : AppStateBase
{
    public string HeaderLogoUrl { get; private set; }

    public async Task SetHeaderLogoMedia(ComponentBase source, Guid businessEntityId)
    {
        // The call is tagged with the Engagement feature.
        HeaderLogoUrl = await SFBasicApi.Client.Engagement.GetHeaderLogoUrl(businessEntityId, new List<PlannedOutageFeature> { PlannedOutageFeature.Engagement });
        NotifyStateChanged(source, "Header Logo");
    }
}
