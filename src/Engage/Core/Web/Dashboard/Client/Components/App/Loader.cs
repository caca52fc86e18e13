/*
 * Shows a loading indicator as fixed markup: a full-viewport container holding four cube-classed
 * elements and an overlay layer. It takes no parameters and keeps no state, so every render emits
 * the same content.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Engage.Core.Web.Dashboard.Client.Components.App
{
    public class Loader : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<div class=\"position-fixed centerLoader  w-100 h-100\" b-v9cbyjyssi><div class=\"folding\" b-v9cbyjyssi><div class=\"skCube1 skCube\" b-v9cbyjyssi></div>\r\n        <div class=\"skCube2 skCube\" b-v9cbyjyssi></div>\r\n        <div class=\"skCube4 skCube\" b-v9cbyjyssi></div>\r\n        <div class=\"skCube3 skCube\" b-v9cbyjyssi></div></div>\r\n    <div class=\"loaderOverlay\" b-v9cbyjyssi></div></div>");
        }
    }
}
