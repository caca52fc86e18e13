/*
 * Record shapes the reports read. ReportDataSetModel is one journey event, with its dates and
 * video figures as text. IndividualRecipientReport lists recipients with their journey progress.
 * PlannedOutageRecord describes a lockout or read-only window for one feature.
 */
namespace Engage.Core.Data.Shared
{
    /// <summary>
    /// One event of a recipient on a journey, as the journey activity report reads it.
    /// </summary>
    public class ReportDataSetModel
    {
        /// <summary>M/d/yyyy.</summary>
        public string EventDate { get; set; }
        public string EventType { get; set; }
        public string EngageRecipientId { get; set; }
        /// <summary>
        /// Video length and time watched arrive as strings and must be parsed before any
        /// arithmetic.
        /// </summary>
        public string VideoLengthSeconds { get; set; }
        public string VideoTimeWatchedSeconds { get; set; }
        public Guid BusinessEntityId { get; set; }
        public string BusinessEntityName { get; set; }
        public Guid BusinessEntityParentId { get; set; }
        public Guid JourneyId { get; set; }
        public string CompiledJourneyName { get; set; }
    }

    /// <summary>
    /// The recipients of an entity whose journeys started in one month.
    /// </summary>
    public class IndividualRecipientReport
    {
        public List<IndividualRecipientReportItem> Items { get; set; } = new List<IndividualRecipientReportItem>();
    }

    public class IndividualRecipientReportItem
    {
        /// <summary>
        /// ReportsStateObject fetches the unmasked first name and phone number by this id, apart
        /// from the values held here.
        /// </summary>
        public Guid TraceId { get; set; }
        public Guid SubscriberId { get; set; }
        public string FirstName { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// GetDescription turns this into its display label, for example "Keyword/QR Code" for
        /// Keyword.
        /// </summary>
        public JourneyEntryMethod EntryMethod { get; set; }
        public DateTime CreatedDate { get; set; }
        public Guid BusinessEntityId { get; set; }
        public Guid ChildJourneyId { get; set; }
        public string JourneyName { get; set; }
        public LocalizationLanguageCode Language { get; set; }
        public int NumberOfEpisodes { get; set; }
        public double PercentComplete { get; set; }
    }

    public class PlannedOutageRecord
    {
        public PlannedOutageType Type { get; set; }
        /// <summary>
        /// Reports, EngagementReports and Reporting are aliases of ReportsPage, so an outage set
        /// under any of these names compares equal to the others.
        /// </summary>
        public PlannedOutageFeature Feature { get; set; }
        public DateTime Starts { get; set; }
        public DateTime Ends { get; set; }
        public string PreTitle { get; set; }
        public string PreNotice { get; set; }
        public string Title { get; set; }
        public string Notice { get; set; }
        public string MoreInfoUrl { get; set; }
    }
}
