using System.Text.RegularExpressions;
using Engage.Blazor.Utilities;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Engage.Core.Web.Dashboard.Shared.Interfaces;
using Microsoft.Extensions.Localization;

namespace Engage.Core.Web.Dashboard.Client.Components.DynamicFields
{
    /// <summary>
    /// The validators of the portal form's fields. Each keeps its outcome and message for the
    /// field to show; all fields of the form are required.
    /// </summary>
    public abstract class EngageDynamicField : IDynamicField
    {
        public bool _isValid { get; set; } = true;
        public string _message { get; set; } = string.Empty;

        protected static IStringLocalizer<EngageResource> localizer => WebAssemblyAppHelper.GetService<IStringLocalizer<EngageResource>>();

        public bool IsValid(string field)
        {
            _message = Check(field);
            _isValid = _message == null;
            return _isValid;
        }

        /// <summary>The message for a value that fails, or null for one that passes.</summary>
        protected abstract string Check(string field);
    }

    /// <summary>
    /// The number as typed, before "+" and the country code: digits with mask punctuation, 4 to
    /// 14 digits, so that with its country code it fits an E.164 number.
    /// </summary>
    public class EngagePhoneNumberDynamicField : EngageDynamicField
    {
        protected override string Check(string field)
        {
            if (string.IsNullOrWhiteSpace(field)) return localizer["enter-phone-number"];
            var digits = Regex.Replace(field, "[^0-9]", "").Length;
            return Regex.IsMatch(field, @"^[0-9 ().\-]+$") && digits >= 4 && digits <= 14 ? null : localizer["enter-valid-phone"];
        }
    }

    /// <summary>Text of at most 50 characters.</summary>
    public class EngageTextDynamicField : EngageDynamicField
    {
        protected override string Check(string field)
        {
            if (string.IsNullOrWhiteSpace(field)) return localizer["required"];
            return field.Length > 50 ? localizer["reduce-text"] : null;
        }
    }

    public class EngageDropdownDynamicField : EngageDynamicField
    {
        protected override string Check(string field) => string.IsNullOrEmpty(field) ? localizer["select-value"] : null;
    }

    /// <summary>A date the picker gave, not in the past.</summary>
    public class EngageDateDynamicField : EngageDynamicField
    {
        protected override string Check(string field) =>
            DateTime.TryParse(field, out var date) && date.ToLocalTime() >= DateTime.Now.AddMinutes(-1) ? null : localizer["please-enter-milestone-date"];
    }
}
