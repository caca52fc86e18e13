using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;

namespace Engage.Core.Web.Dashboard.Client.Services;

/// <summary>
/// The NavigationManager that wraps the host's: navigation goes through to it and its location
/// changes come back through this one.
/// </summary>
public class CancelableNavigationManager : NavigationManager
{
    private readonly NavigationManager navigationManager;

    public CancelableNavigationManager(NavigationManager navigationManager)
    {
        this.navigationManager = navigationManager;
        Initialize(navigationManager.BaseUri, navigationManager.Uri);
        navigationManager.LocationChanged += OnLocationChanged;
    }

    protected override void NavigateToCore(string uri, NavigationOptions options) => navigationManager.NavigateTo(uri, options);

    private void OnLocationChanged(object sender, LocationChangedEventArgs e)
    {
        Uri = e.Location;
        NotifyLocationChanged(e.IsNavigationIntercepted);
    }
}
