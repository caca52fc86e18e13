/*
 * A landing page on four routes that sends the user onward according to their claims. After the
 * app helper is initialized, it subscribes to AppState.StateChanged so it re-renders when other
 * components change shared state, and Dispose removes that subscription. Users without engagement
 * access go to the login URL. Portal viewers go to /engagement/portal, and journey-report viewers
 * go to /engagement/reports. Anyone else stays on a page that renders only a title.
 */
using System;
using System.Net.Http;
using System.Security.Claims;
using System.Threading.Tasks;
using Engage.Blazor.Utilities;
using Engage.Core.Helpers;
using Engage.Core.Web.Dashboard.Client.Services;
using Engage.Core.Web.Dashboard.Globals;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;

namespace Engage.Core.Web.Dashboard.Client.Pages;

[Route("/")]
[Route("/Home")]
[Route("/portal")]
[Route("/engagement")]
public class Index : ComponentBase, IDisposable
{
   [Inject]
   private NavigationManager NavManager { get; set; } = default!;

   [Inject]
   private HttpClient Http { get; set; } = default!;

   [Inject]
   protected NavigationManager Navigation { get; set; } = default!;

   [Inject]
   private AppState AppState { get; set; } = default!;

   /// <summary>
   /// The delegate is kept in a field so Dispose can remove this exact instance; a fresh lambda
   /// there would not match the subscription.
   /// </summary>
   private Action<ComponentBase, string>? stateChangedHandler;

   private async Task AppState_StateChanged(ComponentBase source, string property)
   {
      // Changes raised by this component itself are ignored. InvokeAsync runs StateHasChanged on
      // the component's dispatcher.
      if (source != this) await InvokeAsync(StateHasChanged);
   }

   protected override async Task OnInitializedAsync()
   {
      await WebAssemblyAppHelper.EnsureInitialized();

      this.stateChangedHandler = async (ComponentBase source, string property) =>
         await this.AppState_StateChanged(source, property);
      this.AppState.StateChanged += this.stateChangedHandler;

      ClaimsPrincipal principal = WebAssemblyAppHelper.ClaimsPrincipal;
      if (!principal.Claims.CanViewEngagementModule())
      {
         // Both flags are false, so navigation stays client-side and adds a history entry instead
         // of replacing the current one.
         this.Navigation.NavigateTo(WebAssemblyAppHelper.LoginUrl, false, false);
      }
      else
      {
         if (principal.Claims.CanViewPortal())
            this.Navigation.NavigateTo("/engagement/portal", false, false);
         else if (principal.Claims.CanViewJourneyReports())
            this.Navigation.NavigateTo("/engagement/reports", false, false);
      }

      await base.OnInitializedAsync();
   }

   public void Dispose()
   {
      this.AppState.StateChanged -= this.stateChangedHandler;
   }

   protected override void BuildRenderTree(RenderTreeBuilder builder)
   {
      builder.OpenComponent<PageTitle>(0);
      builder.AddAttribute(1, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(2, "Clarity")));
      builder.CloseComponent();

      builder.OpenComponent<AuthorizeView>(4);
      // The authorized content renders nothing, so an authorized user who is not redirected sees
      // only the page title.
      builder.AddAttribute(5, "Authorized", (RenderFragment<AuthenticationState>)(context => contentBuilder => { }));
      builder.CloseComponent();
   }
}
