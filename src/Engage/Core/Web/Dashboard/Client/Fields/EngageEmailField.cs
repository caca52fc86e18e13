/*
 * Validates an email field and stores the outcome and a localized error message in public state
 * that callers read after calling IsValid.
 */
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Engage.Core.Web.Dashboard.Shared.Extensions;
using Engage.Core.Web.Dashboard.Shared.Interfaces;
using Microsoft.Extensions.Localization;

namespace Engage.Core.Web.Dashboard.Client.Fields
{
    public class EngageEmailField : IDynamicField
    {
        /// <summary>
        /// Starts as true, so a field that has not been validated yet reports itself valid.
        /// </summary>
        public bool _isValid { get; set; } = true;
        /// <summary>
        /// An empty or null value fails with the "enter-email" message, and a malformed one fails
        /// with "enter-valid-email". Format checking is delegated to the IsValidEmailAddress
        /// extension.
        /// </summary>
        public bool IsValid(string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                _isValid = false;
                _message = localizer["enter-email"];
                return _isValid;
            }


            if (!field.IsValidEmailAddress())
            {
                _message = localizer["enter-valid-email"];
                _isValid = false;
            }
            else
            {
                _isValid = true;
            }
            return _isValid;
        }

        public string _message { get; set; } = string.Empty;
        /// <summary>
        /// Resolved from the app's service provider each time it is read, not injected.
        /// </summary>
        public IStringLocalizer<EngageResource> localizer => Engage.Blazor.Utilities.WebAssemblyAppHelper.GetService<IStringLocalizer<EngageResource>>();
    }
}
