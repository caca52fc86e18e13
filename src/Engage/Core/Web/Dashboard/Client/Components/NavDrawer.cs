/*
 * Builds the signed-in user's side navigation by hand in BuildRenderTree. On initialization it
 * reads the user's claims to decide which page links and which module-switcher entries exist, then
 * renders them inside a Telerik drawer that only authorized users see. Clicking a page item, or
 * pressing Enter on it, refreshes outage data, runs outage checks and then navigates. Any later
 * URL change reselects the matching item. Media-query callbacks switch the drawer between overlay
 * and push layouts and record whether the screen is small, which decides whether Notices shows and
 * whether navigating toggles the drawer. AppState and NavigationManager handlers are attached in
 * OnInitialized and detached in Dispose.
 */
using BlazorApplicationInsights;
using Engage.Blazor.Utilities;
using Engage.Core.Data.Shared;
using Engage.Core.Helpers;
using Engage.Core.Web.Dashboard.Client.Helpers;
using Engage.Core.Web.Dashboard.Client.Services;
using Engage.Core.Web.Dashboard.Client.Shared;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Engage.Core.Web.Dashboard.Globals;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using Telerik.Blazor.Components;

namespace Engage.Core.Web.Dashboard.Client.Components
{
    public class NavDrawer : ComponentBase, IDisposable
    {
        [Inject]
        private IApplicationInsights AppInsights { get; set; }
        [Inject]
        private AppState AppState { get; set; }
        [Inject]
        protected IJSRuntime JsRuntime { get; set; }
        [Inject]
        private IEngageDataManager _dataManager { get; set; }
        [Inject]
        private NavigationManager Navigation { get; set; }
        /// <summary>
        /// Filled in OnInitializedAsync with the engagement entry always first, so a count above
        /// one means the user may switch to at least one other module.
        /// </summary>
        public List<ModuleItem> ModuleItems { get; set; } = new List<ModuleItem>();
        /// <summary>
        /// Assigned by the component reference capture in BuildRenderTree. It stays null until the
        /// drawer inside the Authorized fragment has rendered once, and ToggleDrawer calls through
        /// it.
        /// </summary>
        private TelerikDrawer<DrawerItem> DrawerRef { get; set; }

        public bool MiniMode { get; set; } = true;
        /// <summary>
        /// Local copy of the expanded state. It is passed to the drawer as Expanded and decides
        /// whether item text is rendered next to the icons. ToggleDrawer reports changes to the
        /// parent through DrawerExpandedChanged.
        /// </summary>
        public bool DrawerExpanded { get; set; }
        [Parameter]
        public EventCallback<bool> DrawerExpandedChanged { get; set; }
        [Parameter]
        public EventCallback OnToggleNotices { get; set; }
        /// <summary>
        /// Only adds the badge dot to the Notices item.
        /// </summary>
        [Parameter] public bool ActiveOutages { get; set; }
        /// <summary>
        /// Owned by the parent, which flips it in response to OnToggleNotices. Here it only
        /// highlights the Notices item.
        /// </summary>
        [Parameter] public bool AreNoticesVisible { get; set; }
        /// <summary>
        /// Written by the second media-query callback. When true, the Notices item is hidden and
        /// SelectAndNavigate toggles the drawer after navigating.
        /// </summary>
        public bool isSmallToMedScreen { get; set; }
        /// <summary>
        /// Compared by reference with NavigablePages entries and HelpItem to choose the highlight
        /// class, so it must hold one of those same instances.
        /// </summary>
        private DrawerItem SelectedItem { get; set; }
        /// <summary>
        /// Holds only the items the claims allow, in the order they were added, which is also the
        /// display order.
        /// </summary>
        private List<DrawerItem> NavigablePages { get; set; } = new List<DrawerItem>();
        /// <summary>
        /// Holds at most one item, added in OnInitializedAsync when AppState has a current user.
        /// </summary>
        private List<DrawerItem> LogoutItem { get; set; } = new List<DrawerItem>();
        public DrawerItem HelpItem { get; set; } = new DrawerItem();
        public DrawerItem NoticesItem { get; set; } = new DrawerItem();
        private string SmallScreenMediaQuery { get; set; } = $"(max-width: 480px)";
        public DrawerMode DrawerMode { get; set; }

        [Inject]
        public IStringLocalizer<EngageResource> localizer { get; set; }


        /// <summary>
        /// Awaits the token logout and then forces a full page load of /Home. Because forceLoad is
        /// true, the app restarts, and in-memory state such as AppState starts fresh.
        /// </summary>
        protected async Task Logout()
        {
            await TokenAuthUtilities.Logout();
            Navigation.NavigateTo("/Home", true);
        }

        /// <summary>
        /// Rerenders only when another component raised the change. Changes this component reports
        /// itself, such as SetActivePlannedOutageRecordsAsync(this), are skipped because
        /// SelectAndNavigate calls StateHasChanged on its own. InvokeAsync runs the render on the
        /// renderer's context whatever thread raised the event.
        /// </summary>
        private async Task AppState_StateChanged(ComponentBase source, string property)
        {
            if (source != this)
                await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Adapts the Task-returning handler to the StateChanged event's delegate shape. Because it
        /// is async void, exceptions are not passed back to whoever raised the event.
        /// </summary>
        private async void OnAppStateChanged(ComponentBase source, string property)
        {
            await AppState_StateChanged(source, property);
        }

        /// <summary>
        /// Both subscriptions made here are removed in Dispose. The console line writes the
        /// ActiveOutages parameter value to the browser console.
        /// </summary>
        protected override void OnInitialized()
        {
            AppState.StateChanged += OnAppStateChanged;
            Navigation.LocationChanged += LocationChangedHandler;
            Console.WriteLine(ActiveOutages);

        }

        protected override async Task OnInitializedAsync()
        {
            // Claims come from the static WebAssemblyAppHelper principal rather than the cascading
            // AuthenticationState. Each Can... check below is evaluated against this claim set.
            var claims = WebAssemblyAppHelper.ClaimsPrincipal.Claims;

            // Feature "Engagement" or "Reports" decides which read-only outage check
            // SelectAndNavigate runs. An item without a Feature runs neither check.
            var portalPage = new DrawerItem
            {
                Feature = "Engagement",
                Text = $"{localizer["portal"]}",
                Url = "engagement/portal",
                Icon = "fa-regular fa-message",
                SelectedIcon = "fa-regular fa-message",
                DataAttribute = "Portal"
            };
            var webFormPage = new DrawerItem
            {
                Feature = "Engagement",
                Text = $"{localizer["web-form"]}",
                Url = "engagement/webform",
                Icon = "fa-regular fa-window-maximize",
                SelectedIcon = "fa-regular fa-window-maximize",
                DataAttribute = "Web Form"
            };

            var usersPage = new DrawerItem
            {
                Text = $"{localizer["users"]}",
                Url = "users",
                Icon = "mdi mdi-account-multiple-outline",
                SelectedIcon = "mdi mdi-account-multiple"
            };

            var reportsPage = new DrawerItem
            {
                Feature = "Reports",
                Text = $"Telerik Reports",
                Url = "telerik-reports",
                Icon = "fa-solid fa-chart-line",
                SelectedIcon = "fa-solid fa-chart-line"
            };

            var journeyReports = new DrawerItem
            {
                Feature = "Reports",
                Text = $"{localizer["journey-reports"]}",
                Url = "engagement/journey-reports",
                Icon = "fa-solid fa-chart-line",
                SelectedIcon = "fa-solid fa-chart-bar",
                DataAttribute = "Journey Reports"
            };
            var recipientReports = new DrawerItem
            {
                Feature = "Reports",
                Text = $"{localizer["recipient-reports"]}",
                Url = "engagement/recipient-reports",
                Icon = "fa-solid fa-chart-bar",
                SelectedIcon = "fa-solid fa-chart-bar",
                DataAttribute = "Recipient Reports"
            };

            var settingsPage = new DrawerItem
            {
                Text = $"{localizer["settings"]}",
                Url = "settings",
                Icon = "fa-solid fa-gear",
                SelectedIcon = "fa-solid fa-gear"
            };

            // HelpItem is not part of NavigablePages. It has no Url and is rendered on its own in
            // the bottom list.
            HelpItem = new DrawerItem
            {
                Text = $"{localizer["support"]}",
                Icon = "fa-regular fa-circle-question",
                SelectedIcon = "fa-solid fa-circle-question",
                DataAttribute = "Support"
            };

            // The order of these checks is the order items appear: portal, journey reports,
            // Telerik reports, recipient reports, web form. For example, a user holding only the
            // journey-report and webform claims sees two items, in that order.
            if (claims.CanViewPortal())
                NavigablePages.Add(portalPage);

            if (claims.CanViewJourneyReports())
                NavigablePages.Add(journeyReports);

            // The reports item is shown when either claim holds.
            if (claims.CanPreviewBoldBi() || claims.CanViewDevelopmentFeatures())
                NavigablePages.Add(reportsPage);

            if (claims.CanViewIndividualRecipientReport())
                NavigablePages.Add(recipientReports);

            if (claims.CanViewWebforms())
                NavigablePages.Add(webFormPage);



            // The current module has an empty Url. The other modules build absolute URLs by plain
            // string concatenation of a configured base URL and a path.
            var engagementModule = new ModuleItem
            {
                DisplayName = $"{localizer["engagement"]}",
                Url = ""
            };

            var analyticsModule = new ModuleItem
            {
                DisplayName = $"{localizer["analytics"]}",
                Url = WebAssemblyAppHelper.AppConfig.ModuleSwitcherAPXBaseUrl + WebAssemblyAppHelper.AnalyticsModulePath
            };

            var communityModule = new ModuleItem
            {
                DisplayName = $"{localizer["community"]}",
                Url = WebAssemblyAppHelper.AppConfig.ModuleSwitcherAPXBaseUrl + WebAssemblyAppHelper.CommunityModulePath
            };

            var trainingModule = new ModuleItem
            {
                DisplayName = $"{localizer["training"]}",
                Url = WebAssemblyAppHelper.AppConfig.ModuleSwitcherAPXBaseUrl + WebAssemblyAppHelper.TrainingModulePath
            };

            var adminModule = new ModuleItem
            {
                DisplayName = $"{localizer["administration"]}",
                Url = WebAssemblyAppHelper.AppConfig.HomePageUrl + "/users"
            };

            // Added unconditionally. The dropdown appears only when one of the claim-gated modules
            // below is added as well.
            ModuleItems.Add(engagementModule);

            if (claims.CanViewTrainingModule())
                ModuleItems.Add(trainingModule);

            if (claims.CanViewAnalyticsModule())
                ModuleItems.Add(analyticsModule);

            if (claims.CanViewCommunityModule())
                ModuleItems.Add(communityModule);

            if (claims.CanViewAdminModule())
                ModuleItems.Add(adminModule);

            GetCurrentPage();
            // Highlights the item matching the URL the app was opened on, so the first render
            // already shows the right selection.
            SelectCurrentPageInDrawer();

            if (AppState.CurrentUser != null)
            {
                LogoutItem.Add(new DrawerItem
                {
                    Text = $"{localizer["logout"]}",
                    Url = "reports",
                    Icon = "mdi mdi-logout-variant",
                    SelectedIcon = "mdi mdi-logout-variant"
                });
            }


            // Set true at the end of initialization. ScreenSizeHandler can override it when the
            // media query reports.
            DrawerExpanded = true;
            await base.OnInitializedAsync();
        }

        private void SelectCurrentPageInDrawer()
        {
            var currentPageUrl = GetCurrentPage().ToLowerInvariant();
            var currentNavigablePageItem = NavigablePages
                .Where(p => p.Url?.ToLowerInvariant() == currentPageUrl)
                .FirstOrDefault();

            if (currentNavigablePageItem != null)
                SelectedItem = currentNavigablePageItem;
        }

        public string GetCurrentPage()
        {
            var currentPage = Navigation.Uri.Split('?')[0].Substring(Math.Min(Navigation.Uri.Length, Navigation.BaseUri.Length));
            if (!string.IsNullOrWhiteSpace(currentPage))
                return currentPage;
            else
                return "/";
        }

        /// <summary>
        /// Runs on every navigation, including the client-side ones SelectAndNavigate starts. The
        /// handler is synchronous, so the rerender is queued through InvokeAsync without being
        /// awaited.
        /// </summary>
        private void LocationChangedHandler(object sender, Microsoft.AspNetCore.Components.Routing.LocationChangedEventArgs e)
        {
            SelectCurrentPageInDrawer();
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Blazor calls this when the component leaves the tree. Detaching the handlers stops the
        /// longer-lived AppState and NavigationManager services from holding this instance and
        /// asking it to rerender.
        /// </summary>
        void IDisposable.Dispose()
        {
            AppState.StateChanged -= OnAppStateChanged;
            Navigation.LocationChanged -= LocationChangedHandler;
        }

        /// <summary>
        /// Refreshes the planned-outage records, then checks for a complete lockout, then runs the
        /// read-only check that matches item.Feature. Only after these steps does it change
        /// SelectedItem and navigate. Navigation is client-side (forceLoad false), so it also
        /// raises LocationChanged, which reselects by URL.
        /// </summary>
        private async Task SelectAndNavigate(DrawerItem item)
        {
            await Task.CompletedTask;
            await AppState.SetActivePlannedOutageRecordsAsync(this);
            await OutageHelper.CheckForCompleteLockoutOutage();

            if (item.Feature == "Engagement")
            {
                OutageHelper.CheckForReadOnlyOutage(PlannedOutageFeature.Campaigns);
            }
            else if (item.Feature == "Reports")
            {
                OutageHelper.CheckForReadOnlyOutage(PlannedOutageFeature.Reports);
            }

            SelectedItem = item;

            Navigation.NavigateTo(SelectedItem.Url, forceLoad: false, replace: false);
            // On small screens the drawer is an overlay, so toggling after a pick closes the
            // overlay that was opened to make it.
            if (isSmallToMedScreen)
                ToggleDrawer();

            StateHasChanged();

        }

        /// <summary>
        /// Sets the local flag only. Unlike ToggleDrawer, it does not notify the parent.
        /// </summary>
        public void DrawerStateChange(bool value)
        {
            DrawerExpanded = value;
        }

        /// <summary>
        /// When the query matches, the drawer becomes a hidden overlay without mini mode. Otherwise
        /// it becomes an expanded push drawer with mini mode.
        /// </summary>
        public void ScreenSizeHandler(bool screenMatchesMediaQuery)
        {
            if (screenMatchesMediaQuery)
            {
                DrawerMode = DrawerMode.Overlay;
                MiniMode = false;
                DrawerExpanded = false;
            }
            else
            {
                DrawerMode = DrawerMode.Push;
                MiniMode = true;
                DrawerExpanded = true;
            }
        }
        /// <summary>
        /// Starts the drawer's own toggle, flips the local flag, and sends the new value to the
        /// parent. Neither async call is awaited.
        /// </summary>
        public void ToggleDrawer()
        {
            DrawerRef.ToggleAsync();
            DrawerExpanded = !DrawerExpanded;
            DrawerStateChanged();
        }

        public async Task DrawerStateChanged()
        {
            await DrawerExpandedChanged.InvokeAsync(DrawerExpanded);
        }

        public void KeyUp(KeyboardEventArgs args, DrawerItem item)
        {
            if (args.Key == "Enter")
            {
                // Enter on the item whose icon is the logout icon logs out, and on Help it opens the
                // help widget as a click does. Any other item navigates. The calls run without
                // being awaited.
                if (item.Icon == "mdi mdi-logout-variant")
                    Logout();
                else if (item == HelpItem)
                    TriggerIntercom();
                else
                    SelectAndNavigate(item);
            }
        }

        /// <summary>
        /// Forwards to the parent, which owns AreNoticesVisible.
        /// </summary>
        public async Task ToggleNotices()
        {
            await OnToggleNotices.InvokeAsync();

        }

        /// <summary>
        /// Only writes a line to the browser console. It is reached by click and by Enter on the
        /// help item.
        /// </summary>
        public void TriggerIntercom()
        {
            Console.WriteLine("intercom triggered");
        }

        /// <summary>
        /// Both media-query components watch the same query. The first drives the layout through
        /// ScreenSizeHandler, and the second only stores the flag. The drawer sits inside
        /// AuthorizeView's Authorized fragment, so unauthorized users get only the media queries.
        /// The literal sequence numbers are what Blazor diffs on, so each must stay fixed for its
        /// source position.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikMediaQuery>(0);
            builder.AddAttribute(1, "Media", WebAssemblyGlobals.MediumScreenMediaQuery);
            builder.AddAttribute(2, "OnChange", EventCallback.Factory.Create<bool>(this, ScreenSizeHandler));
            builder.CloseComponent();

            builder.OpenComponent<TelerikMediaQuery>(4);
            builder.AddAttribute(5, "Media", WebAssemblyGlobals.MediumScreenMediaQuery);
            builder.AddAttribute(6, "OnChange", EventCallback.Factory.Create<bool>(this, doesMatch => isSmallToMedScreen = doesMatch));
            builder.CloseComponent();

            builder.OpenComponent<AuthorizeView>(8);
            builder.AddAttribute(9, "Authorized", (RenderFragment<AuthenticationState>)(context => authorizedBuilder =>
            {
                authorizedBuilder.OpenComponent<TelerikDrawer<DrawerItem>>(10);
                authorizedBuilder.AddAttribute(11, "Data", NavigablePages);
                authorizedBuilder.AddAttribute(12, "Expanded", DrawerExpanded);
                authorizedBuilder.AddAttribute(13, "Mode", DrawerMode);
                authorizedBuilder.AddAttribute(14, "Width", "240px");
                authorizedBuilder.AddAttribute(15, "SelectedItem", SelectedItem);
                authorizedBuilder.AddAttribute(16, "SelectedItemChanged", EventCallback.Factory.Create<DrawerItem>(this, value => SelectedItem = value));
                // The template ignores the items the drawer passes in and builds everything from
                // this component's fields.
                authorizedBuilder.AddAttribute(17, "Template", (RenderFragment<IEnumerable<DrawerItem>>)(drawer => templateBuilder => BuildDrawerTemplate(templateBuilder)));
                authorizedBuilder.AddAttribute(86, "DrawerContent", (RenderFragment)(contentBuilder => { }));
                // Reassigns DrawerRef after each render of the drawer.
                authorizedBuilder.AddComponentReferenceCapture(87, component => DrawerRef = (TelerikDrawer<DrawerItem>)component);
                authorizedBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildDrawerTemplate(RenderTreeBuilder builder)
        {
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "k-drawer-items pl-1");

            builder.OpenComponent<TelerikTooltip>(20);
            builder.AddAttribute(21, "TargetSelector", ".tooltip-target");
            builder.CloseComponent();

            // Shows the module switcher only when a module other than engagement is permitted.
            if (ModuleItems.Count > 1)
            {
                builder.OpenElement(22, "div");
                builder.AddAttribute(23, "class", "navdrawer-dropdown-group text-center justify-content-center");
                builder.OpenComponent<ModuleDropdownTelerik>(24);
                builder.AddAttribute(25, "ModuleItems", ModuleItems);
                builder.CloseComponent();
                builder.CloseElement();
            }

            builder.OpenElement(26, "ul");
            builder.AddAttribute(27, "class", "mt-3 nav-list");
            foreach (var item in NavigablePages)
            {
                builder.OpenElement(28, "li");
                // Stops the click from bubbling to enclosing elements, so only this item's handler
                // reacts.
                builder.AddEventStopPropagationAttribute(29, "onclick", true);
                // Each loop iteration captures its own item, so every list entry navigates to its
                // own page.
                builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectAndNavigate(item)));
                builder.AddAttribute(31, "class", "k-drawer-item main-items " + (item == SelectedItem ? "nav-item-selected" : ""));
                builder.AddAttribute(32, "tabindex", "0");
                // Enter is routed through KeyUp, which for these items ends in SelectAndNavigate.
                builder.AddAttribute(33, "onkeyup", (Action<KeyboardEventArgs>)(args => KeyUp(args, item)));
                builder.AddAttribute(34, "data-intercom-target", item.DataAttribute);

                builder.OpenElement(35, "span");
                builder.AddAttribute(36, "title", item.Text);
                builder.AddAttribute(37, "class", "tooltip-target");
                builder.OpenComponent<TelerikFontIcon>(38);
                builder.AddAttribute(39, "IconClass", item.Icon);
                builder.AddAttribute(40, "Class", "nav-item-icon mr-2 pr-2");
                builder.CloseComponent();
                builder.CloseElement();

                // In collapsed mode only icons render. The title attribute on the icon span then
                // serves as the tooltip text picked up by the TelerikTooltip above.
                if (DrawerExpanded)
                {
                    builder.OpenElement(41, "span");
                    builder.AddAttribute(42, "class", "k-item-text");
                    builder.AddContent(43, item.Text);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(45, "ul");
            builder.AddAttribute(46, "class", "nav-bottom-list");
            // Notices appears only on larger screens. A click asks the parent to toggle the
            // notices panel.
            if (!isSmallToMedScreen)
            {
                builder.OpenElement(47, "li");
                builder.AddAttribute(48, "class", "k-drawer-item " + (AreNoticesVisible ? "nav-item-selected" : ""));
                builder.AddAttribute(49, "onclick", (Func<Task>)ToggleNotices);
                builder.OpenElement(50, "span");
                builder.AddAttribute(51, "title");
                builder.AddAttribute(52, "class", "tooltip-target");
                builder.AddMarkupContent(53, "<i class=\"fa-regular fa-bell nav-item-icon mr-2 pr-2\"></i>");
                if (ActiveOutages)
                {
                    builder.AddMarkupContent(54, "<span class=\"notification-badge\"></span>");
                }
                builder.CloseElement();
                builder.AddMarkupContent(56, "<span class=\"k-item-text\">\r\n    Notices\r\n</span>");
                builder.CloseElement();
            }

            builder.OpenElement(57, "li");
            builder.AddEventStopPropagationAttribute(58, "onclick", true);
            builder.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, TriggerIntercom));
            builder.AddAttribute(60, "id", "widget_link");
            builder.AddAttribute(61, "class", "k-drawer-item help-item " + (HelpItem == SelectedItem ? "nav-item-selected" : ""));
            builder.AddAttribute(62, "tabindex", "0");
            // HelpItem has no Url, so Enter here, like a click, only calls TriggerIntercom.
            builder.AddAttribute(63, "onkeyup", (Action<KeyboardEventArgs>)(args => KeyUp(args, HelpItem)));
            builder.AddAttribute(64, "data-intercom-target", HelpItem.DataAttribute);
            builder.OpenElement(65, "span");
            builder.AddAttribute(66, "title", HelpItem.Text);
            builder.AddAttribute(67, "class", "tooltip-target");
            builder.OpenElement(68, "i");
            builder.AddAttribute(69, "class", HelpItem == SelectedItem
                ? "fa-regular fa-circle-question mr-2 nav-item-selected nav-item-icon pr-2"
                : "fa-regular fa-circle-question nav-item-icon mr-2 pr-2");
            builder.CloseElement();
            builder.CloseElement();
            if (DrawerExpanded)
            {
                builder.OpenElement(70, "a");
                builder.AddAttribute(71, "class", "k-item-text");
                builder.AddContent(72, HelpItem.Text);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Footer group holding the culture dropdown, a privacy link that opens in a new tab,
            // and a cookie settings button.
            builder.OpenElement(74, "div");
            builder.AddAttribute(75, "class", "navdrawer-dropdown-group text-center justify-content-center");
            builder.OpenComponent<CultureDropdown>(76);
            builder.CloseComponent();
            builder.OpenElement(78, "a");
            builder.AddAttribute(79, "href", "https://www.company.example/privacy-policy");
            builder.AddAttribute(80, "title", (string)localizer["privacy"]);
            builder.AddAttribute(81, "target", "_blank");
            builder.AddAttribute(82, "class", "mobile-footer-link pt-1");
            builder.AddContent(83, (string)localizer["privacy"]);
            builder.CloseElement();
            // Static markup. Its inline mouse handlers run in the browser without going through
            // Blazor.
            builder.AddMarkupContent(85, "<button id=\"ot-sdk-btn\" class=\"ot-sdk-show-settings\" style=\"background: none; border: none; padding: 0; text-decoration: none; font-size: 1rem; cursor: pointer; color: #007bff; margin:10px 0;\" onmouseover=\"this.style.textDecoration='underline'\" onmouseout=\"this.style.textDecoration='none'\">Cookie Settings</button>");
            builder.CloseElement();
        }

        /// <summary>
        /// One entry in the module switcher. An empty Url marks the module the user is already in.
        /// </summary>
        public class ModuleItem
        {
            public string DisplayName { get; set; }
            public string Url { get; set; }
        }

        /// <summary>
        /// Feature selects the outage check, Icon is rendered and is also compared in KeyUp to
        /// detect the logout item, and DataAttribute becomes the data-intercom-target attribute.
        /// </summary>
        public class DrawerItem
        {
            public string Feature { get; set; }
            public string Text { get; set; }
            public string Url { get; set; }
            public string Icon { get; set; }
            public string SelectedIcon { get; set; }
            public string DataAttribute { get; set; }
        }
    }
}
