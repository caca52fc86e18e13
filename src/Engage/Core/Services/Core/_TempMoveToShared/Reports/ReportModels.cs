/*
 * Shapes for the reports pages: a tree of entities with their journeys, daily journey starts
 * counted by entry channel, and overview statistics.
 */
namespace Engage.Core.Services.Core._TempMoveToShared.Reports
{
    /// <summary>
    /// Week is the first member and so the default.
    /// </summary>
    public enum XAxisMode
    {
        Week,
        Monthly,
        Yearly
    }

    /// <summary>
    /// A business entity in the report's entity list, with its journeys.
    /// </summary>
    public class ReportsLocationModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Nests the same type, making a tree of entities. None of these lists has an initializer,
        /// so each may be null.
        /// </summary>
        public List<ReportsLocationModel> ListChildLocation { get; set; }
        public List<ReportsJourneyModel> ListReportJourneys { get; set; }
        public List<ReportsJourneyModel> ListDirectJourneys { get; set; }
    }

    public class ReportsJourneyModel
    {
        /// <summary>
        /// Ids here are strings, not Guids, so they are compared as text.
        /// </summary>
        public string Id { get; set; }
        public string Name { get; set; }
        public string BusinessEntityId { get; set; }
        public string BusinessEntityName { get; set; }
    }

    /// <summary>
    /// Journey starts of one date, counted per entry channel.
    /// </summary>
    public class SMBReportModel
    {
        public DateTime DatePart { get; set; }
        public int PatientStartCount { get; set; }
        public int PatientOptinRateCount { get; set; }
        public int KeywordIn { get; set; }
        public int Integration { get; set; }
        public int PushPortal { get; set; }
        public int RecipientSingupForm { get; set; }
    }

    public class ReportsDataModel
    {
        /// <summary>
        /// Dates holds text and DateTimes holds values. Nothing here keeps them the same length as
        /// each other or as Data.
        /// </summary>
        public List<string> Dates { get; set; } = new List<string>();
        public List<DateTime> DateTimes { get; set; } = new List<DateTime>();
        public List<SMBReportModel> Data { get; set; } = new List<SMBReportModel>();
    }

    public class ReportsJourneyOverviewStatisticsModel
    {
        public int TotalUserCount { get; set; }
        /// <summary>
        /// An int percentage, while the average rate below is a decimal.
        /// </summary>
        public int TotalAnyVideoWatchPercent { get; set; }
        public decimal AverageVideoWatchedRate { get; set; }
    }
}
