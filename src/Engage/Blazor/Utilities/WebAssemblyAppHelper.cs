using System.Globalization;
using System.Security.Claims;
using Engage.Core.Data.Shared;
using Engage.ServiceFabric.Api.Client;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace Engage.Blazor.Utilities
{
    /// <summary>
    /// The app's configuration, its host and the signed-in user, for code that cannot inject them.
    /// </summary>
    public static class WebAssemblyAppHelper
    {
        public enum AppModule { engagement, reports }

        private const string TokenKey = "bearerToken";
        private static bool initialized;

        public static BlazorAppConfig AppConfig { get; private set; }
        private static WebAssemblyHost host;

        public static WebAssemblyHost Host { get => host; set { host = value; Services = value?.Services; } }
        /// <summary>The app's services: the host's, or those handed in where no host runs.</summary>
        public static IServiceProvider Services { get; set; }
        public static SFUserView UserInfo { get; private set; }
        /// <summary>Empty, never null, while no user is signed in.</summary>
        public static ClaimsPrincipal ClaimsPrincipal { get; private set; } = new ClaimsPrincipal(new ClaimsIdentity());

        /// <summary>Identifies this app in the user events it logs.</summary>
        public static Guid DashboardObjectId { get; } = Guid.Parse("5b0f8a51-7d43-4c2e-9a61-2f3c8e9d1a07");
        public static string AnalyticsModulePath => "/analytics";
        public static string CommunityModulePath => "/community";
        public static string TrainingModulePath => "/training";
        public static string BlobStorageRoot => AppConfig.BlobStorageRootUrl;
        /// <summary>The sign-in page, told to come back to this app's /Auth.</summary>
        public static string LoginUrl => $"{AppConfig.LoginUrl}?redirect={Uri.EscapeDataString(AppConfig.WebsiteRootUrl + "/Auth")}";

        /// <summary>The language of the current culture; English where none matches.</summary>
        public static LocalizationLanguageCode CurrentUserLanguage =>
            Enum.GetValues<LocalizationLanguageCode>().Where(m => m.GetLanguageTag() == CultureInfo.CurrentCulture.Name).DefaultIfEmpty(LocalizationLanguageCode.ENG).First();

        public static void SetConfig(BlazorAppConfig config) => AppConfig = config;

        public static T GetService<T>() => Services.GetService<T>();

        private static IJSRuntime JS => GetService<IJSRuntime>();

        public static async Task<string> GetBearerToken() => await JS.InvokeAsync<string>("localStorage.getItem", TokenKey);

        /// <summary>
        /// Keeps the token in the browser and loads its user; a null token signs the user out.
        /// </summary>
        public static async Task SetBearerToken(string token)
        {
            if (string.IsNullOrEmpty(token))
                await JS.InvokeVoidAsync("localStorage.removeItem", TokenKey);
            else
                await JS.InvokeVoidAsync("localStorage.setItem", TokenKey, token);
            await Initialize();
        }

        /// <summary>
        /// Loads the signed-in user's info and claims when a token is held; a token the API refuses
        /// is dropped.
        /// </summary>
        public static async Task Initialize()
        {
            initialized = true;
            UserInfo = null;
            ClaimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity());
            if (!string.IsNullOrEmpty(await GetBearerToken()))
            {
                var response = await (await SFBasicApi.Client.GetClientWithBearerToken()).GetAsync($"{AppConfig.ApiRootUrl}/api/User/Info");
                if (response.IsSuccessStatusCode)
                {
                    var info = Newtonsoft.Json.JsonConvert.DeserializeObject<UserInfoResponse>(await response.Content.ReadAsStringAsync());
                    UserInfo = info.UserView;
                    ClaimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity(
                        info.Claims.Select(c => new Claim(ClaimTypes.Role, c)).Append(new Claim(ClaimTypes.Name, info.UserView.User.Email)), "Bearer"));
                }
                else
                {
                    await JS.InvokeVoidAsync("localStorage.removeItem", TokenKey);
                }
            }
            TokenAuthUtilities.AuthProvider.NotifyChanged();
        }

        public static async Task EnsureInitialized()
        {
            if (!initialized)
                await Initialize();
        }

        /// <summary>
        /// Prepares a trip to the sign-in page: unless the session is kept, the held token and
        /// user are dropped so the sign-in starts afresh.
        /// </summary>
        public static void SetupLogin(bool keepSession)
        {
            if (keepSession) return;
            ((IJSInProcessRuntime)JS).InvokeVoid("localStorage.removeItem", TokenKey);
            initialized = false;
            UserInfo = null;
            ClaimsPrincipal = new ClaimsPrincipal(new ClaimsIdentity());
        }

        /// <summary>
        /// Applies the culture saved in the browser, before the first render.
        /// </summary>
        public static async Task SetDefaultCulture(WebAssemblyHost host)
        {
            var name = await host.Services.GetRequiredService<IJSRuntime>().InvokeAsync<string>("blazorCulture.get");
            if (string.IsNullOrEmpty(name)) return;
            var culture = new CultureInfo(name);
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }

        private class UserInfoResponse
        {
            public SFUserView UserView { get; set; }
            public List<string> Claims { get; set; }
        }
    }
}
