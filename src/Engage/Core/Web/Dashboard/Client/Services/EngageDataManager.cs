/*
 * Implements IEngageDataManager, which the state objects call. Every method but one passes its
 * arguments to the generic repository and returns the repository's task. Active planned outages
 * come from the shared API client instead. The feature arguments name the planned-outage feature
 * each call belongs to.
 */
using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard.Client.Repository;
using Engage.ServiceFabric.Api.Client;

namespace Engage.Core.Web.Dashboard.Client.Services;

/// <summary>
/// The dashboard's data calls, over the repository; active planned outages come from the API
/// directly.
/// </summary>
public class EngageDataManager(IGenericRepository repository) : IEngageDataManager
{
    /// <summary>
    /// Only fetches the push portals of the entity; it stores nothing.
    /// </summary>
    public Task<PushPortalCampaignList> SetActiveLibrary(Guid businessEntityId) => repository.GetPushPortalsForEntityId(businessEntityId);

    public Task<FormView> GetPortalForm(Guid id) => repository.GetPortalForm(id);

    public Task<bool> PortalSubmission(Guid childJourneyId, string phoneNumber, List<SubscriberVariable> variables) =>
        repository.PortalSubmission(childJourneyId, phoneNumber, variables);

    public Task<bool> LogUserBehavior(UserBehaviorRecord userBehaviorRecord, PlannedOutageFeature feature) => repository.LogAsync(userBehaviorRecord, feature);

    public Task<List<ReportDataSetModel>> GetReportDataSet(Guid businessEntityId) => repository.GetReportDataSet(businessEntityId);

    public Task<List<ChildJourney>> GetJourneysByBusinessEntityId(Guid businessEntityId, PlannedOutageFeature feature) =>
        repository.GetJourneysByBusinessEntityId(businessEntityId, feature);

    /// <summary>
    /// The number is expected in its final form, such as the "+", country code and digits built by
    /// PortalStateObject.
    /// </summary>
    public Task<bool> ValidatePhoneNumber(string phoneNumber, PlannedOutageFeature feature) => repository.ValidatePhoneNumber(phoneNumber, feature);

    /// <summary>
    /// The month is cast to a byte. Months 1 to 12 fit, but the cast does no range check, so in an
    /// unchecked context 257 would become 1.
    /// </summary>
    public Task<IndividualRecipientReport> GetIndividualRecipientReports(Guid businessEntityId, int month, int year) =>
        repository.GetIndividualRecipientReport(businessEntityId, (byte)month, year);

    public Task<string> GetUnmaskedPhoneNumber(Guid traceId) => repository.UnmaskPhoneNumber(traceId);

    public Task<string> GetUnmaskedFirstName(Guid traceId) => repository.UnmaskFirstName(traceId);

    /// <summary>
    /// Bypasses the repository and takes no feature argument.
    /// </summary>
    public Task<List<PlannedOutageRecord>> GetActivePlannedOutageRecords() => SFBasicApi.Client.GetActivePlannedOutageRecords();
}
