/*
 * Keeps the push portal's state shared between components: the journey list, the picked journey,
 * its form and a vCard value. Each setter stores what the data manager returns and then raises a
 * change notice named for what changed, passing the component that caused it. Phone validation and
 * submission pass through without storing anything.
 */
using System.Text.RegularExpressions;
using Engage.Core.Data.Shared;
using Microsoft.AspNetCore.Components;

namespace Engage.Core.Web.Dashboard.Client.Services.AppStateObjects;

/// <summary>
/// The portal's journeys, the journey picked, its form and its sends.
/// </summary>
public class PortalStateObject(IEngageDataManager dataManager) : AppStateBase
{
    /// <summary>
    /// Starts as an empty list object, so pages can read JourneyList.List before the list is
    /// loaded.
    /// </summary>
    public PushPortalCampaignList JourneyList { get; private set; } = new();
    public PushPortalCampaignListItem ActiveJourneySelection { get; private set; }
    public FormView PortalFormView { get; private set; }
    public string VCard { get; private set; }

    public async Task SetJourneyList(ComponentBase source, Guid businessEntityId)
    {
        // SetActiveLibrary only fetches the entity's push portals; the result is kept here.
        JourneyList = await dataManager.SetActiveLibrary(businessEntityId);
        NotifyStateChanged(source, "Journey List");
    }

    public void SetActiveJourneySelection(ComponentBase source, PushPortalCampaignListItem journey)
    {
        ActiveJourneySelection = journey;
        NotifyStateChanged(source, "Active Journey Selection");
    }

    public async Task GetPortalForm(ComponentBase source, Guid childJourneyId)
    {
        PortalFormView = await dataManager.GetPortalForm(childJourneyId);
        NotifyStateChanged(source, "Portal Form");
    }

    /// <summary>
    /// Asks the API whether "+", the country code and the digits of the typed number make a
    /// number that may be sent to.
    /// </summary>
    public Task<bool> ValidatePhoneNumber(ComponentBase source, string phoneNumber, string countryCode) =>
        dataManager.ValidatePhoneNumber("+" + countryCode + Regex.Replace(phoneNumber ?? "", "[^0-9]+", ""), PlannedOutageFeature.PushPortal);

    /// <summary>
    /// The number goes to the data manager as passed, without the "+" and country code that
    /// ValidatePhoneNumber adds.
    /// </summary>
    public async Task<bool> PortalSubmission(ComponentBase source, Guid childJourneyId, string phoneNumber, List<SubscriberVariable> variables)
    {
        var success = await dataManager.PortalSubmission(childJourneyId, phoneNumber, variables);
        // On failure no notice is raised, so listeners keep the state they had before the
        // submission.
        if (success)
            NotifyStateChanged(source, "Portal Submitted");
        return success;
    }

    public void ClearVCardValue(ComponentBase source)
    {
        VCard = null;
        NotifyStateChanged(source, "VCard");
    }
}
