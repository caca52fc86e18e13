using Engage.Core.Data.Shared;

namespace Engage.Core.Web.Dashboard.Client.Repository;

/// <summary>
/// Client-side access to the dashboard API; the data manager exposes the same calls under partly
/// different names and parameter types.
/// </summary>
public interface IGenericRepository
{

    /// <summary>
    /// Get the form that is to be viewed on the portal by the user 
    /// </summary>
    /// <param name="childJourneyId">Child ID of the push portal to look for</param>
    /// <returns>String with the JSON content of the portal</returns>
    Task<FormView> GetPortalForm(Guid childJourneyId);

    /// <summary>
    ///     Gets the push portals associated with the given business entity
    /// </summary>
    /// <param name="businessEntityId">The business entity to look for</param>
    /// <returns>The list of push portal campaigns</returns>
    Task<PushPortalCampaignList> GetPushPortalsForEntityId(Guid businessEntityId);

    /// <summary>
    ///     Posts a portal submission to the API
    /// </summary>
    /// <param name="childCampaignId">the associated child campaign of the portal form</param>
    /// <param name="phoneNumber">the phone number associated with the portal submission</param>
    /// <param name="variables">the response to the portal settings</param>
    /// <returns></returns>
    Task<bool> PortalSubmission(Guid childCampaignId, string phoneNumber, List<SubscriberVariable> variables);

    /// <summary>
    /// Logs the feature and action
    /// </summary>
    /// <param name="itemToAdd">the report to add to the logs</param>
    /// <param name="feature">the feature to log as well as value in the UserBehaviorRecord</param>
    /// <typeparam name="T">the type of UserBehaviorRecord</typeparam>
    /// <returns></returns>
    Task<bool> LogAsync<T>(T itemToAdd, PlannedOutageFeature feature);

    /// <summary>
    ///     This method is used to retrieve the data we need to display the metrics in the agency reporting dashboard.
    /// </summary>
    /// <param name="businessEntityId">Business Entity Id associated with this user's account the is accessing the dashboard.</param>
    /// <returns>A List of ReportDataSetModel containing the data we need to display the visuals.</returns>
    Task<List<ReportDataSetModel>> GetReportDataSet(Guid businessEntityId);

    /// <summary>
    ///     Get a list of Child Journeys associated with the given Business Entity ID
    /// </summary>
    /// <param name="entityId">To filter the method by an entity id</param>
    Task<List<ChildJourney>> GetJourneysByBusinessEntityId(Guid entityId, PlannedOutageFeature feature);
 
    /// <summary>
    /// Determines whether the given phone number is currently subscribed.
    /// </summary>
    /// <param name="phoneNumber">E164 formatted phone number to check on.</param>
    /// <param name="feature">In case the api needs this</param>
    /// <returns>True if subscriber is subscribed and false if unsubscribed</returns>
    Task<bool> ValidatePhoneNumber(string phoneNumber, PlannedOutageFeature feature);

    /// <summary>
    /// Retrieves the list of individual report line items for the dashboards baseed on the month and year passed in. 
    /// </summary>
    /// <param name="businessEntityId">The agencies data we're interested in</param>
    /// <param name="month">Which month of the year we'd like data for.</param>
    /// <param name="year">Which year of data we'd like data for.</param>
    /// <returns></returns>
    Task<IndividualRecipientReport> GetIndividualRecipientReport(Guid businessEntityId, byte month, int year);

    /// <summary>
    /// Retrieves the un-masked phone number for the given trace ID
    /// </summary>
    /// <param name="traceId">Trace ID of a recipient</param>
    /// <returns></returns>
    Task<string> UnmaskPhoneNumber(Guid traceId);

    /// <summary>
    /// Retrieves the un-masked first name for the given trace ID
    /// </summary>
    /// <param name="traceId">Trace ID of a recipient</param>
    Task<string> UnmaskFirstName(Guid traceId);
}
