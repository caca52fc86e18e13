/*
 * Provides the shared fixture for the dashboard tests. RunningServer starts the server program on
 * two free loopback ports, one for the API and one for sign-in, reading data.json either as it is
 * or as changed by the test. DashboardTest wires a bunit context to that server. InitializeAsync
 * starts the server from the overridable StartServer, registers the client's services and points
 * WebAssemblyAppHelper's config at the server's urls. SignIn then fetches a user's token and
 * initializes the helper again. Test parallelization is off for the assembly, so the static helper
 * and AppStateHelper.AppState are never used by two tests at once.
 */
using System.Net;
using Blazor.SubtleCrypto;
using BlazorApplicationInsights;
using Engage.Blazor.Utilities;
using Engage.Core.Web.Dashboard.Client.Helpers;
using Engage.Core.Web.Dashboard.Client.Repository;
using Engage.Core.Web.Dashboard.Client.Services;
using Engage.Core.Web.Dashboard.Client.Services.AppStateObjects;
using Engage.Core.Web.Dashboard.Client.Services.AppStateObjects.BusinessEntitiy;
using Engage.Core.Web.Dashboard.Client.Services.AppStateObjects.Reports;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using StandInServer;
using Telerik.Blazor.Services;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Engage.Core.Web.Dashboard.Tests;

/// <summary>
/// The stand-in server on a loopback port, with the data file of the repository or one the test
/// changes.
/// </summary>
public sealed class RunningServer : IAsyncDisposable
{
    /// <summary>
    /// User ids that the tests pass to TokenFor and SignIn to act as a given user of the server's
    /// data.
    /// </summary>
    public const string Developer = "a0000000-0000-4000-8000-000000000001";
    public const string OfficeUser = "a0000000-0000-4000-8000-000000000002";
    public const string TrainingUser = "a0000000-0000-4000-8000-000000000003";
    public const string LocationUser = "a0000000-0000-4000-8000-000000000004";
    public const string ReportsUser = "a0000000-0000-4000-8000-000000000005";

    private readonly WebApplication app;
    public string Url { get; }
    public string SignInUrl { get; }
    /// <summary>
    /// Resolved from the running app's services, so tests can read what the server stored after a
    /// UI action, such as submissions and user events.
    /// </summary>
    public StandInData Data => app.Services.GetRequiredService<StandInData>();

    private RunningServer(WebApplication app, int port, int signInPort)
    {
        this.app = app;
        Url = $"http://localhost:{port}";
        SignInUrl = $"http://localhost:{signInPort}";
    }

    /// <summary>
    /// Binding a listener to port 0 lets the OS choose a free loopback port, which is read back and
    /// then released for the server to bind.
    /// </summary>
    private static int FreePort()
    {
        var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public static async Task<RunningServer> Start(Action<System.Text.Json.Nodes.JsonNode> changeData = null)
    {
        // Without changeData the server reads the data.json copied next to the test binaries. With
        // it, the JSON is parsed, changed in place by the callback and written to a new temp file,
        // so the shared file is left as it is.
        var path = Path.Combine(AppContext.BaseDirectory, "data.json");
        if (changeData != null)
        {
            var data = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(path));
            changeData(data);
            path = Path.GetTempFileName();
            File.WriteAllText(path, data.ToJsonString());
        }
        int port = FreePort(), signInPort = FreePort();
        // The server listens on both urls and is told which port serves sign-in and which data
        // file to load.
        var app = Program.Create(["--urls", $"http://localhost:{port};http://localhost:{signInPort}", "--DataFile", path, "--SignInPort", signInPort.ToString()]);
        await app.StartAsync();
        return new RunningServer(app, port, signInPort);
    }

    /// <summary>Signs a user in on the sign-in page and returns the token it hands back.</summary>
    public async Task<string> TokenFor(string userId)
    {
        // Redirects are not followed, so the token can be read from the Location header of the
        // sign-in response.
        using var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var response = await client.GetAsync($"{SignInUrl}/login/{userId}?redirect=http://localhost/Auth");
        // The token is the token query parameter of that Location. If the response has no
        // Location, reading Query throws.
        return System.Web.HttpUtility.ParseQueryString(response.Headers.Location!.Query)["token"];
    }

    public async ValueTask DisposeAsync() => await app.DisposeAsync();
}

/// <summary>
/// The app's services as Program.cs registers them, its configuration pointed at a running
/// stand-in server, and the browser's storage held by bunit's JavaScript interop.
/// </summary>
public abstract class DashboardTest : BunitContext, IAsyncLifetime
{
    protected RunningServer Server { get; private set; }

    /// <summary>
    /// Subclasses override this to start the server on changed data. The default loads the
    /// unchanged file.
    /// </summary>
    protected virtual Task<RunningServer> StartServer() => RunningServer.Start();

    public async Task InitializeAsync()
    {
        // The server is started first because the config set below needs its urls.
        Server = await StartServer();
        // Loose mode makes JavaScript calls that the tests did not set up return default values
        // instead of failing, while bunit still records every invocation for the assertions.
        JSInterop.Mode = JSRuntimeMode.Loose;
        // The IAuthorizationService already in the container is removed because
        // AddAuthorizationCore only adds services that are not yet registered.
        Services.RemoveAll<Microsoft.AspNetCore.Authorization.IAuthorizationService>();
        Services.AddAuthorizationCore();
        Services.AddCascadingAuthenticationState();
        // The provider instance from TokenAuthUtilities is registered, so components read
        // authentication state from that same object.
        Services.AddSingleton<AuthenticationStateProvider>(TokenAuthUtilities.AuthProvider);
        Services.AddTelerikBlazor();
        Services.AddBlazorApplicationInsights();
        Services.AddSubtleCrypto(opt => { opt.Key = "test"; });
        Services.AddLocalization();
        Services.AddSingleton<IEngageDataManager, EngageDataManager>();
        Services.AddSingleton<IGenericRepository, SFGenericRepository>();
        Services.AddSingleton<PortalStateObject>();
        Services.AddSingleton<WebFormStateObject>();
        Services.AddSingleton<BusinessEntityStateObject>();
        Services.AddSingleton<ReportsStateObject>();
        // The static AppState object itself is registered, so injected state and
        // AppStateHelper.AppState are one object that tests can set directly.
        Services.AddSingleton(AppStateHelper.AppState);
        Services.AddBeforeUnload();
        // The API, blob, home and module switcher urls all point at the one server, and login goes
        // to the sign-in port. The BoldBI values are the ones BoldBiReportTests expects in the
        // dashboard call.
        WebAssemblyAppHelper.SetConfig(new BlazorAppConfig
        {
            WebsiteRootUrl = "http://localhost",
            ApiRootUrl = Server.Url,
            LoginUrl = Server.SignInUrl + "/login",
            BlobStorageRootUrl = Server.Url,
            HomePageUrl = Server.Url,
            ModuleSwitcherAPXBaseUrl = Server.Url,
            BoldBIServerUrl = Server.Url + "/bi",
            SiteIdentifier = "site/engage",
            EmbedDashboardId = "journey-reports",
            BoldBIAuthorizationUrl = Server.Url + "/api/BoldBI/Authorize"
        });
        WebAssemblyAppHelper.Services = Services;
        // AppState is static and keeps the entity an earlier test picked, so the selection is
        // cleared before Initialize runs.
        AppStateHelper.AppState.SelectedEntityFromTreeview = null;
        await WebAssemblyAppHelper.Initialize();
        await AppStateHelper.AppState.SetActivePlannedOutageRecordsAsync(null);
    }

    /// <summary>Holds the user's token in the browser's storage and loads the user, as the app does at start.</summary>
    public async Task SignIn(string userId)
    {
        JSInterop.Setup<string>("localStorage.getItem", "bearerToken").SetResult(await Server.TokenFor(userId));
        // Initialize runs again so it reads the new token. The call in InitializeAsync ran before
        // any setup, when loose mode answered getItem with null.
        await WebAssemblyAppHelper.Initialize();
    }

    /// <summary>Waits for what the component loads from the server.</summary>
    protected static void WaitFor(IRenderedComponent<Microsoft.AspNetCore.Components.IComponent> component, Func<bool> condition) =>
        component.WaitForState(condition, TimeSpan.FromSeconds(10));

    async Task IAsyncLifetime.DisposeAsync()
    {
        // The bunit context, and with it the rendered components, is disposed before the server is
        // stopped.
        await base.DisposeAsync();
        await Server.DisposeAsync();
    }
}
