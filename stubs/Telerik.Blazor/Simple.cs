// Stand-in for Telerik UI for Blazor: the components that render nothing of their own.
using Microsoft.AspNetCore.Components;

namespace Telerik.Blazor.Components
{
    /// <summary>No media query is evaluated, so OnChange is never raised and every flag stays false.</summary>
    public class TelerikMediaQuery : TelerikSettingsBase
    {
        [Parameter] public string Media { get; set; }
        [Parameter] public EventCallback<bool> OnChange { get; set; }
    }

    /// <summary>
    /// Renders nothing, so no tooltip appears; Telerik's shows one for the elements that match
    /// TargetSelector.
    /// </summary>
    public class TelerikTooltip : TelerikSettingsBase
    {
        [Parameter] public string TargetSelector { get; set; }
        [Parameter] public TooltipShowEvent ShowOn { get; set; }
        [Parameter] public TooltipPosition Position { get; set; }
        [Parameter] public string Class { get; set; }
    }

    public class TelerikRootComponent : TelerikSettingsBase
    {
        /// <summary>
        /// Renders only its child content, without the container that Telerik's root component adds
        /// for popups, dialogs and notifications.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
    }

    public class DropDownListSettings : TelerikSettingsBase { }
    public class DropDownListPopupSettings : TelerikSettingsBase { }
    public class ChartTooltip : TelerikSettingsBase { }
    public class ChartLegend : TelerikSettingsBase { }
    public class ChartCategoryAxes : TelerikSettingsBase { }
    public class ChartCategoryAxis : TelerikSettingsBase { }
    public class ChartCategoryAxisLabels : TelerikSettingsBase { }
    public class ChartCategoryAxisLabelsRotation : TelerikSettingsBase { }
    public class ChartValueAxes : TelerikSettingsBase { }
    public class ChartValueAxis : TelerikSettingsBase { }
    public class ChartValueAxisMajorGridLines : TelerikSettingsBase { }
    public class ChartValueAxisMinorGridLines : TelerikSettingsBase { }
    public class ChartValueAxisMajorTicks : TelerikSettingsBase { }
    public class ChartValueAxisMinorTicks : TelerikSettingsBase { }

    public class ChartSeriesItems : TelerikSettingsBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
    }

    /// <summary>A chart is a renderer: the stand-in prints each visible series' name and values.</summary>
    public class TelerikChart : TelerikSettingsBase
    {
        /// <summary>
        /// Does nothing, unlike Telerik's Refresh, which redraws the chart.
        /// </summary>
        public void Refresh() { }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-chart");
            builder.AddContent(2, ChildContent);
            builder.CloseElement();
        }
    }

    public class ChartSeries : TelerikSettingsBase
    {
        [Parameter] public bool Visible { get; set; } = true;
        [Parameter] public string Name { get; set; }
        [Parameter] public System.Collections.IEnumerable Data { get; set; }
        [Parameter] public string Field { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            if (!Visible) return;
            var values = Data?.Cast<object>().Select(item => item?.GetType().GetProperty(Field)?.GetValue(item)) ?? Enumerable.Empty<object>();
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "k-chart-series");
            builder.AddContent(2, $"{Name}: {string.Join(" ", values)}");
            builder.CloseElement();
        }
    }
}
