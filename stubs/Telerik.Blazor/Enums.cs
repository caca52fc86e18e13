// Stand-in for Telerik UI for Blazor: the enums and event-argument types the dashboard passes to
// the components. They are accepted and, apart from the grid's, carry no behaviour.
using Microsoft.AspNetCore.Components.Web;

namespace Telerik.Blazor.Components
{
    public enum CardOrientation { Horizontal, Vertical }
    public enum ButtonType { Button, Submit, Reset }
    public enum DialogButtonsLayout { Start, Center, End, Stretch }
    public enum FormButtonsLayout { Start, Center, End, Stretch }
    public enum TooltipShowEvent { Hover, Click }
    public enum TooltipPosition { Top, Bottom, Left, Right }
    public enum CalendarView { Month, Year, Decade, Century }
    public enum DrawerMode { Push, Overlay }
    public enum NotificationVerticalPosition { Top, Bottom }
    public enum NotificationHorizontalPosition { Left, Center, Right }
    public enum ChartLegendPosition { Top, Bottom, Left, Right }
    public enum ChartCategoryAxisBaseUnit { Days, Weeks, Months, Years }
    public enum ChartCategoryAxisType { Category, Date }
    /// <summary>
    /// There are only three types here; Telerik's enum also has others, such as Area and Pie.
    /// </summary>
    public enum ChartSeriesType { Line, Column, Bar }
    public enum ChartSeriesAggregate { Sum, Count, Max, Min }
    public enum DashType { Solid, Dot, Dash, DashDot }

    public class NotificationModel
    {
        public string Text { get; set; }
        public string ThemeColor { get; set; }
        public bool ShowIcon { get; set; }
        public object Icon { get; set; }
        public bool Closable { get; set; } = true;
        /// <summary>
        /// Defaults to 0 here, while Telerik's NotificationModel defaults to 5000 milliseconds, and
        /// 0 there keeps a notification open.
        /// </summary>
        public int CloseAfter { get; set; }
    }

    public class GridCommandEventArgs { public object Item { get; set; } }
    public class GridRowRenderEventArgs { public object Item { get; set; } public string Class { get; set; } }
    public class GridRowClickEventArgs { public object Item { get; set; } public MouseEventArgs EventArgs { get; set; } }
    public class GridState<T>
    {
        public List<Telerik.DataSource.GroupDescriptor> GroupDescriptors { get; set; } = new();
        public ICollection<T> ExpandedItems { get; set; } = new List<T>();
    }
    public class GridStateEventArgs<T> { public GridState<T> GridState { get; set; } }

    public class ChartSeriesTooltipSharedTemplateContext
    {
        public object Category { get; set; }
        public List<ChartSeriesTooltipPoint> Points { get; set; } = new();
    }
    public class ChartSeriesTooltipPoint
    {
        public string SeriesName { get; set; }
        public string FormattedValue { get; set; }
        public object Value { get; set; }
    }
}

namespace Telerik.DataSource
{
    public class GroupDescriptor
    {
        public string Member { get; set; }
        public Type MemberType { get; set; }
    }
}

namespace Telerik.FontIcons
{
    /// <summary>
    /// There are only three icons here; Telerik's FontIcon enum has many more.
    /// </summary>
    public enum FontIcon { ExclamationCircle, CheckCircle, XCircle }
}

namespace Telerik.Blazor.Components.Common.ResizeSensor
{
    /// <summary>Raised by a resize sensor; the stand-in never raises it.</summary>
    public class ResizeSensorEventArgs : EventArgs { }
}

namespace Telerik.Blazor.Services
{
    using Microsoft.Extensions.DependencyInjection;

    /// <summary>
    /// AddTelerikBlazor registers nothing, unlike Telerik's, which adds the services its components
    /// depend on.
    /// </summary>
    public static class TelerikServiceCollectionExtensions
    {
        /// <summary>The stand-in components need no services.</summary>
        public static IServiceCollection AddTelerikBlazor(this IServiceCollection services) => services;
    }
}
