/*
 * Serves as the layout for dashboard pages, placing each page's Body inside a
 * TelerikRootComponent. Telerik UI for Blazor components need that root component as an ancestor
 * to render their popups and dialogs, so every page using this layout gets it once, at the top.
 */
using BlazorApplicationInsights;
using Engage.Core.Helpers;
using static Engage.Core.Web.Dashboard.Client.Components.NavDrawer;
using Engage.Core.Web.Dashboard.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Telerik.FontIcons;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Engage.Blazor.Utilities;
using Microsoft.AspNetCore.Components.Authorization;
using Engage.Core.Data.Shared;
using Telerik.Blazor.Components;

namespace Engage.Core.Web.Dashboard.Client.Shared
{    
    public class EngageLayout : LayoutComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikRootComponent>(0);
            // Body is passed as the root component's ChildContent, so the routed page renders
            // inside it.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
            {
                content.AddContent(2, Body);
            }));
            builder.CloseComponent();
        }
    }
}
