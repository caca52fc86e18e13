/*
 * Shows a journey URL in a read-only text input beside a localized copy button. Clicking the
 * button runs CopyTextToClipboard, which hands the current JourneyUrl parameter to the copyText
 * function of a JavaScript module. The copied value is therefore whatever the parent passed on the
 * last render.
 */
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
            // The reference is requested as in-process, a form the WebAssembly runtime supports.
            // If the import or the copyText call throws, the exception leaves the click handler.
            await using var module = await JSInterop.InvokeAsync<IJSInProcessObjectReference>("import", "./js/webForm.js");
            await module.InvokeVoidAsync("copyText", JourneyUrl);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex webform__copyUrl-component");
            builder.OpenElement(2, "input");
            builder.AddAttribute(3, "class", "form-control copyUrl__input");
            // Added with no value, so readonly renders as a bare boolean attribute and the user
            // can select the URL but not edit it.
            builder.AddAttribute(4, "readonly");
            builder.AddAttribute(5, "type", "text");
            builder.AddAttribute(6, "value", JourneyUrl);
            builder.CloseElement();
            builder.AddMarkupContent(7, "\r\n    ");
            builder.OpenElement(8, "button");
            builder.AddAttribute(9, "type", "button");
            builder.AddAttribute(10, "class", "btn copyUrl__button");
            // Created with this component as receiver, so the component re-renders after each
            // copy.
            builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CopyTextToClipboard));
            builder.AddContent(12, (string)localizer["copy-link"]);
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
