/*
 * Builds the data behind a journey report page from rows already loaded into the component. The
 * date methods set a twelve-week window and a month window from SelectedDate.
 * GenerateSelectedJourneysReportDataSet then filters the base rows by the selected journey into
 * one list per window, and the statistics and chart methods read those lists. Chart data groups
 * events by a text key that depends on XAxisMode, and GetDateByFormattedStringDate turns that key
 * back into a date for ordering and matching. SetPatientStartsMethodList fills the event types
 * counted as patient starts and must run before the methods that filter on them.
 */
using Engage.Core.Data.Shared;
using Engage.Core.Services.Core._TempMoveToShared.Reports;
using Engage.ServiceFabric.Api.Client;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace Engage.Core.Web.Dashboard.Client.Pages
{
    public partial class TelerikReport : ComponentBase
    {
        /// <summary>
        /// Expects FromDate, ToDate, MonthFromDate and MonthToDate to be set already by one of the
        /// date methods below. Each EventDate must parse as M/d/yyyy, because a row in any other
        /// form throws out of this method.
        /// </summary>
        public async Task GenerateSelectedJourneysReportDataSet()
        {
            // Cleared first so that if a query below throws, the old twelve-week list is not left
            // in place.
            TwelveWeeksLookBackReportDataSetModelList = null;

            // An empty-Guid id means all journeys; any other id keeps only the journeys with that
            // exact Id text.
            var selectedJourneys = selectedJourneyId != Guid.Empty.ToString()
            ? reportsJourneyModelList.FindAll(x => x.Id == selectedJourneyId)
            : reportsJourneyModelList;
            
            // A base row is kept once for each selected journey whose Id equals its JourneyId as
            // text. Event dates parse to midnight, so both bounds are inclusive of whole days.
            var reportDataSetModelList =
                     from baseReportDataSetModel in baseReportDataSetModelList
                     join SelectedJourney in selectedJourneys on baseReportDataSetModel.JourneyId.ToString() equals SelectedJourney.Id
                     select new { baseReportDataSetModel, SelectedJourney }
                     into c
                     where DateTime.ParseExact(c.baseReportDataSetModel.EventDate, "M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture) >= FromDate
                         && DateTime.ParseExact(c.baseReportDataSetModel.EventDate, "M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture) <= ToDate
                     select c.baseReportDataSetModel;
            

            // Same journey join as above, filtered to the month window instead of the twelve-week
            // window.
            var monthlyOverviewReportDataSetModelList =

                from codes in baseReportDataSetModelList
                join values in selectedJourneys on codes.JourneyId.ToString() equals values.Id
                select new { codes, values }
                    into c
                where DateTime.ParseExact(c.codes.EventDate, "M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture) >= MonthFromDate
                    && DateTime.ParseExact(c.codes.EventDate, "M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture) <= MonthToDate
                select c.codes;

            // Both queries are deferred, so the joins and date parsing only run here in ToList.
            MonthOverviewReportDataSetModelList = monthlyOverviewReportDataSetModelList.ToList();
            TwelveWeeksLookBackReportDataSetModelList = reportDataSetModelList.ToList();
            await Task.CompletedTask;
        }

        public async Task CalculateReportingDatesFromLastMonday()
        {
            try
            {
                DateTime mondayOfWeek;
                if (SelectedDate.DayOfWeek != DayOfWeek.Monday)
                {
                    // Steps back to the previous Monday: Sunday (0) gives (7 - 1) % 7 = 6 days,
                    // and Wednesday (3) gives (7 + 2) % 7 = 2 days.
                    int daysToSubtract = (7 + ((int)SelectedDate.DayOfWeek - 1)) % 7;
                    mondayOfWeek = SelectedDate.AddDays(-1 * daysToSubtract).Date;
                }
                else
                {
                    // This branch keeps SelectedDate as is, time of day included, while the other
                    // branch takes .Date.
                    mondayOfWeek = SelectedDate;
                }
                // 84 days is exactly twelve weeks, so FromDate is also a Monday.
                var monday12WeeksAgo = mondayOfWeek.AddDays(-84);
                FromDate = monday12WeeksAgo;
                ToDate = mondayOfWeek;

                // For a past or future month the window ends on that month's last day: the first
                // of the month, plus one month, minus one day. For the current month it ends now.
                if (SelectedDate.Month != DateTime.Now.Month || SelectedDate.Year != DateTime.Now.Year)
                    MonthToDate = new DateTime(SelectedDate.Year, SelectedDate.Month, 1).AddMonths(1).AddDays(-1);
                else
                    MonthToDate = DateTime.Now;

                MonthFromDate = new DateTime(SelectedDate.Year, SelectedDate.Month, 1);

                // The MMMM month names come from the current culture.
                JourneySentTime = FromDate.Date.ToString("MMMM dd") + " - " + ToDate.Date.ToString("MMMM dd, yyyy");

                MonthOverview = MonthFromDate.Date.ToString("MMMM dd") + " - " + MonthToDate.Date.ToString("MMMM dd, yyyy");

            }
            catch (Exception)
            {
                // Properties already assigned before a failure keep their new values; the rest
                // keep their old ones.
                Console.WriteLine("Error calcuating date range");
            }
            await Task.CompletedTask;
        }
        /// <summary>
        /// Same windows as CalculateReportingDatesFromLastMonday, but the twelve weeks end on
        /// SelectedDate itself rather than on the preceding Monday.
        /// </summary>
        public async Task CalculateReportingDates()
        {
            try
            {
                FromDate = SelectedDate.AddDays(-84);
                ToDate = SelectedDate;

                if (SelectedDate.Month != DateTime.Now.Month || SelectedDate.Year != DateTime.Now.Year)
                    MonthToDate = new DateTime(SelectedDate.Year, SelectedDate.Month, 1).AddMonths(1).AddDays(-1);
                else
                    MonthToDate = DateTime.Now;

                MonthFromDate = new DateTime(SelectedDate.Year, SelectedDate.Month, 1);

                JourneySentTime = FromDate.Date.ToString("MMMM dd") + " - " + ToDate.Date.ToString("MMMM dd, yyyy");

                MonthOverview = MonthFromDate.Date.ToString("MMMM dd") + " - " + MonthToDate.Date.ToString("MMMM dd, yyyy");

            }
            catch (Exception)
            {
                Console.WriteLine("Error calcuating date range");
            }

            await Task.CompletedTask;
        }
        /// <summary>
        /// Reads only the month list, so GenerateSelectedJourneysReportDataSet must have filled it
        /// first.
        /// </summary>
        public async Task SetOverviewStatisticsData()
        {
            // Counts each recipient once if they have any start event. This sits outside the try,
            // so a failure here leaves the model untouched.
            var UniqueSMBCount = MonthOverviewReportDataSetModelList
                                .Where(x => patientStartMethod.Contains(x.EventType))
                                .DistinctBy(m => new { m.EngageRecipientId }).ToList().Count();

            var TotalWatchedUserCount = 0;

            decimal AverageWatchedPercentage = 0;
            try
            {
                // A recipient counts as a watcher if any of their video events reaches at least 1
                // percent watched.
                TotalWatchedUserCount = MonthOverviewReportDataSetModelList
                    .Where(x => x.EventType == "Video Watched" && CalculateVideoWatchedPercentage(x.VideoLengthSeconds, x.VideoTimeWatchedSeconds) >= 1)
                    .DistinctBy(x => (x.EngageRecipientId))
                    .ToList().Count();


                // The watched and length sums use the same filter, percentage above zero, so the
                // ratio compares matching events only.
                var TotalVideoWatchedSeconds = MonthOverviewReportDataSetModelList
                                            .Where(x => x.EventType == "Video Watched" && (CalculateVideoWatchedPercentage(x.VideoLengthSeconds, x.VideoTimeWatchedSeconds) > 0))
                    .Sum(x => Convert.ToDecimal(x.VideoTimeWatchedSeconds));


                var TotalVideoLengthSeconds = MonthOverviewReportDataSetModelList
                                            .Where(x => x.EventType == "Video Watched" && (CalculateVideoWatchedPercentage(x.VideoLengthSeconds, x.VideoTimeWatchedSeconds) > 0))
                    .Sum(x => Convert.ToDecimal(x.VideoLengthSeconds));


                if (TotalVideoLengthSeconds != 0 && TotalVideoWatchedSeconds != 0)
                {
                    // Rounded up to a whole percent: 30 seconds watched of 120 gives 25, and 50.2
                    // becomes 51.
                    AverageWatchedPercentage = Math.Ceiling((TotalVideoWatchedSeconds / TotalVideoLengthSeconds) * 100);
                }
            }
            catch (Exception ex)
            {
                // On an error, any count not yet computed stays 0 and is still written to the
                // model below.
                Console.WriteLine("Error calculating overview stats::" + ex.Message);
            }

            reportsJourneyOverviewStatisticsModel.TotalUserCount = UniqueSMBCount;
            // This field receives a count of recipients, not a percentage.
            reportsJourneyOverviewStatisticsModel.TotalAnyVideoWatchPercent = TotalWatchedUserCount;

            // Watched time can exceed video length, so the average is capped at 100.
            if (AverageWatchedPercentage > 100)
            {
                AverageWatchedPercentage = 100;
            }
            reportsJourneyOverviewStatisticsModel.AverageVideoWatchedRate = AverageWatchedPercentage;
            await Task.CompletedTask;
        }
        /// <summary>
        /// Returns watched seconds as a percent of length, for example 45 of 90 gives 50. The
        /// result is not capped. Text that is not a number throws, and the callers' try blocks
        /// catch it.
        /// </summary>
        public decimal CalculateVideoWatchedPercentage(string VideoLengthSeconds, string VideoWatchedSeconds)
        {
            // The literal "0.00" check short-circuits before parsing. A null length converts to 0
            // and also returns 0.
            if (string.Equals(VideoLengthSeconds, "0.00") || Convert.ToDecimal(VideoLengthSeconds) == 0)
            {
                return 0;
            }
            // Guards a missing watched value. An empty length string has already thrown in the
            // conversion above.
            if (!string.IsNullOrEmpty(VideoLengthSeconds) && !string.IsNullOrEmpty(VideoWatchedSeconds))
            {
                return (Convert.ToDecimal(VideoWatchedSeconds) / Convert.ToDecimal(VideoLengthSeconds)) * 100;
            }
            return 0;
        }
        /// <summary>
        /// Statistics and chart methods keep only rows whose EventType is in this collection, so
        /// this must run before them.
        /// </summary>
        public async Task SetPatientStartsMethodList()
        {
            patientStartMethod.Add("Entry Point:TextKeywordIn");
            patientStartMethod.Add("Entry Point:PushPortal");
            patientStartMethod.Add("Entry Point:Integration");
            patientStartMethod.Add("Entry Point:RecipientSignupForm");

            await Task.CompletedTask;
        }

        #region Prepare
        /// <summary>
        /// Turns an event date into its chart bucket key: Monthly gives MMM-yy, as in Jun-24, and
        /// Yearly gives the four-digit year. Any other mode returns the text unchanged, one bucket
        /// per day. Convert.ToDateTime reads the text with the current culture.
        /// </summary>
        public string GetGroupByType(string strDate)
        {
            if (XAxisMode == XAxisMode.Monthly)
            {
                DateTime date = Convert.ToDateTime(strDate);
                return date.ToString("MMM") + "-" + date.ToString("yy");
            }
            if (XAxisMode == XAxisMode.Yearly)
            {
                DateTime date = Convert.ToDateTime(strDate);
                return date.Year.ToString();
            }
            return strDate;
        }

        /// <summary>
        /// Builds the same kind of key from a DateTime. Daily keys here use the current culture's
        /// short date, while GetDateByFormattedStringDate reads daily keys as M/d/yyyy.
        /// </summary>
        public string GetStringFormattedDate(DateTime date)
        {
            if (XAxisMode == XAxisMode.Monthly)
            {
                return date.ToString("MMM") + "-" + date.ToString("yy");
            }
            if (XAxisMode == XAxisMode.Yearly)
            {
                return date.Year.ToString();
            }

            return date.ToShortDateString();

        }

        /// <summary>
        /// Reverses the bucket key to the first moment of its period. A monthly key gives the first
        /// of that month, a yearly key gives January 1, and a daily key gives that day.
        /// </summary>
        public DateTime GetDateByFormattedStringDate(string Key)
        {
            if (XAxisMode == XAxisMode.Monthly)
            {
                string[] arrKey = Key.Split("-");
                // A monthly key becomes text such as "Jun-2024", read with the month names of the
                // culture that GetGroupByType wrote it in.
                var savedDate = arrKey[0] + "-20" + arrKey[1];
                return DateTime.ParseExact(savedDate, "MMM-yyyy", System.Globalization.CultureInfo.CurrentCulture);
            }
            if (XAxisMode == XAxisMode.Yearly)
            {
                // A year key such as 2024 parses to January 1 of that year.
                return DateTime.ParseExact(Key, "yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }
            return DateTime.ParseExact(Key, "M/d/yyyy", System.Globalization.CultureInfo.InvariantCulture);

        }

        //PATIENT STARTS
        [Obsolete]
        public async Task SetPatientStartReportData()
        {

            // DistinctBy comes before GroupBy, so each recipient is counted once, in the bucket of
            // their first start event in list order. Buckets are ordered by parsed date, not by
            // key text.
            var CountRankingDataByDate =
                                TwelveWeeksLookBackReportDataSetModelList
                                    .Where(x => patientStartMethod.Contains(x.EventType))
                                    .DistinctBy(m => new { m.EngageRecipientId })
                                    .GroupBy(x => GetGroupByType(x.EventDate))
                                    .OrderBy(y => GetDateByFormattedStringDate(y.Key));

            List<DateTime> lstDate = new List<DateTime>();
            List<SMBReportModel> lstSMBData = new List<SMBReportModel>();

            // Keys are parsed for ordering when this loop starts, so a key that cannot parse
            // throws here, outside the try.
            foreach (var RankingData in CountRankingDataByDate)
            {
                try
                {
                    // The grouping key is read back in the same x-axis mode that wrote it.
                    lstDate.Add(GetDateByFormattedStringDate(RankingData.Key));
                    lstSMBData.Add(new SMBReportModel()
                    {
                        PatientStartCount = RankingData.Count(),
                        DatePart = GetDateByFormattedStringDate(RankingData.Key),
                    });
                }
                catch (Exception)
                { }

            }
            // DateTimes and Data hold one entry per bucket, in the same order.
            reportsJourneyPatientStartsModel.DateTimes = lstDate;
            reportsJourneyPatientStartsModel.Data = lstSMBData;

            await Task.CompletedTask;
        }

        //PATIENTS OPTED IN RATE

        [Obsolete]
        public async Task SetPatientOptinRateReportData()
        {

            // Builds the same start-count buckets as SetPatientStartReportData.
            var CountRankingDataByDate =
                                TwelveWeeksLookBackReportDataSetModelList
                                    .Where(x => patientStartMethod.Contains(x.EventType))
                                    .DistinctBy(m => new { m.EngageRecipientId })
                                    .GroupBy(x => GetGroupByType(x.EventDate))
                                    .OrderBy(y => GetDateByFormattedStringDate(y.Key));

            List<DateTime> lstDate = new List<DateTime>();
            List<SMBReportModel> lstSMBData = new List<SMBReportModel>();

            foreach (var RankingData in CountRankingDataByDate)
            {
                try
                {
                    lstDate.Add(GetDateByFormattedStringDate(RankingData.Key));
                    lstSMBData.Add(new SMBReportModel()
                    {
                        PatientStartCount = RankingData.Count(),
                        DatePart = GetDateByFormattedStringDate(RankingData.Key),
                    });
                }
                catch (Exception)
                { }

            }
            // Counts each recipient with an Already Opted In event once, bucketed the same way as
            // the starts.
            var CountRankingDataByDateAlreadyOptedInData =
                    TwelveWeeksLookBackReportDataSetModelList
                        .Where(x => string.Equals(x.EventType, "Already Opted In"))
                        .DistinctBy(m => new { m.EngageRecipientId })
                        .GroupBy(x => GetGroupByType(x.EventDate))
                        .OrderBy(y => GetDateByFormattedStringDate(y.Key));


            // Each start bucket takes the opted-in count whose key date equals its own. Buckets
            // with no match keep the model's default, and opted-in buckets without a start bucket
            // are dropped.
            foreach (var smbData in lstSMBData)
            {
                foreach (var rankingData in CountRankingDataByDateAlreadyOptedInData)
                {
                    var date = GetDateByFormattedStringDate(rankingData.Key);
                    if (smbData.DatePart.Date == date.Date)
                    {
                        smbData.PatientOptinRateCount = rankingData.Count();
                    }
                }
            }
            // Only Data is set on this model.
            reportsJourneyPatientOptinRateModel.Data = lstSMBData;

            await Task.CompletedTask;
        }
        #endregion
    }
}
