/*
 * Shows a localized empty-state message chosen by the RenderType parameter. OnParametersSetAsync
 * builds an HTML string of a heading and a paragraph into renderBlock. BuildRenderTree then emits
 * that string as raw markup inside a no-data div, so the tags render as elements rather than as
 * text.
 */
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System.Threading.Tasks;

namespace Engage.Core.Web.Dashboard.Client.Components
{
    public class NoData : ComponentBase
    {
        [Parameter]
        public string RenderType { get; set; }
        private string renderBlock { get; set; }
        [Inject]
        public IStringLocalizer<EngageResource> Localizer { get; set; }
        [Inject]
        private IStringLocalizer<EngageResource> localizer { get; set; }

        /// <summary>
        /// The message is chosen each time the parameters are set, so it follows RenderType.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        { 

         // NO_JOURNEY_SELECTION and SELECT_JOURNEY_MONTH produce the same message, and so do
         // NO_DATA and NO_DATA_IN_SELECTION. A RenderType that matches none of the five leaves
         // renderBlock as it was, which is null before the first match.
         if (RenderType == "NO_JOURNEY_SELECTION" )
            {  
                renderBlock = $"<h5>{Localizer["no-entity-selected"]}</h5><p>{Localizer["select-journey-month"]}</p>";  
            }

        else if (RenderType == "NO_DATA")
            {
                renderBlock = $"<h5>{Localizer["no-data"]}</h5><p>{Localizer["select-different-journey"]}</p>";
            }
        else if (RenderType == "NO_JOURNEY_ASSOCIATION")
            {
                renderBlock = $"<h5>{Localizer["no-data"]}</h5><p>{Localizer["no-journeys-available"]}</p>";
            }
        else if (RenderType == "NO_DATA_IN_SELECTION")
            {
                renderBlock = $"<h5>{Localizer["no-data"]}</h5><p>{Localizer["select-different-journey"]}</p>";
            }
        else if (RenderType == "SELECT_JOURNEY_MONTH")
        {
            renderBlock = $"<h5>{Localizer["no-entity-selected"]}</h5><p>{Localizer["select-journey-month"]}</p>";
        }
    }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "no-data");
            builder.AddAttribute(2, "b-dnsr7yyzib");
            // The cast to MarkupString puts the localized text into the markup without HTML
            // encoding.
            builder.AddContent(3, (MarkupString)renderBlock);
            builder.CloseElement();
        }
    }
}
