/*
 * Shows a validation error box with an alert icon, a localized heading and the ErrorMessage text
 * below it. The markup is always rendered, and Visible only switches an inline display:none style.
 * Visible defaults to false, so the box starts hidden.
 */
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Engage.Core.Web.Dashboard.Client.Components.App
{
    public class ValidationErrorNotification : ComponentBase
    {
        [Inject]
        private IStringLocalizer<EngageResource> localizer { get; set; }

        [Parameter]
        public bool Visible { get; set; } = false;
        
        [Parameter]
        public string ErrorMessage { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "common-validation-notification");
            // Hiding with a style keeps the element in the DOM, so toggling Visible neither adds
            // nor removes it. An empty style attribute is emitted while the box is visible.
            builder.AddAttribute(2, "style", Visible ? "" : "display: none");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "d-flex");
            builder.AddMarkupContent(5, "<span class=\"mdi mdi-alert text-danger mr-2\"></span>\r\n        ");
            builder.OpenElement(6, "div");
            builder.OpenElement(7, "p");
            builder.AddAttribute(8, "class", "mb-0");
            builder.OpenElement(9, "strong");
            builder.AddContent(10, (string)localizer["validation-error"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(11, "\r\n            ");
            builder.OpenElement(12, "p");
            builder.AddAttribute(13, "class", "mb-0");
            builder.AddContent(14, ErrorMessage);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
