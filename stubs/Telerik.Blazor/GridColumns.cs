// Stand-in for Telerik UI for Blazor: the grid's columns. Each column adds itself to the grid it
// sits in and renders its cells through the grid; command buttons raise OnClick with their row's item.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Telerik.Blazor.Components
{
    public interface IGridColumnHost { void AddColumn(IGridColumn column); }

    public interface IGridColumn
    {
        string Title { get; }
        RenderFragment RenderCell(object item);
    }

    /// <summary>The item of the row a cell belongs to.</summary>
    public record GridRow(object Item);

    public class GridColumn : TelerikSettingsBase, IGridColumn
    {
        [CascadingParameter] public IGridColumnHost Grid { get; set; }
        [Parameter] public string Field { get; set; }
        [Parameter] public string Title { get; set; }
        [Parameter] public RenderFragment<object> Template { get; set; }

        protected override void OnInitialized() => Grid?.AddColumn(this);

        public virtual RenderFragment RenderCell(object item) =>
            Template?.Invoke(item) ?? (builder => builder.AddContent(0, item?.GetType().GetProperty(Field ?? "")?.GetValue(item)));
    }

    public class GridCommandColumn : GridColumn
    {
        public override RenderFragment RenderCell(object item) => ChildContent;
    }

    public class GridCommandButton : TelerikComponentBase
    {
        [CascadingParameter] public GridRow Row { get; set; }
        [Parameter] public string Command { get; set; }
        [Parameter] public EventCallback<GridCommandEventArgs> OnClick { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "class", "k-button " + Class);
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClick.InvokeAsync(new GridCommandEventArgs { Item = Row?.Item })));
            builder.AddContent(4, ChildContent);
            builder.CloseElement();
        }
    }
}
