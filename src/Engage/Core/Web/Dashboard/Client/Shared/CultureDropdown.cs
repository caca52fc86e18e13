/*
 * Renders a culture picker as a plain select element whose options come from every
 * LocalizationLanguageCode value, each paired with a CultureInfo and a label. On initialization
 * the current thread culture is matched against those items to set
 * AppState.CurrentLocalizationLanguageCode. Picking a different option goes through the private
 * Culture setter, which updates AppState, passes the culture name to the JavaScript function
 * blazorCulture.set and then forces a full page reload. After the first render the JavaScript
 * function loadCultreData is invoked once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Engage.Core.Helpers;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System.Threading.Tasks;
using Engage.Core.Web.Dashboard.Client.Services;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Engage.Core.Data.Shared;

namespace Engage.Core.Web.Dashboard.Client.Shared
{
    public class CultureDropdown : ComponentBase
    {
        [Inject] public NavigationManager NavManager { get; set; }
        [Inject] public IJSRuntime JSRuntime { get; set; }

        [Inject] public AppState AppState { get; set; }

        IStringLocalizer<EngageResource> localizer;
        public class DropdownCulture
        {
            public CultureInfo Culture { get; set; }
            public string DropdownName { get; set; }
            public int ID { get; set; }
            public LocalizationLanguageCode LocalizationLanguageCode { get; set; }
        }

        /// <summary>
        /// Built once per component instance with one entry per enum value; ID is never assigned
        /// here, so it stays 0 for every item.
        /// </summary>
        List<DropdownCulture> DropdownItems = Enum.GetValues<LocalizationLanguageCode>()
            .Select(m =>
                new DropdownCulture
                {
                    Culture = new CultureInfo(m.GetLanguageTag()),
                    DropdownName = m.GetLocalizedLabel(),
                    LocalizationLanguageCode = m
                }).ToList();

        private CultureInfo Culture
        {
            // Reads the thread's current culture, so the select always shows whatever culture the
            // app is running under, not a stored field.
            get { return CultureInfo.CurrentCulture; }
            set
            {
                // Only a culture other than the current one triggers the update, the script call
                // and the reload below.
                if (CultureInfo.CurrentCulture != value)
                {
                    SetLanguageCodeEnumBySelectedLangugae(value.Name);
                    ((IJSInProcessRuntime)JSRuntime).InvokeVoid("blazorCulture.set", value.Name);
                    // forceLoad true bypasses client-side routing and reloads the current URL from
                    // the server.
                    NavManager.NavigateTo(NavManager.Uri, true);
                }
            }
        }

        protected override Task OnAfterRenderAsync(bool firstRender)
        {
            // Not awaited, so rendering does not wait for the script, and it runs only on the
            // first render.
            if (firstRender) JSRuntime.InvokeVoidAsync("loadCultreData");
            return base.OnAfterRenderAsync(firstRender);
        }

        protected override async Task OnInitializedAsync()
        {
            base.OnInitialized();

            SetLanguageCodeEnumBySelectedLangugae(CultureInfo.CurrentCulture.Name);

            await Task.CompletedTask;
        }

        /// <summary>
        /// Matches on the exact culture Name; when no item matches, AppState keeps its previous
        /// language code.
        /// </summary>
        private void SetLanguageCodeEnumBySelectedLangugae(string culture)
        {
            var selectedCulture = DropdownItems.FirstOrDefault(item => item.Culture.Name == culture);
            if (selectedCulture != null)
            {
                AppState.CurrentLocalizationLanguageCode = selectedCulture.LocalizationLanguageCode;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "select");
            builder.AddAttribute(1, "class", "form-control mb-2 culture-dropdown");
            builder.AddAttribute(2, "id", "culture-for-boldbi");
            builder.AddAttribute(3, "style", "width:175px;");
            builder.AddAttribute(4, "value", BindConverter.FormatValue<CultureInfo>(Culture));
            // The binder converts the chosen option's string back to a CultureInfo and assigns it
            // to the Culture setter.
            builder.AddAttribute(5, "onchange", EventCallback.Factory.CreateBinder<CultureInfo>(this, (CultureInfo value) => Culture = value, Culture));
            builder.SetUpdatesAttributeName("value");

            // This label is hidden from the options only; the item stays in DropdownItems, so a
            // matching current culture still sets AppState.
            foreach (DropdownCulture culture in DropdownItems.Where(culture => culture.DropdownName != "Español (EE. UU.)"))
            {
                builder.OpenElement(6, "option");
                // The CultureInfo is rendered through its string form, which is its Name, so the
                // binder can turn it back into a culture.
                builder.AddAttribute(7, "value", culture.Culture);
                builder.AddContent(8, culture.DropdownName);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

    }
}
