using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telerik.Blazor.Components;
using Telerik.Blazor.Components.Common.ResizeSensor;

namespace Engage.Core.Web.Dashboard.Client.Shared
{
    /// <summary>
    /// Root layout that wraps every page in a TelerikRootComponent, which Telerik components need
    /// as an ancestor.
    /// </summary>
    public class TelerikLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<TelerikRootComponent>(0);
            // Renders the page body as the root component's child content.
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(__builder2 => __builder2.AddContent(2, Body)));
            __builder.CloseComponent();
        }
    }
}
