/*
 * Validates a website field with the IsValidUrlAddress extension and stores the outcome and a
 * localized error message in public state that callers read after calling IsValid.
 */
using Engage.Core.Web.Dashboard.Shared.Extensions;
using Engage.Core.Web.Dashboard.Shared.Interfaces;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using MediaTypeNames = System.Net.Mime.MediaTypeNames;
using Microsoft.Extensions.Localization;

namespace Engage.Core.Web.Dashboard.Client.Fields;

/// <summary>
/// Provides methods to validate if a string is a valid URL
/// </summary>
public class EngageUrlField : IDynamicField
{
    /// <summary>
    /// Starts as valid until IsValid is first called.
    /// </summary>
    public bool _isValid { get; set; } = true;
    public string? _message { get; set; } = string.Empty;

    public IStringLocalizer<EngageResource> localizer => Engage.Blazor.Utilities.WebAssemblyAppHelper.GetService<IStringLocalizer<EngageResource>>();

    public bool IsValid(string field)
    {
        // An empty or null value gets its own "enter-website" message. It returns before any
        // format check, so IsValidUrlAddress never sees an empty string.
        if (string.IsNullOrEmpty(field))
        {
            _isValid = false;
            _message = localizer["enter-website"];
            return _isValid;
        }


        // A value that is present but malformed gets the separate "enter-valid-website" message.
        if (!field.IsValidUrlAddress())
        {
            _message = localizer["enter-valid-website"];
            _isValid = false;
        }
        else
        {
            _isValid = true;
        }
        return _isValid;
    }

}
