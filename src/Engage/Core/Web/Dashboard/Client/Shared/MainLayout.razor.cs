/*
 * Renders the signed-in dashboard shell: a header, a collapsible navigation drawer, an optional
 * planned-outage notice panel, the routed page body and a profile window with sign-out. Users who
 * are not authorized are redirected to login instead. A Telerik media query sets
 * isSmallToMedScreen, which picks a compact or a full header and hides the notice panel on smaller
 * screens. User details and outage records come from the injected AppState. Its StateChanged event
 * is subscribed on init and removed in Dispose, so changes made by other components re-render this
 * one. The drawer is reached through a reference captured during rendering, so toggling it only
 * works once the authorized content has rendered.
 */
using Blazor.SubtleCrypto;
using Engage.Core.Data.Shared;
using Engage.Core.Helpers;
using Engage.Core.Web.Dashboard.Client.Components;
using Engage.Core.Web.Dashboard.Client.Pages;
using Engage.Core.Web.Dashboard.Client.Services;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Engage.ServiceFabric.Api.Client;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using System.Net.Http.Json;
using System.Security.Claims;
using Telerik.Blazor.Components;
using Engage.Blazor.Utilities;
using Engage.Core.Web.Dashboard.Globals;
namespace Engage.Core.Web.Dashboard.Client.Shared
{
  /// <summary>
  /// Renders inside TelerikLayout, which supplies the Telerik root component that the media query
  /// and window here sit under.
  /// </summary>
  [Layout(typeof(TelerikLayout))]
  public class MainLayout : LayoutComponentBase, IDisposable
  {
    /// <summary>
    /// Assigned by the reference capture in RenderAuthorizedContent and null until the authorized
    /// content has rendered once, so DrawerButtonHandler depends on that render having happened.
    /// </summary>
    public NavDrawer? navDrawer { get; set; }

    /// <summary>
    /// Read from the app configuration once, when the component instance is created.
    /// </summary>
    public string baseURL { get; } = WebAssemblyAppHelper.AppConfig.ApiRootUrl;

    [Inject]
    HttpClient Http { get; set; }
    [Inject]
    private NavigationManager Navigation { get; set; }

    [Inject]
    private AppState AppState { get; set; }
    [Inject]
    public NavigationManager NavManager { get; set; }

    [Inject]
    IStringLocalizer<EngageResource> localizer { get; set; }
    /// <summary>
    /// Set only by the media query callback in BuildRenderTree, so it stays false, and the full
    /// header renders, until the query reports a match.
    /// </summary>
    bool isSmallToMedScreen { get; set; }
    public bool DrawerIsExpanded { get; set; } = true;
    /// <summary>
    /// Leaves the layout's own DrawerIsExpanded untouched; that flag changes only when the drawer
    /// raises DrawerExpandedChanged.
    /// </summary>
    public void DrawerButtonHandler() => navDrawer.ToggleDrawer();
    /// <summary>
    /// Flips rather than taking a reported value, so it stays in step with the drawer only while
    /// each DrawerExpandedChanged event marks exactly one change from the expanded default.
    /// </summary>
    public void DrawerExpandedHandler() => DrawerIsExpanded = !DrawerIsExpanded;
    public bool UserInfoVisible { get; set; }
    public void DisplayUserInfo() => UserInfoVisible = !UserInfoVisible;

    public bool ShowNotices { get; set; } = false;
    /// <summary>
    /// Forwarded straight from AppState, so each render sees whatever list AppState holds; the
    /// render code calls Count() on it and expects it to be set.
    /// </summary>
    public List<PlannedOutageRecord>? ActivePlannedOutageRecords => AppState.ActivePlannedOutageRecords;

    public void ToggleNoticesHandler() => ShowNotices = !ShowNotices;

    /// <summary>
    /// Takes the first letter of the first name plus the first letter of each space-separated part
    /// of the last name; FirstName Ann with LastName van Dyk gives AvD.
    /// </summary>
    string GetUserInitials() => $"{AppState.CurrentUser?.FirstName?.FirstOrDefault()}{string.Join("",AppState.CurrentUser?.LastName?.Split(" ").Select(m => m?.FirstOrDefault()))}";
    /// <summary>
    /// Read on each render, so an outage's notice text replaces its pre-notice once it starts.
    /// </summary>
    public DateTime CurrentDateTime => DateTime.Now;

    protected override async Task OnInitializedAsync() {
      // Pairs with the removal in Dispose; without it AppState would keep a reference to, and keep
      // calling, a disposed layout.
      AppState.StateChanged += OnAppStateChanged;
    }

    /// <summary>
    /// The event takes a void-returning handler, so this wrapper awaits the Task-returning method.
    /// </summary>
    private async void OnAppStateChanged(ComponentBase source, string property) => await AppState_StateChanged(source, property);

    private async Task AppState_StateChanged(ComponentBase source, string property) {
      // Changes raised by this layout itself are skipped. InvokeAsync runs StateHasChanged on the
      // renderer's context because the event can be raised from outside this component's own event
      // handling.
      if (source != this) {
        await InvokeAsync(StateHasChanged);
      }
    }

    public void Dispose()
    {
      AppState.StateChanged -= OnAppStateChanged;
    }

    async Task BeginSignOut() => await TokenAuthUtilities.Logout();

    async Task NavigateToHome()
    {
      // Users whose claims pass the check leave the app with a forced full page load to the
      // configured home page's auth path. The bearer token and the home page itself, as redirect
      // target, are both URL-escaped so characters such as & or / in them cannot break the query
      // string.
      if (WebAssemblyAppHelper.ClaimsPrincipal.Claims.CanNavigateToKrates())
      {
        var securityToken = await WebAssemblyAppHelper.GetBearerToken();
        var homePageUrl = WebAssemblyAppHelper.AppConfig.HomePageUrl;
        var url = $"{homePageUrl}/auth?redirect={Uri.EscapeDataString(homePageUrl)}&token={Uri.EscapeDataString(securityToken)}";
        NavManager.NavigateTo(url, true);

      }
      else
      {
        // Otherwise stays inside the app with client-side navigation and no forced reload.
        NavManager.NavigateTo("/engagement/portal");
      }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      // The callback uses this as receiver, so after isSmallToMedScreen changes the layout
      // re-renders and switches its header and notice layout.
      builder.OpenComponent<TelerikMediaQuery>(0);
      builder.AddAttribute(1, "Media", WebAssemblyGlobals.MediumScreenMediaQuery);
      builder.AddAttribute(2, "OnChange", EventCallback.Factory.Create<bool>(this, (bool doesMatch) => { isSmallToMedScreen = doesMatch; }));
      builder.CloseComponent();
      builder.AddMarkupContent(3, "\r\n\r\n");
      // Authorized users get the full shell including Body; everyone else gets a RedirectToPage
      // pointed at the login URL.
      builder.OpenComponent<AuthorizeView>(4);
      builder.AddAttribute(5, "Authorized", (RenderFragment<AuthenticationState>)(context => RenderAuthorizedContent));
      // These sequence numbers continue after the ones RenderAuthorizedContent uses; they need to
      // stay fixed per source position for diffing, not to appear in ascending order.
      builder.AddAttribute(121, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => content =>
      {
        content.OpenComponent<RedirectToPage>(122);
        content.AddAttribute(123, "RedirectValue", WebAssemblyAppHelper.LoginUrl);
        content.CloseComponent();
      }));
      builder.CloseComponent();
    }

    private void RenderAuthorizedContent(RenderTreeBuilder builder)
    {
      builder.OpenElement(6, "div");
      builder.AddAttribute(7, "class", "flex-container pageview p-2");
      // Compact header: a menu icon that becomes an X depending on DrawerIsExpanded, the logo and
      // the initials, without the account title.
      if (isSmallToMedScreen)
      {
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "header row justify-content-around align-items-center");

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "col-2 d-flex pr-3");
        builder.OpenElement(12, "span");
        builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DrawerButtonHandler));
        builder.AddAttribute(14, "class", "expand-nav-button");
        if (DrawerIsExpanded)
        {
          builder.AddMarkupContent(15, "<span><i class=\"fa-solid fa-bars\"></i></span>");
        }
        else
        {
          builder.AddMarkupContent(16, "<span><i class=\"fa-solid fa-x\"></i></span>");
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(17, "\r\n                    ");

        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "class", "col-8 d-flex justify-content-center");
        builder.OpenElement(20, "span");
        builder.AddAttribute(21, "class", "navbar-brand");
        builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateToHome));
        builder.AddMarkupContent(23, "<img src=\"/images/Final CLARITY LOGO.png\" alt=\"Contoso Ltd\">");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(24, "\r\n                    ");

        builder.OpenElement(25, "div");
        builder.AddAttribute(26, "class", "col-2 d-flex justify-content-end");
        builder.OpenElement(27, "span");
        builder.AddAttribute(28, "class", "profile-icon p-2");
        builder.AddAttribute(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DisplayUserInfo));
        // The null-conditional chain renders nothing when the user or a name is missing. Unlike
        // GetUserInitials, only the first letter of the whole last name is used, so van Dyk gives
        // v.
        builder.AddContent(30, AppState?.CurrentUser?.FirstName?.FirstOrDefault());
        builder.AddContent(31, AppState?.CurrentUser?.LastName?.FirstOrDefault());
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
      }
      else
      {
        // Full header: a chevron whose rotation class follows DrawerIsExpanded, the logo, the
        // current account's title and the initials.
        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "header row justify-content-between align-items-center");

        builder.OpenElement(34, "div");
        builder.AddAttribute(35, "class", "col-lg-3 col-12 align-items-center d-flex");
        builder.OpenElement(36, "span");
        builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DrawerButtonHandler));
        builder.AddAttribute(38, "class", "expand-nav-button");
        builder.OpenElement(39, "span");
        builder.AddAttribute(40, "class", "drawer-button-icon " + (DrawerIsExpanded ? "rotate-left" : "rotate-right"));
        builder.AddMarkupContent(41, "<i class=\"fa-solid fa-angle-left\"></i>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(42, "\r\n\r\n                        ");
        builder.OpenElement(43, "span");
        builder.AddAttribute(44, "class", "navbar-brand");
        builder.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateToHome));
        builder.AddMarkupContent(46, "<img src=\"/images/Final CLARITY LOGO.png\" alt=\"Contoso Ltd\">");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(47, "\r\n                    ");

        builder.OpenElement(48, "div");
        builder.AddAttribute(49, "class", "col-lg-4 justify-content-end d-flex align-items-center mr-2");
        builder.OpenElement(50, "span");
        builder.AddAttribute(51, "class", "pr-4");
        // Unlike the initials, this reads CurrentUserAccount without a null check, so AppState
        // must hold an account before the full header renders.
        builder.AddContent(52, AppState.CurrentUserAccount.Title);
        builder.CloseElement();
        builder.AddMarkupContent(53, "\r\n                        ");
        builder.OpenElement(54, "span");
        builder.AddAttribute(55, "class", "profile-icon p-2");
        builder.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DisplayUserInfo));
        builder.AddContent(57, AppState?.CurrentUser?.FirstName?.FirstOrDefault());
        builder.AddContent(58, AppState?.CurrentUser?.LastName?.FirstOrDefault());
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
      }

      builder.OpenElement(59, "div");
      builder.AddAttribute(60, "class", "main-content row");

      builder.OpenElement(61, "div");
      builder.AddAttribute(62, "class", "sidebar d-flex flex-column pl-2");
      builder.OpenComponent<NavDrawer>(63);
      // Both callbacks use this as receiver, so the layout re-renders after the drawer reports an
      // expansion change or asks to toggle the notices.
      builder.AddAttribute(64, "DrawerExpandedChanged", EventCallback.Factory.Create<bool>(this, DrawerExpandedHandler));
      builder.AddAttribute(65, "OnToggleNotices", EventCallback.Factory.Create(this, ToggleNoticesHandler));
      // The drawer receives only whether any outage is active, not the records themselves.
      builder.AddAttribute(66, "ActiveOutages", ActivePlannedOutageRecords.Count() > 0);
      builder.AddAttribute(67, "AreNoticesVisible", ShowNotices);
      // Refills navDrawer on each render so the header buttons can call ToggleDrawer on the
      // current instance.
      builder.AddComponentReferenceCapture(68, value => navDrawer = (NavDrawer)value);
      builder.CloseComponent();
      builder.CloseElement();
      builder.AddMarkupContent(69, "\r\n\r\n                ");

      builder.OpenElement(70, "div");
      builder.AddAttribute(71, "class", "body px-lg-4 px-sm-0");
      // The notice panel sits above the page body and shows only on larger screens; on smaller
      // ones ShowNotices can be true with nothing displayed.
      if (ShowNotices && !isSmallToMedScreen)
      {
        builder.OpenElement(72, "div");
        builder.AddAttribute(73, "class", "notices-container");
        if (ActivePlannedOutageRecords.Count() > 0)
        {
          foreach (var outage in ActivePlannedOutageRecords)
          {
            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "notice-card");
            // Before an outage starts, its pre-title and pre-notice are shown, and from its start
            // on, the main title and notice. With Starts at 10:00, a render at 09:59 shows the
            // pre-text and one at exactly 10:00 the main text, since the comparison is strict.
            if (CurrentDateTime < outage.Starts)
            {
              builder.OpenElement(76, "h6");
              builder.AddAttribute(77, "class", "font-weight-bold");
              builder.AddContent(78, outage.PreTitle);
              builder.CloseElement();
              builder.AddMarkupContent(79, "\r\n                                            ");
              builder.OpenElement(80, "p");
              builder.AddContent(81, outage.PreNotice);
              builder.CloseElement();
              if (!string.IsNullOrEmpty(outage.MoreInfoUrl))
              {
                builder.OpenElement(82, "a");
                builder.AddAttribute(83, "href", outage.MoreInfoUrl);
                builder.AddContent(84, "View more details");
                builder.CloseElement();
              }
            }
            else
            {
              builder.OpenElement(85, "h6");
              builder.AddAttribute(86, "class", "font-weight-bold");
              builder.AddContent(87, outage.Title);
              builder.CloseElement();
              builder.AddMarkupContent(88, "\r\n                                            ");
              builder.OpenElement(89, "p");
              builder.AddContent(90, outage.Notice);
              builder.CloseElement();
              if (!string.IsNullOrEmpty(outage.MoreInfoUrl))
              {
                builder.OpenElement(91, "a");
                builder.AddAttribute(92, "href", outage.MoreInfoUrl);
                // Only the main-notice link opens in a new tab; the pre-notice link above opens in
                // the same tab.
                builder.AddAttribute(93, "target", "_blank");
                builder.AddContent(94, "View more details");
                builder.CloseElement();
              }
            }
            builder.CloseElement();
          }
        }
        else
        {
          // A fixed placeholder card when the list is empty, so an open panel is never blank.
          builder.AddMarkupContent(95, "<div class=\"notice-card\"><p class=\"fw-bold\">\r\n                                      No active notices\r\n                                    </p>\r\n                                    <p class=\"mb-1\">\r\n                                        There are no active notices in effect.\r\n                                    </p></div>");
        }
        builder.CloseElement();
      }
      // The routed page renders after the notices, inside the same body column.
      builder.AddContent(96, Body);
      builder.CloseElement();

      builder.CloseElement();
      builder.CloseElement();
      builder.AddMarkupContent(97, "\r\n\r\n\r\n        ");

      // The profile window is rendered outside the main content row, and Top places it 54px from
      // the top.
      builder.OpenComponent<TelerikWindow>(98);
      // Visibility is driven by UserInfoVisible, and a close by the window itself, such as an
      // overlay click, resets the flag.
      builder.AddAttribute(99, "Visible", UserInfoVisible);
      builder.AddAttribute(124, "VisibleChanged", EventCallback.Factory.Create<bool>(this, (bool visible) => UserInfoVisible = visible));
      builder.AddAttribute(100, "CloseOnOverlayClick", true);
      builder.AddAttribute(101, "Class", "profile-dialog");
      builder.AddAttribute(102, "Top", "54px");
      // Reads CurrentUser with no null checks, unlike the header initials, so it expects AppState
      // to hold a user record.
      builder.AddAttribute(103, "WindowContent", (RenderFragment)(content =>
      {
        content.OpenElement(104, "div");
        content.AddAttribute(105, "class", "px-3");
        content.OpenElement(106, "p");
        content.AddAttribute(107, "style", "font-size:16px;margin-bottom:7px;");
        content.AddContent(108, AppState.CurrentUser.FirstName);
        content.AddContent(109, " ");
        content.AddContent(110, AppState.CurrentUser.LastName);
        content.CloseElement();
        content.AddMarkupContent(111, "\r\n                    ");
        content.OpenElement(112, "p");
        content.AddAttribute(113, "style", "font-size:14px;margin-bottom:7px;");
        content.AddContent(114, AppState.CurrentUser.Email);
        content.CloseElement();
        content.CloseElement();
        content.AddMarkupContent(115, "\r\n                <hr class=\"m-0 mx-2\">\r\n                ");
        content.OpenElement(116, "div");
        content.AddAttribute(117, "class", "logout-row p-3");
        // Clicking anywhere on the row starts sign-out through TokenAuthUtilities.Logout.
        content.AddAttribute(118, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, BeginSignOut));
        content.AddMarkupContent(119, "<p class=\"mb-0\">\r\n                        Logout\r\n                    </p>\r\n                    ");
        content.AddMarkupContent(120, "<span class><i class=\"fa-solid fa-arrow-right-from-bracket\"></i></span>");
        content.CloseElement();
      }));
      builder.CloseComponent();
    }
  }
}
