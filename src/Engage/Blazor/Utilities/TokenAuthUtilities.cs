using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;

namespace Engage.Blazor.Utilities
{
    /// <summary>
    /// Sign-in state from the bearer token: the user's role and module claims are its roles.
    /// </summary>
    public static class TokenAuthUtilities
    {
        public static TokenAuthenticationStateProvider AuthProvider { get; } = new TokenAuthenticationStateProvider();

        /// <summary>Reloads the signed-in user's info.</summary>
        public static Task Login() => WebAssemblyAppHelper.Initialize();

        /// <summary>Drops the token and the user and sends the browser to the sign-in page.</summary>
        public static async Task Logout()
        {
            await WebAssemblyAppHelper.SetBearerToken(null);
            WebAssemblyAppHelper.GetService<NavigationManager>().NavigateTo(WebAssemblyAppHelper.LoginUrl, true);
        }
    }

    public class TokenAuthenticationStateProvider : AuthenticationStateProvider
    {
        public override Task<AuthenticationState> GetAuthenticationStateAsync() =>
            Task.FromResult(new AuthenticationState(WebAssemblyAppHelper.ClaimsPrincipal));

        public void NotifyChanged() => NotifyAuthenticationStateChanged(GetAuthenticationStateAsync());
    }
}
