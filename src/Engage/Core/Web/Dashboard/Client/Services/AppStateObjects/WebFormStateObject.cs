/*
 * Keeps a business entity's child journeys and the journey picked for its QR code, raising a
 * change notice after each update.
 */
using Engage.Core.Data.Shared;
using Microsoft.AspNetCore.Components;

namespace Engage.Core.Web.Dashboard.Client.Services.AppStateObjects;

/// <summary>
/// The web form's journeys and the one whose QR code is shown.
/// </summary>
public class WebFormStateObject(IEngageDataManager dataManager) : AppStateBase
{
    public List<ChildJourney> JourneyList { get; private set; } = new();
    public ChildJourney ActiveJourneySelection { get; private set; }

    public async Task SetJourneyList(ComponentBase source, Guid businessEntityId)
    {
        // Tagged with the Engagement feature, as the header logo call is.
        JourneyList = await dataManager.GetJourneysByBusinessEntityId(businessEntityId, PlannedOutageFeature.Engagement);
        NotifyStateChanged(source, "Journey List");
    }

    /// <summary>
    /// Runs synchronously and returns a completed task.
    /// </summary>
    public Task SetActiveQRJourneySelection(ComponentBase source, ChildJourney journey)
    {
        ActiveJourneySelection = journey;
        NotifyStateChanged(source, "Active QR Journey Selection");
        return Task.CompletedTask;
    }
}
