/*
 * Signs the user in from a link: it reads token and redirect from the query string and stores the
 * token through the helper. It then navigates to the redirect only when that target resolves to
 * the app's own scheme, host and port; otherwise it navigates to /Redirect/Portal.
 */
using System.Net.Http.Json;
using Engage.Blazor.Utilities;
using Microsoft.AspNetCore.Components;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

namespace Engage.Core.Web.Dashboard.Client.Pages
{
    [Microsoft.AspNetCore.Components.Layout(typeof(Shared.EngageLayout))]
    [Route("/Auth")]
    public partial class TokenLoginPage : ComponentBase
    {
        [Inject]
        protected NavigationManager Navigation { get; set; } = default!;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            System.Collections.Specialized.NameValueCollection queryDictionary = HttpUtility.ParseQueryString(Navigation.ToAbsoluteUri(Navigation.Uri).Query);

            // GetValues gives null when the key is absent, so a null token can be passed on. When
            // the key repeats, the first value wins.
            string? token = queryDictionary.GetValues("token")?.FirstOrDefault();
            await WebAssemblyAppHelper.SetBearerToken(token);

            string? redirects = queryDictionary.GetValues("redirect")?.FirstOrDefault();
            if (!string.IsNullOrEmpty(redirects) && IsLocalUrl(redirects))
            {
                Navigation.NavigateTo(redirects, false);
            }
            else
            {
                Navigation.NavigateTo("/Redirect/Portal", false);
            }
        }

        private bool IsLocalUrl(string url)
        {
            Uri baseUri = new Uri(Navigation.BaseUri);
            // A relative target such as /reports resolves against the base and passes. An absolute
            // or protocol-relative target keeps its own host and passes only if its scheme and
            // server equal the base's.
            return Uri.TryCreate(baseUri, url, out Uri? target)
                && Uri.Compare(target, baseUri, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;
        }
    }
}
