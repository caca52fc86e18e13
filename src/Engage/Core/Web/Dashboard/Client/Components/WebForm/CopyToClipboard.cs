using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Http;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System.Threading.Tasks;
using Telerik.Blazor.Components;

namespace Engage.Core.Web.Dashboard.Client.Components.WebForm
{
    /// <summary>
    /// Shows JourneyUrl in a read-only input with a button that copies it to the clipboard through
    /// a JS module.
    /// </summary>
    public class CopyToClipboard : ComponentBase
    {
        [Parameter]
        public string JourneyUrl { get; set; }

        [Inject]
        private IStringLocalizer<EngageResource> localizer { get; set; }

        [Inject]
        private IJSRuntime JSInterop { get; set; }

        /// <summary>
        /// The module is imported again on every click, and its reference is disposed after the
        /// copy. The copy itself happens in copyText inside js/webForm.js.
        /// </summary>
        private async Task CopyTextToClipboard()
        {
            // The path is relative to the app base, so js/webForm.js must be served from wwwroot
            // under that name.
            await using var module = await JSInterop.InvokeAsync<IJSInProcessObjectReference>("import", "./js/webForm.js");
            await module.InvokeVoidAsync("copyText", JourneyUrl);
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "d-flex webform__copyUrl-component");
            __builder.OpenElement(2, "input");
            __builder.AddAttribute(3, "class", "form-control copyUrl__input");
            __builder.AddAttribute(4, "readonly");
            __builder.AddAttribute(5, "type", "text");
            __builder.AddAttribute(6, "value", JourneyUrl);
            __builder.CloseElement();
            __builder.AddMarkupContent(7, "\r\n    ");
            __builder.OpenElement(8, "button");
            __builder.AddAttribute(9, "type", "button");
            __builder.AddAttribute(10, "class", "btn copyUrl__button");
            __builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>((object)this, CopyTextToClipboard));
            __builder.AddContent(12, (string)(localizer)["copy-link"]);
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
