/*
 * Shows a top-centered notification with two messages and a live countdown, then raises
 * CountdownComplete once the count has run out. The parent calls ShowNotification, which opens the
 * captured TelerikNotification and starts a one-second System.Timers.Timer. Each tick lowers
 * Countdown and re-renders the template, so the number shown falls. The reference is captured
 * during rendering, so ShowNotification needs this component to have rendered once. Dispose
 * releases the timer when the component leaves the page.
 */
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System;
using System.Timers;
using Telerik.Blazor.Components;

namespace Engage.Core.Web.Dashboard.Client.Components.App
{
    public class LogoutNotification : ComponentBase, IDisposable
    {
        [Inject]
        private IStringLocalizer<EngageResource> localizer { get; set; }
        public TelerikNotification LogoutNotificationReference { get; set; }
        /// <summary>
        /// Each instance holds its own timer; starting a new countdown disposes the earlier one.
        /// </summary>
        private Timer _timer;
        [Parameter]
        public string PrimaryMessage { get; set; }
        [Parameter]
        public string SecondaryMessage { get; set; }
        [Parameter]
        public int Countdown { get; set; } = 5;
        [Parameter]
        public EventCallback CountdownComplete { get; set; }

        public void ShowNotification()
        {
            // CloseAfter is taken in milliseconds from Countdown at the time of the call, so the
            // default of 5 gives 5000.
            LogoutNotificationReference.Show(new NotificationModel()
            {
                Text = "My Notification",
                ThemeColor = "light",
                ShowIcon = true,
                Icon = Telerik.FontIcons.FontIcon.ExclamationCircle,
                Closable = false,
                CloseAfter = Countdown * 1000
            });

            StartTimer();
        }

        public void StartTimer()
        {
            // Ticks every 1000 ms. Each call to StartTimer disposes any earlier timer and creates
            // a new one.
            _timer?.Dispose();
            _timer = new System.Timers.Timer(1000);
            _timer.Elapsed += CountdownTimer;
            _timer.Enabled = true;
        }

        /// <summary>
        /// With Countdown 5, the ticks at about 1 to 5 seconds bring it to 0. The sixth tick then
        /// disables the timer and raises CountdownComplete. The re-render runs on every tick,
        /// including the last.
        /// </summary>
        public async void CountdownTimer(object source, ElapsedEventArgs e)
        {
            if (Countdown > 0)
            {
                Countdown -= 1;
            }
            else
            {
                _timer.Enabled = false;
                await CountdownComplete.InvokeAsync();
            }

            // Elapsed is not raised through the renderer's dispatcher, so the re-render is
            // requested through InvokeAsync.
            await InvokeAsync(StateHasChanged);
        }

        public void Dispose()
        {
            _timer?.Dispose();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikNotification>(0);
            builder.AddAttribute(1, "VerticalPosition", NotificationVerticalPosition.Top);
            builder.AddAttribute(2, "HorizontalPosition", NotificationHorizontalPosition.Center);
            // The template ignores its NotificationModel context, so the model's Text is never
            // shown. The content comes from this component's two messages and its current
            // Countdown.
            builder.AddAttribute(3, "Template", (RenderFragment<NotificationModel>)(context => templateBuilder =>
            {
                templateBuilder.OpenElement(4, "div");
                templateBuilder.AddAttribute(5, "class", "logout-notification");
                templateBuilder.OpenElement(6, "span");
                templateBuilder.AddAttribute(7, "class", "logout-notification__primary-messsage");
                templateBuilder.AddContent(8, PrimaryMessage);
                templateBuilder.CloseElement();
                templateBuilder.AddMarkupContent(9, "\r\n            ");
                templateBuilder.OpenElement(10, "span");
                templateBuilder.AddAttribute(11, "class", "logout-notification__secondary-messsage");
                templateBuilder.AddContent(12, SecondaryMessage);
                templateBuilder.CloseElement();
                templateBuilder.AddMarkupContent(13, "\r\n            ");
                templateBuilder.OpenElement(14, "span");
                templateBuilder.AddAttribute(15, "class", "logout-notification__countdown");
                templateBuilder.AddContent(16, Countdown);
                templateBuilder.CloseElement();
                templateBuilder.CloseElement();
            }));
            builder.AddComponentReferenceCapture(17, value => LogoutNotificationReference = (TelerikNotification)value);
            builder.CloseComponent();
        }
    }
}
