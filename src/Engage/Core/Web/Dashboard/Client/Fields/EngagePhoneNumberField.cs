/*
 * Validates a phone or mobile number field. The value must be exactly ten digits. _fieldName
 * selects between the mobile and the phone error messages, and the result is stored in public
 * state that callers read after calling IsValid.
 */
using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Engage.Core.Web.Dashboard.Shared.Interfaces;
using MediaTypeNames = System.Net.Mime.MediaTypeNames;
using Microsoft.Extensions.Localization;
using System.Linq;

namespace Engage.Core.Web.Dashboard.Client.Fields
{
    public class EngagePhoneNumberField : IDynamicField
    {
        public bool _isValid { get; set; } = true;

        public string? _message { get; set; }

        /// <summary>
        /// Must be set before IsValid runs, because it is dereferenced to choose the message. Only
        /// "mobile number" selects the mobile texts, and every other name gets the phone texts.
        /// </summary>
        public string? _fieldName { get; set; }

        public IStringLocalizer<EngageResource> localizer => Engage.Blazor.Utilities.WebAssemblyAppHelper.GetService<IStringLocalizer<EngageResource>>();

        public bool IsValid(string field)
        {

            if (string.IsNullOrEmpty(field))
            {
                _isValid = false;
                _message = _fieldName.Equals("mobile number") ? localizer["enter-mobile"] : localizer["enter-phone-number"];
            }
            else
            {
                // Requires exactly ten characters, all of them digits. "5551234567" passes, while
                // "555-123-4567" fails on both length and the hyphens. char.IsDigit also accepts
                // non-ASCII decimal digits.
                _isValid = field.Length == 10 && field.All(char.IsDigit);
                // A valid value clears the message to an empty string.
                _message = _isValid ? ""  : _fieldName.Equals("mobile number") ? localizer["enter-valid-mobile"]  : localizer["enter-valid-phone"];
            }
            return _isValid;
            
        }

        
    }
}
