// Stand-in for Telerik UI for Blazor: the parameters every stand-in component shares. Parameters a
// caller passes that a component does not use (paging, sorting, sizes, popups, styling) are taken
// in AdditionalAttributes and, on plain elements, rendered as attributes.
using Microsoft.AspNetCore.Components;

namespace Telerik.Blazor
{
    public abstract class TelerikComponentBase : ComponentBase
    {
        [Parameter] public string Class { get; set; }
        [Parameter] public string Id { get; set; }
        [Parameter] public string Width { get; set; }
        [Parameter] public string Height { get; set; }
        [Parameter] public string Title { get; set; }
        [Parameter] public string ThemeColor { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object> AdditionalAttributes { get; set; }

        protected string Style => Width == null && Height == null ? null : $"{(Width == null ? "" : "width:" + Width + ";")}{(Height == null ? "" : "height:" + Height + ";")}";
    }

    /// <summary>A part of a component's configuration (chart axes, popup settings): it renders nothing.</summary>
    public class TelerikSettingsBase : ComponentBase
    {
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object> AdditionalAttributes { get; set; }
    }
}
