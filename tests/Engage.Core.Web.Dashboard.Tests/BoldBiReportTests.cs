/*
 * Checks that the BoldBiReport page calls the initializeBoldBIDashboard JavaScript function twice.
 * The first call is for the reports user's own entity, and the second is for an entity picked from
 * the list. Each call passes the user's bearer token, the chosen language and the BoldBI urls that
 * DashboardTest configures.
 */
using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard.Client.Helpers;
using Engage.Core.Web.Dashboard.Client.Pages;

namespace Engage.Core.Web.Dashboard.Tests;

public class BoldBiReportTests : DashboardTest
{
    [Fact]
    public async Task PickingAnEntityEmbedsTheDashboardForItWithTheUsersTokenAndLanguage()
    {
        await SignIn(RunningServer.ReportsUser);
        AppStateHelper.AppState.CurrentLocalizationLanguageCode = LocalizationLanguageCode.SPA;
        var token = await Engage.Blazor.Utilities.WebAssemblyAppHelper.GetBearerToken();

        var page = Render<BoldBiReport>();
        // The first call happens with no click once the page has loaded, so the test waits up to
        // ten seconds before reading its first argument.
        page.WaitForAssertion(() => Assert.NotEmpty(JSInterop.Invocations["initializeBoldBIDashboard"]), TimeSpan.FromSeconds(10));
        Assert.Equal(Guid.Parse("e0000000-0000-4000-8000-000000000001"), JSInterop.Invocations["initializeBoldBIDashboard"][0].Arguments[0]);
        page.FindAll(".listview__list > div").Single(e => e.TextContent == "Cedar Park Clinic").Click();

        // Last() takes the call made by the click. The expected BoldBI url is BoldBIServerUrl and
        // SiteIdentifier joined by a slash, giving Server.Url + "/bi/site/engage".
        var call = JSInterop.Invocations["initializeBoldBIDashboard"].Last();
        Assert.Equal([Guid.Parse("e0000000-0000-4000-8000-000000000003"), token, LocalizationLanguageCode.SPA,
            $"{Server.Url}/bi/site/engage", "journey-reports", $"{Server.Url}/api/BoldBI/Authorize"], call.Arguments);
    }
}
