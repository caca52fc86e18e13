/*
 * Wraps each page that uses this layout in Telerik's root component, which Telerik components such
 * as MainLayout's media query and profile window need above them.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Components;
using Telerik.Blazor.Components.Common.ResizeSensor;

namespace Engage.Core.Web.Dashboard.Client.Shared
{
    public class TelerikLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikRootComponent>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(content => content.AddContent(2, Body)));
            builder.CloseComponent();
        }
    }
}
