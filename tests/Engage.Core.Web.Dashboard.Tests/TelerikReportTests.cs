/*
 * Tests the TelerikReport page for a clinic's journey events. PickBayview and Apply are public and
 * static so TelerikReportAverageTests can reuse them on its own server. PickBayview signs in the
 * developer, picks Bayview Clinic and waits until the journey list has more than its placeholder
 * option. Apply chooses a journey by option value, sets the first date picker to a month and
 * presses apply. Each class's StartServer changes reportEvents: one adds a row without a journey,
 * and the other replaces all events with one portal start and one video watched past its length.
 */
using System.Text.Json.Nodes;
using Engage.Core.Web.Dashboard.Client.Pages;

namespace Engage.Core.Web.Dashboard.Tests;

public class TelerikReportTests : DashboardTest
{
    /// <summary>Bayview also has a row without a journey.</summary>
    protected override Task<RunningServer> StartServer() => RunningServer.Start(data => data["reportEvents"].AsArray().Add(new JsonObject
    {
        ["businessEntityId"] = "e0000000-0000-4000-8000-000000000002", ["eventDate"] = "1/5/2026", ["eventType"] = "Opt Out",
        ["engageRecipientId"] = "r-900", ["videoLengthSeconds"] = "0", ["videoTimeWatchedSeconds"] = "0",
        ["journeyId"] = Guid.Empty.ToString(), ["compiledJourneyName"] = "No journey"
    }));

    /// <summary>Picks Bayview Clinic and waits for its journeys after the placeholder.</summary>
    public static async Task<IRenderedComponent<TelerikReport>> PickBayview(DashboardTest test)
    {
        await test.SignIn(RunningServer.Developer);
        var page = test.Render<TelerikReport>();
        page.FindAll(".listview__list > div").Single(e => e.TextContent == "Bayview Clinic").Click();
        // More than one option means journeys have arrived after the placeholder.
        page.WaitForAssertion(() => Assert.True(page.FindAll("#reportsJourneyList option").Count > 1), TimeSpan.FromSeconds(10));
        return page;
    }

    public static void Apply(IRenderedComponent<TelerikReport> page, int journey, string month)
    {
        // Value 1 picks the first journey after the placeholder and 2 picks the second, as the
        // option list in the tests shows.
        page.Find("#reportsJourneyList").Change(journey.ToString());
        page.FindAll(".k-datepicker")[0].Change(month);
        page.Find(".apply-button").Click();
    }

    private static string Text(IRenderedComponent<TelerikReport> page) => page.Find(".report-display-pannel").TextContent;

    [Fact]
    public async Task ApplyingAJourneyAndMonthShowsItsOverviewLookBackAndChannels()
    {
        var page = await PickBayview(this);
        Apply(page, 1, "2026-11-01");
        page.WaitForAssertion(() => Assert.Contains("Total Journeys Sent", Text(page)), TimeSpan.FromSeconds(10));
        // Whitespace is stripped from the panel text so the figures can be matched as one run,
        // whatever the layout.
        var text = System.Text.RegularExpressions.Regex.Replace(Text(page), @"\s+", "");

        // These strings pin the month's date range and its figures, a look-back range starting on
        // September 7 with five journeys sent, and one line of counts per channel.
        Assert.Contains("November01-November30,20263SenttheJourney0Recipientswhohaveplayedavideo1%", text);
        Assert.Contains("September07-November30,20265TotalJourneysSent", text);
        Assert.Contains("Keyword/QRCode:01000Integration:00100Portal:10010WebForm:00001", text);
    }

    [Fact]
    public async Task AJourneyListsAfterThePlaceholderAndAMonthWithoutEventsHasNoData()
    {
        var page = await PickBayview(this);
        Assert.Equal(["Select Journey", "Knee Surgery Prep", "Diabetes Basics"], page.FindAll("#reportsJourneyList option").Select(o => o.TextContent));
        Assert.Contains("Select journey month", Text(page));

        // The second journey has no events in September, so the panel asks for a different
        // journey.
        Apply(page, 2, "2026-09-01");
        page.WaitForAssertion(() => Assert.Contains("Select different journey", Text(page)), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task AnEntityWithoutEventsHasNoJourneys()
    {
        await SignIn(RunningServer.Developer);
        var page = Render<TelerikReport>();
        page.FindAll(".listview__list > div").Single(e => e.TextContent == "Lakeside Clinic").Click();
        // Lakeside has no report events, so no journeys load and the page shows its message.
        page.WaitForAssertion(() => Assert.Contains("You don't have any Health Journeys available", Text(page)), TimeSpan.FromSeconds(10));
    }
}

public class TelerikReportAverageTests : DashboardTest
{
    /// <summary>One portal start whose video was watched past its length.</summary>
    protected override Task<RunningServer> StartServer() => RunningServer.Start(data =>
    {
        var events = data["reportEvents"].AsArray();
        // All existing events are cleared, so the only figures come from these two rows for one
        // recipient and one journey.
        events.Clear();
        // A watched time of 50 against a length of 10 would be 500%. The panel shows 100%, which
        // proves the average is capped.
        foreach (var (type, length, watched) in new[] { ("Entry Point:PushPortal", "0", "0"), ("Video Watched", "10.00", "50.00") })
            events.Add(new JsonObject
            {
                ["businessEntityId"] = "e0000000-0000-4000-8000-000000000002", ["eventDate"] = "11/2/2026", ["eventType"] = type,
                ["engageRecipientId"] = "r-1", ["videoLengthSeconds"] = length, ["videoTimeWatchedSeconds"] = watched,
                ["journeyId"] = "c0000000-0000-4000-8000-000000000001", ["compiledJourneyName"] = "Knee Surgery Prep"
            });
    });

    [Fact]
    public async Task TheAveragePercentageWatchedIsCappedAtAHundredAndOnlyChannelsWithStartsShow()
    {
        var page = await TelerikReportTests.PickBayview(this);
        TelerikReportTests.Apply(page, 1, "2026-11-01");
        page.WaitForAssertion(() => Assert.Contains("Total Journeys Sent", page.Find(".report-display-pannel").TextContent), TimeSpan.FromSeconds(10));
        var text = System.Text.RegularExpressions.Regex.Replace(page.Find(".report-display-pannel").TextContent, @"\s+", "");

        Assert.Contains("1SenttheJourney1Recipientswhohaveplayedavideo100%", text);
        // Only Portal has a start event, so Integration gets no line at all.
        Assert.Contains("Portal:1", text);
        Assert.DoesNotContain("Integration:", text);
    }
}
