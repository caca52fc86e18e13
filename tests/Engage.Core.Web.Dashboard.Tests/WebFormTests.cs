/*
 * Tests for the WebForm page, rendered against a running server after signing in as the developer
 * user. PickBayview is the shared setup: it signs in, renders the page, selects Bayview Clinic
 * from the list view and waits until the journeys grid shows its two rows. The tests then check
 * the grid's titles and signup links, the title search, and the QR-code dialog's PNG image, logo
 * and text. Waits use timeouts because the grid and dialog fill asynchronously after each click.
 */
using System.Globalization;
using Engage.Core.Web.Dashboard.Client.Pages;

namespace Engage.Core.Web.Dashboard.Tests;

public class WebFormTests : DashboardTest
{
    private async Task<IRenderedComponent<WebForm>> PickBayview()
    {
        await SignIn(RunningServer.Developer);
        var page = Render<WebForm>();
        page.FindAll(".listview__list > div").Single(e => e.TextContent == "Bayview Clinic").Click();
        // Waiting for exactly two rows ensures the grid has finished loading before callers start
        // asserting.
        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll(".webform__grid tbody tr").Count), TimeSpan.FromSeconds(10));
        return page;
    }

    [Fact]
    public async Task PickingAnEntityListsItsEnabledJourneysWithTheirLinksAndQrCodes()
    {
        var page = await PickBayview();

        var rows = page.FindAll(".webform__grid tbody tr");
        Assert.Equal(["Knee Surgery Prep", "Diabetes Basics"], rows.Select(r => r.QuerySelector("td").TextContent.Trim()));
        Assert.Equal($"{Server.Url}/signup/f0000000-0000-4000-8000-000000000001", rows[0].QuerySelector(".copyUrl__input").GetAttribute("value"));

        page.Find(".webform__button").Click();
        page.WaitForAssertion(() => Assert.Contains("Scan to get ready for your knee surgery.", page.Find(".k-dialog").TextContent), TimeSpan.FromSeconds(10));
        // The download href is a data URL, so the base64 payload after the comma is decoded and
        // its first four bytes are checked against the PNG signature.
        var png = Convert.FromBase64String(page.Find(".k-dialog a[download]").GetAttribute("href").Split(',')[1]);
        Assert.Equal("\u0089PNG", System.Text.Encoding.Latin1.GetString(png, 0, 4));
        Assert.Equal($"{Server.Url}/media/logo.png", page.Find(".webform-dialog__logo").GetAttribute("src"));
    }

    [Fact]
    public async Task TheSearchNarrowsTheJourneysByTitle()
    {
        var page = await PickBayview();
        page.FindAll("#filter-value")[1].Input("diab");
        page.WaitForAssertion(() => Assert.Equal("Diabetes Basics", Assert.Single(page.FindAll(".webform__grid tbody tr")).QuerySelector("td").TextContent.Trim()));

        // After this button click, the grid is expected to show both journeys again.
        page.Find(".searchbar__btn").Click();
        page.WaitForAssertion(() => Assert.Equal(2, page.FindAll(".webform__grid tbody tr").Count), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task AJourneyWithoutTheUsersLanguageShowsItsQrCodeWithoutExplainer()
    {
        await SignIn(RunningServer.Developer);
        // Spanish culture is set before rendering, so the selected journey lacks text in the
        // user's language.
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("es-ES");
        var page = Render<WebForm>();
        page.FindAll(".listview__list > div").Single(e => e.TextContent == "Cedar Park Clinic").Click();
        page.WaitForAssertion(() => Assert.Single(page.FindAll(".webform__grid tbody tr")), TimeSpan.FromSeconds(10));

        page.Find(".webform__button").Click();
        page.WaitForAssertion(() => Assert.Contains("Cedar Park Clinic", page.Find(".k-dialog").TextContent), TimeSpan.FromSeconds(10));
        // The dialog must render without the renderer recording an unhandled exception.
        Assert.False(Renderer.UnhandledException.IsCompleted);
    }
}
