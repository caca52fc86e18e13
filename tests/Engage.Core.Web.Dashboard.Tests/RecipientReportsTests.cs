/*
 * Tests the RecipientReports grid for one clinic after StartServer moves the data's recipients
 * into the current and previous month. PickBayview signs in the developer, clicks the clinic and
 * waits for three subscriber rows. Rows reads each top-level row's cell texts, skipping the
 * hierarchy expand cell and detail rows, so column indexes stay the same whether or not a row is
 * expanded. The tests cover masking, grouped subscribers with expandable entries, and the filters
 * and month picker.
 */
using System.Text.Json.Nodes;
using Engage.Core.Web.Dashboard.Client.Pages;

namespace Engage.Core.Web.Dashboard.Tests;

public class RecipientReportsTests : DashboardTest
{
    /// <summary>The data's December recipients started this month, its November ones the month before.</summary>
    protected override Task<RunningServer> StartServer() => RunningServer.Start(data =>
    {
        foreach (var recipient in data["recipients"].AsArray())
        {
            var created = DateTime.Parse(recipient["createdDate"].GetValue<string>());
            // December dates move to this month and all other months move to last month, keeping
            // day, hour and minute. For example, a December 5 entry at 10:30 becomes day 5 of the
            // current month at 10:30.
            var month = DateTime.Today.AddMonths(created.Month == 12 ? 0 : -1);
            recipient["createdDate"] = new DateTime(month.Year, month.Month, created.Day, created.Hour, created.Minute, 0).ToString("s");
        }
    });

    private async Task<IRenderedComponent<RecipientReports>> PickBayview()
    {
        await SignIn(RunningServer.Developer);
        var page = Render<RecipientReports>();
        await page.FindAll(".listview__list > div").Single(e => e.TextContent == "Bayview Clinic").ClickAsync(new());
        page.WaitForAssertion(() => Assert.Equal(3, Rows(page).Count), TimeSpan.FromSeconds(10));
        return page;
    }

    private static List<string[]> Rows(IRenderedComponent<RecipientReports> page) =>
        page.FindAll(".individual-reports__grid > tbody > tr:not(.k-detail-row)").Select(r => r.Children.Where(c => !c.ClassList.Contains("k-hierarchy-cell")).Select(c => c.TextContent.Trim()).ToArray()).ToList();

    [Fact]
    public async Task PickingAnEntityShowsItsMaskedRecipientsAndTheEyeUnmasksOne()
    {
        var page = await PickBayview();
        // Columns 1 and 2 hold the name and phone. The name is fully masked, and the phone shows
        // only its last six digits.
        Assert.Equal(["****", "xxx-x23-4567"], Rows(page)[0][1..3]);

        // The eye icon toggles. The first click brings the unmasked values after a wait of up to
        // ten seconds, and a second click masks them again.
        page.Find(".mask-icon").Click();
        page.WaitForAssertion(() => Assert.Equal(["Maria", "555-123-4567"], Rows(page)[0][1..3]), TimeSpan.FromSeconds(10));
        page.Find(".mask-icon").Click();
        page.WaitForAssertion(() => Assert.Equal(["****", "xxx-x23-4567"], Rows(page)[0][1..3]));
    }

    [Fact]
    public async Task ASubscriberWithSeveralJourneysIsOneRowOfSumsAndAveragesThatOpensOnItsEntries()
    {
        var page = await PickBayview();
        var maria = Rows(page)[0];
        // Columns 3 to 5 read Multiple for a subscriber with several journeys, and column 6 holds
        // the summed value 6. The percentage tooltip shows the average, 38%.
        Assert.Equal(["Multiple", "Multiple", "Multiple", "6"], maria[3..7]);
        Assert.Equal("38%", page.Find(".individual-reports__grid > tbody > tr .tooltip-target[title$='%']").GetAttribute("title"));

        // Only the first row has entries to expand. The other two carry the no-children class.
        Assert.Equal(["", "no-children", "no-children"], page.FindAll(".individual-reports__grid > tbody > tr").Select(r => r.ClassName ?? ""));
        page.Find(".individual-reports__grid > tbody > tr > .k-hierarchy-cell button").Click();
        // Expanding shows two entries with entry method, date and journey name, on day 2 and day 5
        // of the current month. A second click on the same button collapses them.
        page.WaitForAssertion(() => Assert.Equal([["Portal", DateTime.Today.ToString("MM/'02'/yyyy"), "Knee Surgery Prep"], ["Keyword/QR Code", DateTime.Today.ToString("MM/'05'/yyyy"), "Diabetes Basics"]],
            page.FindAll(".k-detail-row .child-grid > tbody > tr").Select(r => r.Children.Skip(3).Take(3).Select(c => c.TextContent.Trim()).ToArray())));
        page.Find(".individual-reports__grid > tbody > tr > .k-hierarchy-cell button").Click();
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".k-detail-row")));
    }

    [Fact]
    public async Task TheFiltersNarrowTheSubscribersAndAnotherMonthLoadsItsOwn()
    {
        var page = await PickBayview();
        // Setting the first filter select to 4 leaves one subscriber, whose column 3 reads Direct.
        page.FindAll("select.filters")[0].Change("4");
        page.WaitForAssertion(() => Assert.Equal("Direct", Assert.Single(Rows(page))[3]));

        // Setting the second filter select to 1 gives two rows. Typing 6543 into the second
        // filter-value box then leaves only the phone ending in 6543.
        page.FindAll("select.filters")[1].Change("1");
        page.WaitForAssertion(() => Assert.Equal(["xxx-x23-4567", "xxx-x87-6543"], Rows(page).Select(r => r[2])));

        page.FindAll("#filter-value")[1].Input("6543");
        page.WaitForAssertion(() => Assert.Equal("Integration", Assert.Single(Rows(page))[3]));

        // The month picker loads from the server. Last month has only the Web Form subscriber, and
        // three months back has no data.
        page.Find(".month-picker").Change(DateTime.Today.AddMonths(-1).ToString("yyyy-MM-01"));
        page.WaitForAssertion(() => Assert.Equal("Web Form", Assert.Single(Rows(page))[3]), TimeSpan.FromSeconds(10));
        page.Find(".month-picker").Change(DateTime.Today.AddMonths(-3).ToString("yyyy-MM-01"));
        page.WaitForAssertion(() => Assert.Contains("No data was returned", page.Find(".individual-reports__grid").TextContent), TimeSpan.FromSeconds(10));
    }
}
