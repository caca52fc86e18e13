// Stand-in for Telerik UI for Blazor: the parts of a card, each a div around its content.
using Microsoft.AspNetCore.Components;

namespace Telerik.Blazor.Components
{
    public class TelerikCard : Cards { }
    public class CardHeader : Cards { protected override string CssClass => "k-card-header"; }
    public class CardTitle : Cards { protected override string CssClass => "k-card-title"; }
    public class CardSubTitle : Cards { protected override string CssClass => "k-card-subtitle"; }
    public class CardBody : Cards { protected override string CssClass => "k-card-body"; }
    public class CardSeparator : Cards { protected override string CssClass => "k-card-separator"; }

    public class CardImage : TelerikComponentBase
    {
        [Parameter] public string Src { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "img");
            builder.AddAttribute(1, "class", "k-card-image " + Class);
            builder.AddAttribute(2, "src", Src);
            builder.AddAttribute(3, "style", Style);
            builder.CloseElement();
        }
    }
}
