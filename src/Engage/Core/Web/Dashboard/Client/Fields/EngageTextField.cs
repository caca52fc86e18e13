/*
 * Validates a short free-text field. The value must be non-empty and at most 50 characters, and
 * the error message depends on _fieldName. The outcome and message are stored in public state that
 * callers read after calling IsValid.
 */
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Engage.Core.Web.Dashboard.Shared.Interfaces;
using MediaTypeNames = System.Net.Mime.MediaTypeNames;
using Microsoft.Extensions.Localization;

namespace Engage.Core.Web.Dashboard.Client.Fields
{
    public class EngageTextField : IDynamicField
    {
        public bool _isValid { get; set; } = true;

        public string? _message { get; set; }

        public string? _fieldName { get; set; }

        public IStringLocalizer<EngageResource> localizer => Engage.Blazor.Utilities.WebAssemblyAppHelper.GetService<IStringLocalizer<EngageResource>>();

        public bool IsValid(string field)
        {

            if (string.IsNullOrEmpty(field))
            {
                _isValid = false;
                // The message for an empty value is chosen by the exact field name: "first name",
                // "last name" and "name" each map to a key, and any other name gets an empty
                // message. _fieldName must be non-null here.
                _message = _fieldName.Equals("first name") ? localizer["please-enter-first-name"] : _fieldName.Equals("last name") ? localizer["please-enter-last-name"] : _fieldName.Equals("name") ? localizer["enter-recipient-first-name"] : string.Empty;
            }
            else if(field.Length > 50)                   
            {
                // Exactly 50 characters still passes; 51 fails. A whitespace-only value counts as
                // non-empty and passes.
                _isValid = false;
                _message = localizer["reduce-text"];
            }
            else
            {
                _isValid = true;
            }
            return _isValid;
        }
    }
}
