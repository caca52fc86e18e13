/*
 * Runs the outage checks against servers whose plannedOutages list is replaced with records built
 * by OutageTest. ReadOnlyOutageTests uses a started read-only Engagement outage, a future
 * read-only reports outage and a future Engagement lockout. LockoutOutageTests uses a started
 * Engagement lockout and a started read-only reports outage. The checks go through OutageHelper,
 * the Portal page and CultureDropdown after the office user is loaded.
 */
using System.Text.Json.Nodes;
using Engage.Blazor.Utilities;
using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard.Client.Helpers;
using Engage.Core.Web.Dashboard.Client.Pages;
using Engage.Core.Web.Dashboard.Client.Shared;
using Microsoft.AspNetCore.Components;

namespace Engage.Core.Web.Dashboard.Tests;

public abstract class OutageTest : DashboardTest
{
    /// <summary>
    /// Each outage starts startsInDays from now and ends three days later, in local time and the
    /// sortable "s" format. A negative value means it has already started, so -1 gives an outage
    /// running from yesterday until two days ahead.
    /// </summary>
    protected static JsonObject Outage(string type, string feature, int startsInDays) => new()
    {
        ["type"] = type, ["feature"] = feature,
        ["starts"] = DateTime.Now.AddDays(startsInDays).ToString("s"), ["ends"] = DateTime.Now.AddDays(startsInDays + 3).ToString("s"),
        ["preTitle"] = "Soon", ["preNotice"] = "Soon, read only", ["title"] = $"{feature} read only", ["notice"] = "Nothing can be sent now"
    };

    /// <summary>
    /// This replaces the whole plannedOutages array, so only the given outages exist.
    /// </summary>
    protected static Task<RunningServer> WithOutages(params JsonObject[] outages) =>
        RunningServer.Start(data => data["plannedOutages"] = new JsonArray(outages));
}

public class ReadOnlyOutageTests : OutageTest
{
    protected override Task<RunningServer> StartServer() =>
        WithOutages(Outage("ReadOnly", "Engagement", -1), Outage("ReadOnly", "ReportsPage", 2), Outage("Lockout", "Engagement", 2));

    [Fact]
    public async Task AStartedReadOnlyOutageShowsItsNoticeInsteadOfThePortal()
    {
        await SignIn(RunningServer.OfficeUser);
        var portal = Render<Portal>();
        Assert.Contains("Engagement read only", portal.Find(".read-only-card").TextContent);
        Assert.Empty(portal.FindAll(".listview__list"));
    }

    [Fact]
    public async Task OnlyAStartedOutageOfTheAskedModuleMakesItReadOnlyAndAFutureLockoutKeepsTheUser()
    {
        await SignIn(RunningServer.OfficeUser);
        // Only the started Engagement outage counts. The reports outage has not begun, so no
        // reports record is held, and Campaigns has no outage at all.
        Assert.True(OutageHelper.CheckForReadOnlyOutage(PlannedOutageFeature.Engagement));
        Assert.False(OutageHelper.CheckForReadOnlyOutage(PlannedOutageFeature.Reports));
        Assert.Null(OutageHelper.ReportsReadOnlyRecord);
        Assert.False(OutageHelper.CheckForReadOnlyOutage(PlannedOutageFeature.Campaigns));

        // The Engagement lockout starts in two days, so the check leaves the user loaded.
        await OutageHelper.CheckForCompleteLockoutOutage();
        Assert.NotNull(WebAssemblyAppHelper.UserInfo);
    }

    [Fact]
    public void ChoosingACultureSavesItAndSetsTheLanguageOfTheApp()
    {
        var dropdown = Render<CultureDropdown>();
        Assert.DoesNotContain("Español (EE. UU.)", dropdown.Find("select").TextContent);

        // Choosing es-ES sets the app's language code to SPA and saves the culture through the
        // blazorCulture.set JavaScript call.
        dropdown.Find("select").Change("es-ES");

        Assert.Equal(LocalizationLanguageCode.SPA, AppStateHelper.AppState.CurrentLocalizationLanguageCode);
        Assert.Equal("es-ES", JSInterop.VerifyInvoke("blazorCulture.set").Arguments[0]);
    }
}

public class LockoutOutageTests : OutageTest
{
    protected override Task<RunningServer> StartServer() =>
        WithOutages(Outage("Lockout", "Engagement", -1), Outage("ReadOnly", "ReportsPage", -1));

    [Fact]
    public async Task AStartedLockoutSignsTheUserOutAndAReportsOutageLeavesEngagementOpen()
    {
        await SignIn(RunningServer.OfficeUser);
        // Reporting is read-only because of the started ReportsPage outage, while the Engagement
        // lockout does not count as read-only.
        Assert.True(OutageHelper.CheckForReadOnlyOutage(PlannedOutageFeature.Reporting));
        Assert.False(OutageHelper.CheckForReadOnlyOutage(PlannedOutageFeature.Engagement));

        await OutageHelper.CheckForCompleteLockoutOutage();

        // A started lockout removes the stored bearer token and navigates to the sign-in server's
        // login url.
        Assert.Equal("bearerToken", JSInterop.VerifyInvoke("localStorage.removeItem").Arguments[0]);
        Assert.StartsWith(Server.SignInUrl + "/login", Services.GetRequiredService<NavigationManager>().Uri);
    }
}
