/*
 * A Blazor page, limited to the listed roles and reachable on four routes, that lets the user pick
 * a business entity and then embeds a report dashboard for it through a JavaScript function. Every
 * selection passes through TreeItemSelectHandler, which stores the entity in the shared AppState,
 * gets a bearer token and passes the entity id, token, language code and configured endpoints to
 * the script. On start it checks for a read-only outage. It auto-selects the user's publisher when
 * there is exactly one, then re-applies whatever selection AppState holds, so a selection made
 * earlier carries over. Rendering shows either an outage notice or a card with the entity list and
 * the dashboard container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Engage.Blazor.Utilities;
using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard.Client.Components;
using Engage.Core.Web.Dashboard.Client.Components.App;
using Engage.Core.Web.Dashboard.Client.Helpers;
using Engage.Core.Web.Dashboard.Client.Services;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Engage.Core.Web.Dashboard.Globals;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Newtonsoft.Json;
using Telerik.Blazor;
using Telerik.Blazor.Components;
using TreeItem = Engage.Core.Web.Dashboard.Client.Components.EntityListView.TreeItem;

namespace Engage.Core.Web.Dashboard.Client.Pages
{
   [Authorize(Roles = "UI-Module:Engagement-Reports-Journey, Engage Super Admin, Engage Developer, Office User Admin, Office User Reports, UI-Module:Engagement-Reports")]
   [Route("/reports")]
   [Route("/journey-reports")]
   [Route("/engagement/journey-reports")]
   [Route("/engagement/reports")]
   public class BoldBiReport : ComponentBase
   {
      [Inject]
      private AppState AppState { get; set; } = default!;

      [Inject] 
      private IStringLocalizer<EngageResource> localizer { get; set; } = default!;
      
      [Inject] IJSRuntime JsRuntime { get; set; } = default!;
      
      public TreeItem SelectedEntity { get; set; }

      public bool IsLoaderVisible { get; set; } = false;
      public TreeItem selectedTreeItem { get; set; }

      /// <summary>
      /// Joins the configured server URL and site identifier with a slash, so "A" and "B" give
      /// "A/B". Like the two fields below, it is read from AppConfig when the component instance is
      /// created.
      /// </summary>
      public string BoldBIHostUrl = $"{WebAssemblyAppHelper.AppConfig.BoldBIServerUrl}/{WebAssemblyAppHelper.AppConfig.SiteIdentifier}";

      public string EmbedDashboardId = WebAssemblyAppHelper.AppConfig.EmbedDashboardId;

      public string BoldBIAuthorizationUrl = WebAssemblyAppHelper.AppConfig.BoldBIAuthorizationUrl;

      private bool isSmallScreen { get; set; }

      private bool isMediumScreen { get; set; }

      private bool ReadOnly { get; set; }

      /// <summary>
      /// Shared by the auto-selection in OnInitializedAsync and by user picks in EntityListView. It
      /// sets the local SelectedEntity, which hides the placeholder text, and the AppState copy,
      /// which survives leaving the page.
      /// </summary>
      private async Task TreeItemSelectHandler(TreeItem treeItem)
      {
         SelectedEntity = treeItem;
         AppState.SelectedEntityFromTreeview = treeItem;

         // A fresh token is fetched on each selection, so every dashboard initialization gets its
         // own token.
         string token = await WebAssemblyAppHelper.GetBearerToken();

         Console.WriteLine("here is the tree item selected");

         // The script receives its arguments by position, so this order must match the JavaScript
         // function's parameter list.
         await JsRuntime.InvokeAsync<object>("initializeBoldBIDashboard", treeItem.Id,token, this.AppState.CurrentLocalizationLanguageCode,BoldBIHostUrl,EmbedDashboardId, BoldBIAuthorizationUrl);

         Console.WriteLine("here the dashboard must rendered...");
      }

      private async Task OnSmallScreenMediaChangeHandler(bool doesMatch)
      {
         // The ternary yields doesMatch in both cases, so the field simply mirrors the media
         // query's current match state.
         this.isSmallScreen = doesMatch ? doesMatch : false;
         await Task.CompletedTask;
      }

      private async Task OnMediumScreenMediaChangeHandler(bool doesMatch)
      {
         this.isMediumScreen = doesMatch ? doesMatch : false;
         await Task.CompletedTask;
      }

      protected override async Task OnInitializedAsync()
      {
         // This is computed before any selection runs. The selection logic below still runs in
         // read-only mode; only the rendering switches to the notice.
         var readOnly = OutageHelper.CheckForReadOnlyOutage(PlannedOutageFeature.Reports);
         
         ReadOnly = readOnly;
         
         List<BusinessEntityDashboardView> userinfo = this.AppState.CurrentAllUserInfo.AccessibleEntities;

         // For example, if the entities are a publisher P and some non-publisher X, the count is 1
         // and P is selected. With zero publishers or two or more, nothing is auto-selected.
         if (userinfo.Where(m => m.Type == BusinessEntityType.Publisher).ToList().Count == 1)
         {
            // The item is built from the one publisher among AccessibleEntities.
            TreeItem item = new TreeItem()
            {
               Id = userinfo.FirstOrDefault(m => m.Type == BusinessEntityType.Publisher).Id,
               Text = userinfo.FirstOrDefault(m => m.Type == BusinessEntityType.Publisher).Title,
               HasChildren = false,
               ParentName = string.Empty,
            };

            await TreeItemSelectHandler(item);
         }

         // If the block above ran, this reads back the item it just built, so the handler runs
         // again for that publisher. Otherwise it holds any earlier selection or null.
         this.selectedTreeItem = AppState.SelectedEntityFromTreeview;

         if (selectedTreeItem != null)
         {
            await TreeItemSelectHandler(this.selectedTreeItem);
         }

         // The loader flag stays true for a fixed 2000 ms after the selection calls. It is then
         // cleared, and StateHasChanged requests a render without the overlay.
         IsLoaderVisible = true;
         await Task.Delay(2000);
         
         await Task.CompletedTask;
         IsLoaderVisible = false;
         StateHasChanged();
      }

      /// <summary>
      /// Sequence numbers are fixed literals per source position, and Blazor's diff matches nodes
      /// by them, so any added node needs its own unused number.
      /// </summary>
      protected override void BuildRenderTree(RenderTreeBuilder builder)
      {
         // Each media query calls its handler with whether the query matches, at first render and
         // on each change.
         builder.OpenComponent<TelerikMediaQuery>(0);
         builder.AddAttribute(1, "Media", WebAssemblyGlobals.SmallScreenMediaQuery);
         builder.AddAttribute(2, "OnChange", EventCallback.Factory.Create<bool>(this, OnSmallScreenMediaChangeHandler));
         builder.CloseComponent();

         builder.OpenComponent<TelerikMediaQuery>(4);
         builder.AddAttribute(5, "Media", WebAssemblyGlobals.MediumScreenMediaQuery);
         builder.AddAttribute(6, "OnChange", EventCallback.Factory.Create<bool>(this, OnMediumScreenMediaChangeHandler));
         builder.CloseComponent();

         builder.OpenComponent<PageTitle>(8);
         builder.AddAttribute(9, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(10, "Reports | Clarity")));
         builder.CloseComponent();

         // The loader sits in an absolutely positioned container drawn over the rest of the page
         // while the flag is set.
         if (IsLoaderVisible)
         {
            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "engage-loader-container position-absolute");
            builder.OpenComponent<Loader>(13);
            builder.CloseComponent();
            builder.CloseElement();
         }

         // In read-only mode no entity list or dashboard container is rendered; only the outage
         // record from OutageHelper is shown.
         if (ReadOnly)
         {
            builder.OpenComponent<ReadOnlyNoticeCard>(14);
            builder.AddAttribute(15, "OutageRecord", OutageHelper.ReportsReadOnlyRecord);
            builder.CloseComponent();
         }
         else
         {
            builder.OpenComponent<TelerikCard>(16);
            builder.AddAttribute(17, "Class", "portal-card report-ui");
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(cardBuilder =>
            {
               cardBuilder.OpenComponent<CardHeader>(19);
               cardBuilder.AddAttribute(20, "ChildContent", (RenderFragment)(headerBuilder =>
               {
                  headerBuilder.OpenComponent<CardTitle>(21);
                  // The localizer returns a LocalizedString; the cast converts it to its text.
                  headerBuilder.AddAttribute(22, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(23, (string)localizer["reports"])));
                  headerBuilder.CloseComponent();
               }));
               cardBuilder.CloseComponent();

               cardBuilder.OpenComponent<CardBody>(25);
               cardBuilder.AddAttribute(26, "Class", "row portal-page-row report-ui-components");
               cardBuilder.AddAttribute(27, "ChildContent", (RenderFragment)(bodyBuilder =>
               {
                  // The entity list appears whatever the publisher count, so a user with zero or
                  // several publishers picks an entity there.
                  bodyBuilder.OpenElement(28, "div");
                  bodyBuilder.AddAttribute(29, "class", "col-lg-3  treeview-col mt-2");
                  bodyBuilder.OpenComponent<EntityListView>(30);
                  // User picks arrive here and go through the same handler as the auto-selection
                  // in OnInitializedAsync.
                  bodyBuilder.AddAttribute(31, "TreeItemSelected", EventCallback.Factory.Create<TreeItem>(this, TreeItemSelectHandler));
                  bodyBuilder.CloseComponent();
                  bodyBuilder.CloseElement();

                  bodyBuilder.OpenComponent<CardSeparator>(32);
                  bodyBuilder.AddAttribute(33, "Orientation", CardOrientation.Vertical);
                  bodyBuilder.CloseComponent();

                  bodyBuilder.OpenElement(34, "div");
                  // The Bootstrap classes hide this column on extra-small screens and show it from
                  // the sm breakpoint up.
                  bodyBuilder.AddAttribute(35, "class", "col-lg-9 p-0 d-none d-sm-block");

                  // The placeholder text appears only until a selection has set SelectedEntity.
                  if (SelectedEntity == null)
                  {
                     bodyBuilder.OpenElement(36, "div");
                     bodyBuilder.AddAttribute(37, "class", "no-selection");

                     bodyBuilder.OpenElement(38, "h5");
                     bodyBuilder.AddAttribute(39, "class", "mt-5 text-center");
                     bodyBuilder.AddContent(40, (string)localizer["no-entity-selected"]);
                     bodyBuilder.CloseElement();

                     bodyBuilder.OpenElement(42, "p");
                     bodyBuilder.AddAttribute(43, "class", "text-center");
                     bodyBuilder.AddContent(44, (string)localizer["please-select-entity"]);
                     bodyBuilder.CloseElement();

                     bodyBuilder.CloseElement();
                  }

                  // This is rendered whether or not an entity is selected, so the element with id
                  // dashboard exists whenever the card is shown.
                  bodyBuilder.AddMarkupContent(45, "<div id=\"dashboard\"></div>");
                  bodyBuilder.CloseElement();
               }));
               cardBuilder.CloseComponent();
            }));
            builder.CloseComponent();
         }

         // This style block is emitted on every render in both branches. It lets Telerik calendar
         // popups overflow their container and uses :after to draw a 43px-high bordered box just
         // above the popup calendar.
         builder.AddMarkupContent(46,
            "<style>\r\n" +
            "    .k-popup .k-calendar,\r\n" +
            "    .k-calendar-view {\r\n" +
            "        overflow: visible !important;\r\n" +
            "    }\r\n" +
            "\r\n" +
            "        .k-popup .k-calendar:after {\r\n" +
            "            content: '';\r\n" +
            "            position: absolute;\r\n" +
            "            width: 310px;\r\n" +
            "            height: 43px;\r\n" +
            "            border: rgba(53,112,195,0.25) solid 5px;\r\n" +
            "            top: -43px;\r\n" +
            "            left: -3px;\r\n" +
            "        }\r\n" +
            "</style>");
      }
   }
}
