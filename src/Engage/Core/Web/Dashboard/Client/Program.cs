/*
 * Boots the Blazor WebAssembly dashboard client. It registers root components, authorization, a
 * named HttpClient, configuration, UI and telemetry services and shared state singletons, then
 * builds the host. The built host is stored on WebAssemblyAppHelper, which is initialized and
 * given its default culture before RunAsync starts rendering. All registrations must come before
 * Build, since services added later are not part of the host.
 */
using Engage.Blazor;
using Engage.Blazor.Utilities;
using BlazorApplicationInsights;
using Blazor.SubtleCrypto;
using Engage.Core.Web.Dashboard.Client.Repository;
using Engage.Core.Web.Dashboard.Client.Services;
using Engage.Core.Web.Dashboard.Client.Services.AppStateObjects;
using Engage.Core.Web.Dashboard.Client.Services.AppStateObjects.BusinessEntitiy;
using Engage.Core.Web.Dashboard.Client.Services.AppStateObjects.Reports;
using Engage.Core.Web.Dashboard.Client.Helpers;
using Engage.Core.Web.Dashboard.Client.Extensions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Telerik.Blazor.Services;

namespace Engage.Core.Web.Dashboard.Client
{
    public class Program
    {
        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            builder.RootComponents.Add<App>("#app");
            builder.RootComponents.Add<HeadOutlet>("head::after");

            builder.Services.AddAuthorizationCore();
            // Registers the existing static provider instance, so DI and TokenAuthUtilities hand
            // out the same object.
            builder.Services.AddSingleton<AuthenticationStateProvider>(TokenAuthUtilities.AuthProvider);

            builder.Services.AddHttpClient("ServiceFabricApi", client =>
            {
                // Relative request paths resolve against the app's own base address; the 30 minute
                // timeout replaces the 100 second HttpClient default.
                client.BaseAddress = new Uri(builder.HostEnvironment.BaseAddress);
                client.Timeout = TimeSpan.FromMinutes(30d);
            });

            // In WebAssembly a scoped service lives as long as the app, so this client is
            // effectively shared.
            builder.Services.AddScoped(sp => sp.GetRequiredService<IHttpClientFactory>().CreateClient("ServiceFabricApi"));

            // The BlazorConfig section must exist; otherwise Get yields null and the next line
            // throws.
            BlazorAppConfig config = builder.Configuration.GetSection("BlazorConfig").Get<BlazorAppConfig>();
            // BaseAddress ends with '/', so ".../app/" is stored as ".../app" for later path
            // joining.
            config.WebsiteRootUrl = builder.HostEnvironment.BaseAddress.TrimEnd('/');
            WebAssemblyAppHelper.SetConfig(config);

            builder.Services.AddTelerikBlazor();

            builder.Services.AddBlazorApplicationInsights();

            builder.Services.AddSubtleCrypto(opt => { opt.Key = "YOUR_ENCRYPTION_KEY"; });

            builder.Services.AddLocalization();

            // The static AppState instance is registered below, so DI consumers and
            // AppStateHelper.AppState share one object.
            var appState = AppStateHelper.AppState;
            builder.Services.AddSingleton<IEngageDataManager, EngageDataManager>();
            builder.Services.AddSingleton<IGenericRepository, SFGenericRepository>();
            builder.Services.AddSingleton<PortalStateObject>();
            builder.Services.AddSingleton<WebFormStateObject>();
            builder.Services.AddSingleton<BusinessEntityStateObject>();
            builder.Services.AddSingleton<ReportsStateObject>();
            builder.Services.AddSingleton<AppState>(appState);

            builder.Services.AddBeforeUnload();

            builder.AddCancelableNavigationManager();

            WebAssemblyAppHelper.Host = builder.Build();
            // Host is assigned before these calls, and culture is set before RunAsync so the first
            // render already uses it.
            await WebAssemblyAppHelper.Initialize().ConfigureAwait(true);
            await WebAssemblyAppHelper.SetDefaultCulture(WebAssemblyAppHelper.Host);
            await WebAssemblyAppHelper.Host.RunAsync().ConfigureAwait(true);
        }
    }
}
