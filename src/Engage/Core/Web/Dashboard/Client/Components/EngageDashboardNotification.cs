/*
 * Hosts one Telerik notification and shows success or error toasts on it. The render captures the
 * notification instance into a field, and ShowNotification uses that field, so ShowNotification
 * can only be called after the component has rendered once.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telerik.Blazor.Components;

namespace Engage.Core.Web.Dashboard.Client.Components
{
    public class EngageDashboardNotification : ComponentBase
    {
        private TelerikNotification engageNotification;
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikNotification>(0);
            builder.AddAttribute(1, "Class", "high-zindex");
            builder.AddComponentReferenceCapture(2, (value) =>
            {
                engageNotification = (TelerikNotification)value;
            }
            );
            builder.CloseComponent();
        }

        public void ShowNotification(bool IsSuccessNotification, string NotificationText)
        {
            // True maps to the success theme and check-circle icon, and false maps to error and
            // x-circle. The toast closes itself after 5000 milliseconds.
            engageNotification.Show(new NotificationModel
            {
                Text = NotificationText,
                ThemeColor = IsSuccessNotification ? "success" : "error",
                CloseAfter = 5000,
                ShowIcon = true,
                Icon = IsSuccessNotification ? "check-circle" : "x-circle"
            });

        }
    }
}
