using Engage.Core.Data.Shared;

namespace Engage.Core.Web.Dashboard.Client.Services;

/// <summary>
/// Dashboard-facing facade over the repository calls; note that the month here is an int while the
/// repository takes a byte.
/// </summary>
public interface IEngageDataManager
{
    #region Push Portal / Welcome Message

    /// <summary>
    ///     Sets the active library of push portals for the given business entity
    /// </summary>
    /// <param name="businessEntityId">The business entity of the user</param>
    /// <returns>The list of push portal campaigns</returns>
    Task<PushPortalCampaignList> SetActiveLibrary(Guid businessEntityId);

    /// <summary>
    ///     Gets the active form for the journey requested by the child journey guid
    /// </summary>
    /// <param name="id"></param>
    /// <returns>Portal form to display to the subscriber</returns>
    Task<FormView> GetPortalForm(Guid id);

    /// <summary>
    /// Sends the form submission collected on the portal to the server.
    /// </summary>
    /// <param name="childJourneyId">The child journey that this form relates to</param>
    /// <param name="phoneNumber">The phone number on the phone</param>
    /// <param name="variables">The variables collected on the phone</param>
    /// <returns>A bool whether the information was successfully sent to the server</returns>
    Task<bool> PortalSubmission(Guid childJourneyId, string phoneNumber, List<SubscriberVariable> variables);

    /// <summary>
    /// Logs the user's behavior
    /// </summary>
    /// <param name="userBehaviorRecord">The json to serialize and save</param>
    /// <returns>A bool whether it was successful</returns>
    Task<bool> LogUserBehavior(UserBehaviorRecord userBehaviorRecord, PlannedOutageFeature feature);

    /// <summary>
    /// Gets the logging report from the basic reporting page.
    /// </summary>
    /// <param name="businessEntityId">The business entity of the user</param>
    /// <returns>A list of report data</returns>
    Task<List<ReportDataSetModel>> GetReportDataSet(Guid businessEntityId);
    
    /// <summary>
    /// Get a list of child journeys 
    /// </summary>
    /// <param name="businessEntityId">The entityId that the user is associated with</param>
    /// <param name="feature">To know how to filter the results</param>
    /// <returns>A list of journeys</returns>
    Task<List<ChildJourney>> GetJourneysByBusinessEntityId(Guid businessEntityId, PlannedOutageFeature feature);

    /// <summary>
    /// Retrieves and validates a phone number
    /// </summary>
    /// <param name="phoneNumber">The phone number to validate</param>
    /// <param name="feature">The requested behavior related to the phone number validation</param>
    /// <returns></returns>
    Task<bool> ValidatePhoneNumber(string phoneNumber, PlannedOutageFeature feature);
    
    /// <summary>
    /// Retrieves the individual report line items
    /// </summary>
    /// <param name="businessEntityId">The agencies data we're interested in</param>
    /// <param name="month">Which month of the year we'd like data for.</param>
    /// <param name="year">Which year of data we'd like data for.</param>
    /// <returns></returns>
    Task<IndividualRecipientReport> GetIndividualRecipientReports(Guid businessEntityId, int month, int year);
    
    /// <summary>
    /// Retrieves the unmasked phone number for a given trace ID
    /// </summary>
    /// <param name="traceId">Trace ID of a recipient</param>
    /// <returns>Unmasked phone number</returns>
    Task<string> GetUnmaskedPhoneNumber(Guid traceId);

    /// <summary>
    /// Retrieves the unmasked first name for a given trace ID
    /// </summary>
    /// <param name="traceId">Trace ID of a recipient</param>
    /// <returns>Unmasked first name</returns>
    Task<string> GetUnmaskedFirstName(Guid traceId);

    /// <summary>
    /// Gets all records associated with active planned outages
    /// </summary>
    /// <returns>List of planned outage records that are currently active</returns>
    Task<List<PlannedOutageRecord>> GetActivePlannedOutageRecords();
    
    #endregion
}
