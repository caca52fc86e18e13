/*
 * A user form component whose render method adds nothing, so it produces no markup where placed.
 */
using Engage.Core.Web.Dashboard.Client.Fields;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Engage.Core.Web.Dashboard.Client.Components.Users
{
    public class UserForm : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
        }
    }
}
