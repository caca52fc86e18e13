using System.ComponentModel;

namespace Engage.Core.Data.Shared
{
    /// <summary>
    /// Data type of a form field. Names that the code uses for one type share its value: the
    /// portal picks the phone validator by E164_Phone_Number and finds the phone field by
    /// PhoneNumber.
    /// </summary>
    public enum VariableFieldDataTypes
    {
        PhoneNumber,
        E164_Phone_Number = PhoneNumber,
        Text,
        String = Text,
        SingleLineText = Text,
        VCard,
        VCardVariable = VCard,
        Language,
        Dropdown,
        Date,
        Email,
        Image
    }

    public enum BusinessEntityType
    {
        Publisher,
        Community,
        Property,
        Location,
        Child
    }

    /// <summary>
    /// How a recipient started a journey. The first member is the unset default.
    /// </summary>
    public enum JourneyEntryMethod
    {
        [Description("Not set")] None,
        [Description("Portal")] Portal,
        [Description("Keyword/QR Code")] Keyword,
        [Description("Integration")] Integration,
        [Description("Web Form")] RecipientSignupForm,
        [Description("Direct")] Direct
    }

    public enum JourneySendType
    {
        Portal
    }

    public enum PlannedOutageType
    {
        Lockout,
        ReadOnly
    }

    /// <summary>
    /// The feature an outage or an API call concerns. The reports module is one value under the
    /// names its pages use.
    /// </summary>
    public enum PlannedOutageFeature
    {
        Engagement,
        ReportsPage,
        Reports = ReportsPage,
        EngagementReports = ReportsPage,
        Reporting = ReportsPage,
        Campaigns,
        CampaignReportsRead,
        PushPortal,
        PushPortalRead
    }

    public enum UserBehaviorObjectType
    {
        ChildJourney
    }

    public enum UserBehaviorEventType
    {
        Interaction
    }

    public enum Auth0ConnectionType
    {
        EmailPasscode,
        SMSPasscode
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// The member's Description attribute, or its name where it has none.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault() as DescriptionAttribute;
            return attribute?.Description ?? value.ToString();
        }
    }
}
