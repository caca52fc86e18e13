/*
 * A component whose render method adds nothing to the tree, so placing it produces no markup.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Engage.Core.Web.Dashboard.Client.Components
{
    public class DrawerButton : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
        }
    }
}
