/*
 * Exercises client components one at a time. The text box reports each validation result to its
 * parent through ValueChanged, a user view model words its passcode message by connection type,
 * and LogoutNotification counts down and then calls CountdownComplete. The notification tests
 * share the Notification helper, which renders one with a countdown and a completion callback.
 * They run ShowNotification through InvokeAsync so it executes on the component's dispatcher.
 */
using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard.Client.Components;
using Engage.Core.Web.Dashboard.Client.Components.App;
using Engage.Core.Web.Dashboard.Client.Components.DynamicFields;
using Engage.Core.Web.Dashboard.Client.Components.Users;

namespace Engage.Core.Web.Dashboard.Tests;

public class ComponentTests : DashboardTest
{
    [Fact]
    public void TheTextBoxHandsItsParentTheResultOfValidation()
    {
        var results = new List<bool>();
        var field = new FieldModel { Label = "First name", DynamicField = new EngageTextDynamicField() };
        var box = Render<EngageTextBox>(p => p.Add(b => b.Field, field).Add(b => b.Enabled, true).Add(b => b.ValueChanged, (bool valid) => results.Add(valid)));

        // Each input raises one validation result. "Zoe" passes and a lone space fails, which
        // gives the list true then false.
        box.Find("input").Input("Zoe");
        box.Find("input").Input(" ");

        Assert.Equal([true, false], results);
    }

    [Fact]
    public void AUsersPasscodeMessageNamesItsOwnChannel()
    {
        Assert.Equal("One-time passcode via email", new UserViewModel { ConnectionType = Auth0ConnectionType.EmailPasscode }.ConnectionTypeMessage);
        Assert.Equal("One-time passcode via SMS", new UserViewModel { ConnectionType = Auth0ConnectionType.SMSPasscode }.ConnectionTypeMessage);
    }

    private IRenderedComponent<LogoutNotification> Notification(int countdown, Action completed) =>
        Render<LogoutNotification>(p => p.Add(n => n.Countdown, countdown).Add(n => n.CountdownComplete, completed));

    [Fact]
    public async Task ANotificationShownTwiceCompletesItsCountdownOnce()
    {
        var completed = 0;
        var notification = Notification(1, () => completed++);
        // Showing the same notification twice must not start two countdowns that each fire the
        // callback.
        await notification.InvokeAsync(notification.Instance.ShowNotification);
        await notification.InvokeAsync(notification.Instance.ShowNotification);

        notification.WaitForAssertion(() => Assert.Equal(1, completed), TimeSpan.FromSeconds(5));
        // The extra two and a half seconds outlast a second one-second countdown, so a duplicate
        // completion would raise the count to 2.
        await Task.Delay(2500);
        Assert.Equal(1, completed);
    }

    [Fact]
    public async Task DisposingOneNotificationLeavesAnothersCountdownRunning()
    {
        var completed = false;
        var disposed = Notification(5, () => { });
        var counting = Notification(0, () => completed = true);
        await disposed.InvokeAsync(disposed.Instance.ShowNotification);
        await counting.InvokeAsync(counting.Instance.ShowNotification);

        // Disposing the first notification, whose five-second countdown has not ended, must not
        // stop the second, zero-second one from completing.
        disposed.Instance.Dispose();

        counting.WaitForAssertion(() => Assert.True(completed), TimeSpan.FromSeconds(5));
    }
}
