/*
 * Wraps its child content in a cascading value that holds this component. Descendants can then
 * receive it as a cascading parameter and report exceptions through ProcessError, which writes
 * only the exception message to the console.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;

namespace Engage.Core.Web.Dashboard.Client.Components
{
    public class Error : ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CascadingValue<Error>>(0);
            builder.AddAttribute(1, "Value", this);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)((RenderTreeBuilder content) =>
            {
                content.AddContent(3, ChildContent);
            }
            ));
            builder.CloseComponent();
        }

        public void ProcessError(Exception ex)
        {
            Console.WriteLine("Exception Message: " + ex.Message);
        }
    }
}
