/*
 * Shows a Telerik drop-down of the ModuleItems parameter, labelled and keyed by DisplayName, with
 * a localized "engagement" label as the initial value. Choosing an entry looks up that item's Url,
 * fetches a bearer token and sends the browser, with a full reload, to the module switcher's auth
 * endpoint carrying both values. An inline style block after the drop-down restyles the Telerik
 * list and picker classes.
 */
using Engage.Blazor.Utilities;
using Engage.Core.Helpers;
using static Engage.Core.Web.Dashboard.Client.Components.NavDrawer;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Telerik.Blazor.Components;

namespace Engage.Core.Web.Dashboard.Client.Shared
{    
    public class ModuleDropdownTelerik : ComponentBase
    {
        [Parameter]
        public List<ModuleItem> ModuleItems { get; set; } = new List<ModuleItem>();
        [Inject] public NavigationManager NavManager { get; set; }

        private string SelectedModule { get; set; }
        [Inject] public IStringLocalizer<EngageResource> localizer { get; set; }
        public void NavigateModule(object e)
        {
            // Navigates with a full page load to the argument's string form.
            NavManager.NavigateTo(e.ToString(), true);
        }

        private async Task ValueChangedHandler(string value)
        {
            // Expects value to equal an item's DisplayName; with duplicate names the first item
            // wins, and with no match FirstOrDefault returns null before .Url is read.
            var subroute = ModuleItems.FirstOrDefault(x => x.DisplayName == value).Url;
            var token = await WebAssemblyAppHelper.GetBearerToken();
            // Gives base + "/auth?redirect=" + Url + "&token=" + token, each value URL-encoded.
            string auth_url = WebAssemblyAppHelper.AppConfig.ModuleSwitcherAPXBaseUrl + "/auth?redirect=" + Uri.EscapeDataString(subroute) + "&token=" + Uri.EscapeDataString(token);

            NavManager.NavigateTo(auth_url, true);
            SelectedModule = value;
        }

        protected override void OnInitialized()
        {
            // Preselects an entry only if some item's DisplayName equals this localized text.
            SelectedModule = localizer["engagement"];
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikDropDownList<ModuleItem, string>>(0);
            builder.AddAttribute(1, "Data", ModuleItems);
            builder.AddAttribute(2, "TextField", "DisplayName");
            // With both fields set to DisplayName, ValueChanged receives the display name rather
            // than the Url, which is why the handler searches by name.
            builder.AddAttribute(3, "ValueField", "DisplayName");
            builder.AddAttribute(4, "Value", SelectedModule);
            // The lambda returns the handler's Task, so the callback awaits the token fetch and
            // navigation.
            builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<string>(this, (string v) => ValueChangedHandler(v)));
            builder.CloseComponent();
            builder.AddMarkupContent(6, "\r\n");
            // Overrides Telerik's k-list-item, k-picker-solid and k-popup styles for selected and
            // hovered entries, the picker border and popup height.
            builder.AddMarkupContent(7, "<style>\r\n    .k-list-item.k-selected, .k-selected.k-list-optionlabel {\r\n        color: #2d6d72;\r\n        font-weight: bold;\r\n        background-color: #f2f2f2;\r\n        border: none !important;\r\n        box-shadow: none !important;\r\n    }\r\n    .k-list-item.k-selected:hover{\r\n        background-color: #f2f2f2;\r\n            color: #2d6d72;\r\n        }\r\n    .k-list-item:hover{\r\n        background-color: #f2f2f2;\r\n    }\r\n    .k-picker-solid {\r\n        border: 2px solid #ebeae5;\r\n        color: #404040;\r\n        background-color: #ffffff !important;\r\n    }\r\n\r\n    .k-picker-solid:hover, .k-picker-solid.k-hover {\r\n        border-color: #d9dde0;\r\n    }\r\n    .k-popup{\r\n        height:auto !important;\r\n    }\r\n\r\n\r\n</style>");
        }
    }
}
