/*
 * Renders an inline red, bold warning: a circle-x icon span followed by the "access-denied" text.
 * The text is looked up through the injected localizer on every render, so a culture change shows
 * on the next render.
 */
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Engage.Core.Web.Dashboard.Client.Components
{
    public class AccessDenied : ComponentBase
    {
        [Inject]
        private IStringLocalizer<EngageResource> localizer { get; set; }
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "style", "color:#c00;font-weight:900;");
            builder.AddMarkupContent(2, "<span class=\"oi oi-circle-x\"></span> ");
            builder.AddContent(3, (string)localizer["access-denied"]);
            builder.CloseElement();
        }
    }
}
