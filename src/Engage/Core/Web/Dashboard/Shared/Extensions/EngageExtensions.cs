/*
 * String checks for email and web addresses, plus highlighting of a search term for display.
 */
using System.Net.Mail;
using System.Text.RegularExpressions;

namespace Engage.Core.Web.Dashboard.Shared.Extensions
{
    public static class EngageExtensions
    {
        public static bool IsValidEmailAddress(this string value) =>
            MailAddress.TryCreate(value, out var address) && address.Address == value && address.Host.Contains('.');

        public static bool IsValidUrlAddress(this string value) =>
            Uri.TryCreate(value, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);

        /// <summary>
        /// Wraps each case-insensitive match of the filter in the text in a highlight.
        /// </summary>
        public static string ToHighlightedString(this string text, string filter) =>
            string.IsNullOrEmpty(filter) ? text : Regex.Replace(text, Regex.Escape(filter), "<mark>$0</mark>", RegexOptions.IgnoreCase);
    }
}
