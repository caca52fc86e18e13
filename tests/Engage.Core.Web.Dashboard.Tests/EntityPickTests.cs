/*
 * Checks which entity the Portal, RecipientReports and BoldBiReport pages choose on their own when
 * the signed-in user has a single entity of the page's type. StartServer reorders users' entity
 * lists so that this entity is not first. The last test also signs in the developer, clears the
 * tree-view selection and picks an entity from the list by clicking it.
 */
using System.Text.Json.Nodes;
using Engage.Core.Web.Dashboard.Client.Helpers;
using Engage.Core.Web.Dashboard.Client.Pages;

namespace Engage.Core.Web.Dashboard.Tests;

/// <summary>
/// The entity a page picks by itself is the user's single entity of the page's type, wherever it
/// stands in the user's list.
/// </summary>
public class EntityPickTests : DashboardTest
{
    /// <summary>
    /// Lena's child entity comes before her location; Rita's clinic before her publisher, and her
    /// one community last; Dana gets a second publisher.
    /// </summary>
    protected override Task<RunningServer> StartServer() => RunningServer.Start(data =>
    {
        // Ids pads each number to twelve digits in the last group of the id, so Ids(7, 9) yields
        // ids ending in 000000000007 and 000000000009.
        static JsonArray Ids(params int[] ids) => new(ids.Select(i => (JsonNode)$"e0000000-0000-4000-8000-{i:D12}").ToArray());
        // A new top-level Publisher entity with no parent is added so that one user can be given a
        // second publisher.
        data["entities"].AsArray().Add(new JsonObject { ["id"] = "e0000000-0000-4000-8000-000000000010", ["title"] = "Summit Care", ["parent"] = null, ["type"] = "Publisher" });
        var users = data["users"].AsArray();
        // Lena's and Rita's lists are replaced outright, so the array order becomes the order of
        // their lists. Dana's list keeps its entries and gains the new publisher.
        users.Single(u => (string)u["firstName"] == "Lena")["entities"] = Ids(7, 9);
        users.Single(u => (string)u["firstName"] == "Rita")["entities"] = Ids(2, 1, 3, 5);
        users.Single(u => (string)u["firstName"] == "Dana")["entities"].AsArray().Add("e0000000-0000-4000-8000-000000000010");
    });

    [Fact]
    public async Task ThePortalLoadsTheSingleLocation()
    {
        await SignIn(RunningServer.LocationUser);
        var portal = Render<Portal>();
        portal.WaitForAssertion(() => Assert.Contains("New Patient Welcome", Assert.Single(portal.FindAll(".journey-tile")).TextContent), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task RecipientReportsLoadTheSingleCommunity()
    {
        await SignIn(RunningServer.ReportsUser);
        var page = Render<RecipientReports>();
        page.WaitForAssertion(() => Assert.Contains("North Community", page.Find(".webform-column").TextContent), TimeSpan.FromSeconds(10));
    }

    [Fact]
    public async Task TheReportsDashboardOpensOnTheSinglePublisherAndSeveralPublishersPickFromTheList()
    {
        await SignIn(RunningServer.ReportsUser);
        var page = Render<BoldBiReport>();
        page.WaitForAssertion(() => Assert.NotEmpty(JSInterop.Invocations["initializeBoldBIDashboard"]), TimeSpan.FromSeconds(10));
        // The first call comes without any click and carries the id of the single publisher, even
        // though it is not first in the reordered list.
        Assert.Equal(Guid.Parse("e0000000-0000-4000-8000-000000000001"), JSInterop.Invocations["initializeBoldBIDashboard"][0].Arguments[0]);

        await SignIn(RunningServer.Developer);
        // Clearing the tree-view selection keeps the entity chosen in the first render from
        // carrying over into the second.
        AppStateHelper.AppState.SelectedEntityFromTreeview = null;
        page = Render<BoldBiReport>();
        page.FindAll(".listview__list > div").Single(e => e.TextContent == "Lakeside Clinic").Click();
        // Last() is the call produced by the click, not the earlier one from the reports user.
        Assert.Equal(Guid.Parse("e0000000-0000-4000-8000-000000000004"), JSInterop.Invocations["initializeBoldBIDashboard"].Last().Arguments[0]);
    }
}
