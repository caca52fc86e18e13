/*
 * Sends every backend request through one generic Send, which joins AppConfig.ApiRootUrl, "/api"
 * and the route into the URL, adds the features header, serializes a body when one is given and
 * turns the JSON reply into the requested type. The single instance, reached through Client,
 * creates its Engagement and Clarity groups and hands them itself, so their methods only pick a
 * verb, a route and a result type. Each request builds a new HttpClient and asks
 * WebAssemblyAppHelper for the token at that moment.
 */
using System.Net.Http.Headers;
using System.Text;
using Engage.Blazor.Utilities;
using Engage.Core.Data.Shared;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Engage.ServiceFabric.Api.Client
{
    /// <summary>
    /// The client of the backend API. Each call is a request to AppConfig.ApiRootUrl with the
    /// bearer token, naming the outage features it concerns in the Outage-Features header.
    /// </summary>
    public class SFBasicApi
    {
        /// <summary>
        /// The private constructor leaves this as the only instance, and it is built when the class
        /// is first used.
        /// </summary>
        public static SFBasicApi Client { get; } = new SFBasicApi();

        public EngagementApi Engagement { get; }
        public ClarityApi Clarity { get; }

        private SFBasicApi()
        {
            Engagement = new EngagementApi(this);
            Clarity = new ClarityApi(this);
        }

        public async Task<HttpClient> GetClientWithBearerToken()
        {
            var client = new HttpClient();
            // The token is fetched anew for every client, so a token that changed between calls is
            // used on the next one.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await WebAssemblyAppHelper.GetBearerToken());
            return client;
        }

        /// <summary>
        /// EscapeDataString keeps the leading "+" of a number such as +15551234567 from being read
        /// as a space, since it goes out as %2B15551234567.
        /// </summary>
        public Task<bool> ValidatePhoneNumber(string phoneNumber, List<PlannedOutageFeature> features) =>
            Send<bool>(HttpMethod.Get, $"Subscriber/Validate?phoneNumber={Uri.EscapeDataString(phoneNumber)}", features);

        /// <summary>
        /// Sends an empty feature list, so the Outage-Features header goes out with an empty value.
        /// </summary>
        public Task<List<PlannedOutageRecord>> GetActivePlannedOutageRecords() =>
            Send<List<PlannedOutageRecord>>(HttpMethod.Get, "PlannedOutage/Active", new List<PlannedOutageFeature>());

        internal async Task<T> Send<T>(HttpMethod method, string route, List<PlannedOutageFeature> features, object body = null)
        {
            var request = new HttpRequestMessage(method, $"{WebAssemblyAppHelper.AppConfig.ApiRootUrl}/api/{route}");
            // Joins each feature's ToString with commas, so two features give "A,B"-style text and
            // an empty list gives an empty string.
            request.Headers.Add("Outage-Features", string.Join(",", features));
            // A null body sends no content; otherwise the object goes out as UTF-8 JSON, with
            // enums written as their names rather than numbers.
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body, new StringEnumConverter()), Encoding.UTF8, "application/json");
            var response = await (await GetClientWithBearerToken()).SendAsync(request);
            // A non-success status throws HttpRequestException here, so callers get an exception
            // rather than a default result.
            response.EnsureSuccessStatusCode();
            // The reply must be JSON of T: a bool route answers true or false, and a string route
            // answers a quoted string.
            return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
        }

        public class EngagementApi(SFBasicApi api)
        {
            public Task<PushPortalCampaignList> GetPushPortalsForEntityId(Guid businessEntityId, List<PlannedOutageFeature> features) =>
                api.Send<PushPortalCampaignList>(HttpMethod.Get, $"Engagement/Entity/{businessEntityId}/PushPortals", features);

            public Task<FormView> GetPushPortal(Guid childJourneyId, List<PlannedOutageFeature> features) =>
                api.Send<FormView>(HttpMethod.Get, $"Engagement/PushPortal/{childJourneyId}", features);

            public Task<bool> SubmitPushPortal(JourneySendView model, List<PlannedOutageFeature> features) =>
                api.Send<bool>(HttpMethod.Post, "Engagement/PushPortal", features, model);

            public Task<List<ChildJourney>> GetChildJourneysByEntityId(Guid businessEntityId, List<PlannedOutageFeature> features) =>
                api.Send<List<ChildJourney>>(HttpMethod.Get, $"Engagement/Entity/{businessEntityId}/ChildJourneys", features);

            public Task<string> GetHeaderLogoUrl(Guid businessEntityId, List<PlannedOutageFeature> features) =>
                api.Send<string>(HttpMethod.Get, $"Engagement/Entity/{businessEntityId}/HeaderLogo", features);

            public Task<List<ReportDataSetModel>> GetSubscriberDataReportsByEntityId(Guid businessEntityId, List<PlannedOutageFeature> features) =>
                api.Send<List<ReportDataSetModel>>(HttpMethod.Get, $"Engagement/Entity/{businessEntityId}/ReportDataSet", features);

            public Task<IndividualRecipientReport> IndividualRecipientReport(Guid businessEntityId, byte month, int year, List<PlannedOutageFeature> features) =>
                api.Send<IndividualRecipientReport>(HttpMethod.Get, $"Engagement/Entity/{businessEntityId}/RecipientReport?month={month}&year={year}", features);

            public Task<string> UnmaskPhoneNumber(Guid traceId, List<PlannedOutageFeature> features) =>
                api.Send<string>(HttpMethod.Get, $"Engagement/Recipient/{traceId}/PhoneNumber", features);

            public Task<string> UnmaskFirstName(Guid traceId, List<PlannedOutageFeature> features) =>
                api.Send<string>(HttpMethod.Get, $"Engagement/Recipient/{traceId}/FirstName", features);
        }

        public class ClarityApi(SFBasicApi api)
        {
            public Task<bool> LogUserEvent(UserBehaviorRecord record, List<PlannedOutageFeature> features) =>
                api.Send<bool>(HttpMethod.Post, "Clarity/UserEvent", features, record);
        }
    }
}
