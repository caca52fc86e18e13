/*
 * Holds lowercase field labels as constants in two groups, one for user fields and one for
 * settings fields.
 */
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Microsoft.Extensions.Localization;

namespace Engage.Core.Helpers;

public static class FieldNames
{
    public const string UserFirstName = "first name";
    public const string UserLastName = "last name";
    public const string UserMobileNumber = "mobile number";
    public const string UserEmail = "email";

    /// <summary>
    /// Settings labels are separate from user labels: the settings email label is "email address"
    /// while the user one is "email".
    /// </summary>
    public const string SettingsName = "name";
    public const string SettingsPhoneNumber = "phone number";
    public const string SettingsEmailAddress = "email address";
    public const string SettingsWebsiteAddress = "website address";
}
