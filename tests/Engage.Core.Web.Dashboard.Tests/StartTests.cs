/*
 * Covers how a session starts. The Auth page stores a token and follows its redirect, Index routes
 * a user by the modules their claims grant, an unknown token loads nobody, and the claim extension
 * methods decide which pages a role list opens. Tests that go through TokenLoginPage set up the
 * localStorage answer themselves instead of calling SignIn.
 */
using System.Security.Claims;
using Engage.Blazor.Utilities;
using Engage.Core.Helpers;
using Engage.Core.Web.Dashboard.Client.Pages;
using Microsoft.AspNetCore.Components;

namespace Engage.Core.Web.Dashboard.Tests;

public class StartTests : DashboardTest
{
    [Fact]
    public async Task SigningInThroughAuthLoadsTheUserAndIndexSendsAnOfficeUserToThePortal()
    {
        var navigation = Services.GetRequiredService<NavigationManager>();
        var token = await Server.TokenFor(RunningServer.OfficeUser);
        // getItem is answered before navigating, so the helper can load the user once the Auth
        // page has stored the token.
        JSInterop.Setup<string>("localStorage.getItem", "bearerToken").SetResult(token);

        navigation.NavigateTo($"/Auth?token={token}&redirect=/");
        Render<TokenLoginPage>().WaitForAssertion(() => Assert.Equal("http://localhost/", navigation.Uri));

        // The second argument of setItem is the stored value, which is the token from the url.
        Assert.Equal(token, JSInterop.VerifyInvoke("localStorage.setItem").Arguments[1]);
        Assert.Equal("owen.office@example.com", WebAssemblyAppHelper.UserInfo.User.Email);
        Assert.True(WebAssemblyAppHelper.ClaimsPrincipal.IsInRole(RoleNames.EngagementPortal));

        // Index navigates while it renders, so the uri can be checked right after.
        Render<Client.Pages.Index>();
        Assert.Equal("http://localhost/engagement/portal", navigation.Uri);
    }

    [Fact]
    public async Task AUserWithoutTheEngagementModuleIsSentToSignIn()
    {
        await SignIn(RunningServer.TrainingUser);
        Render<Client.Pages.Index>();
        // The training user lacks the engagement module, so Index sends them to the sign-in
        // server's login with a redirect back.
        Assert.StartsWith(Server.SignInUrl + "/login?redirect=", Services.GetRequiredService<NavigationManager>().Uri);
    }

    [Fact]
    public async Task AuthFollowsOnlyARedirectOnThisSite()
    {
        var navigation = Services.GetRequiredService<NavigationManager>();
        JSInterop.Setup<string>("localStorage.getItem", "bearerToken").SetResult(await Server.TokenFor(RunningServer.OfficeUser));
        // The url carries the token x while getItem answers with a real token. The redirect points
        // at another host, so it is not followed and the page falls back to /Redirect/Portal.
        navigation.NavigateTo("/Auth?token=x&redirect=http://elsewhere.example/steal");
        Render<TokenLoginPage>().WaitForAssertion(() => Assert.Equal("http://localhost/Redirect/Portal", navigation.Uri));
    }

    [Fact]
    public async Task AnUnknownTokenSignsNobodyIn()
    {
        JSInterop.Setup<string>("localStorage.getItem", "bearerToken").SetResult("not-a-token");
        // Initialize is called directly without SignIn, so the stored value is the unknown token.
        await WebAssemblyAppHelper.Initialize();
        Assert.Null(WebAssemblyAppHelper.UserInfo);
        Assert.False(WebAssemblyAppHelper.ClaimsPrincipal.Identity.IsAuthenticated);
    }

    [Fact]
    public void ClaimsGrantPagesByValueAndDevelopmentRoles()
    {
        // Claims wraps each string as a Role claim.
        Claim[] Claims(params string[] values) => values.Select(v => new Claim(ClaimTypes.Role, v)).ToArray();
        // The portal module role opens the portal but not journey reports. A product manager can
        // view web forms but not the engagement module. The community module role can navigate to
        // Krates while the developer role cannot.
        Assert.True(Claims("UI-Module:Engagement-Portal").CanViewPortal());
        Assert.False(Claims("UI-Module:Engagement-Portal").CanViewJourneyReports());
        Assert.True(Claims("Engage Product Manager").CanViewWebforms());
        Assert.False(Claims("Engage Product Manager").CanViewEngagementModule());
        Assert.False(Claims("Engage Developer").CanNavigateToKrates());
        Assert.True(Claims("UI-Module:Community").CanNavigateToKrates());
    }
}
