/*
 * Forwards dashboard requests to the shared SFBasicApi client. It covers user-behaviour logging,
 * push portal forms and submissions, report datasets, journeys, phone validation, recipient
 * reports and unmasking by trace id. Each client call gets a new one-item list of
 * PlannedOutageFeature. Some methods take that feature from the caller, while the rest fix it to
 * PushPortalRead or CampaignReportsRead. The class keeps no state of its own, so its methods can
 * be called in any order.
 */
using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard.Client.Service;
using Engage.Core.Web.Dashboard.Shared;
using Engage.ServiceFabric.Api.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Engage.Core.Web.Dashboard.Client.Repository
{
    /// <summary>
    /// This repository is intended to hold functionality that is not covered by other data Repos
    /// The only data model being used are the Core.Data.Shared objects that are shared amongst the web code.
    /// </summary>
    public class SFGenericRepository : IGenericRepository
    {
        public async Task<bool> LogAsync<T>(T itemToLog, PlannedOutageFeature feature)
        {

            // Only a UserBehaviorRecord is sent, to Clarity's LogUserEvent. Any other type, and
            // null (which a type pattern never matches), returns false without a remote call.
            switch (itemToLog)
            {
                case UserBehaviorRecord instance: // Clarity UBD
                    return await SFBasicApi.Client.Clarity.LogUserEvent(instance, new List<PlannedOutageFeature> { feature });
                default:
                    return false;
            }

        }
        public Task<FormView> GetPortalForm(Guid childJourneyId)
        {
            return SFBasicApi.Client.Engagement.GetPushPortal(childJourneyId, new List<PlannedOutageFeature> { PlannedOutageFeature.PushPortalRead });
        }
        public Task<bool> PortalSubmission(Guid childCampaignId, string phoneNumber, List<SubscriberVariable> variables)
        {
            // Every submission gets a fresh TraceId, with both Type and EntryMethod set to Portal.
            // The ToArray call throws ArgumentNullException if variables is null.
            var model = new JourneySendView
            {
                ChildJourneyId = childCampaignId,
                PhoneNumber = phoneNumber,
                Variables = variables.ToArray(),
                TraceId = Guid.NewGuid(),
                Type = JourneySendType.Portal,
                EntryMethod = JourneyEntryMethod.Portal,
            };
            // The submission is tagged with PushPortalRead, the same feature the portal read calls
            // use.
            return SFBasicApi.Client.Engagement.SubmitPushPortal(model, new List<PlannedOutageFeature> { PlannedOutageFeature.PushPortalRead });
        }
        public Task<List<ReportDataSetModel>> GetReportDataSet(Guid businessEntityId)
        {
            return SFBasicApi.Client.Engagement.GetSubscriberDataReportsByEntityId(businessEntityId, new List<PlannedOutageFeature> { PlannedOutageFeature.CampaignReportsRead });
        }
        public Task<List<ChildJourney>> GetJourneysByBusinessEntityId(Guid entityId, PlannedOutageFeature feature)
        {
            return SFBasicApi.Client.Engagement.GetChildJourneysByEntityId(entityId, new List<PlannedOutageFeature> { feature });
        }
        public Task<bool> ValidatePhoneNumber(string phoneNumber, PlannedOutageFeature feature)
        {
            return SFBasicApi.Client.ValidatePhoneNumber(phoneNumber, new List<PlannedOutageFeature> { feature });
        }
        public Task<PushPortalCampaignList> GetPushPortalsForEntityId(Guid businessEntityId)
        {
            return SFBasicApi.Client.Engagement.GetPushPortalsForEntityId(businessEntityId, new List<PlannedOutageFeature> { PlannedOutageFeature.PushPortalRead });
        }
        /// <summary>
        /// Month and year are passed through unchanged, with no range check here.
        /// </summary>
        public Task<IndividualRecipientReport> GetIndividualRecipientReport(Guid businessEntityId, byte month, int year)
        {
            return SFBasicApi.Client.Engagement.IndividualRecipientReport(businessEntityId, month, year, new List<PlannedOutageFeature> { PlannedOutageFeature.CampaignReportsRead });
        }
        /// <summary>
        /// Both unmask calls take a trace id and are tagged CampaignReportsRead, like the report
        /// reads.
        /// </summary>
        public Task<string> UnmaskPhoneNumber(Guid traceId)
        {
            return SFBasicApi.Client.Engagement.UnmaskPhoneNumber(traceId, new List<PlannedOutageFeature> { PlannedOutageFeature.CampaignReportsRead });
        }
        public Task<string> UnmaskFirstName(Guid traceId)
        {
            return SFBasicApi.Client.Engagement.UnmaskFirstName(traceId, new List<PlannedOutageFeature> { PlannedOutageFeature.CampaignReportsRead });
        }

        /// <summary>
        /// Nothing is set up here, because every method goes through the static SFBasicApi.Client.
        /// </summary>
        public SFGenericRepository()
        {

        }
    }
}
