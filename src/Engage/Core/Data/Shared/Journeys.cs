/*
 * Data shapes for push-portal journeys, child journeys, their forms and the sends made from them.
 * Text in each language sits in lists keyed by language code. Only PushPortalCampaignListItem
 * looks an entry up, with a fallback chain; the others just hold their lists. A JourneySendView
 * names a child journey, a phone number and name/value SubscriberVariable pairs. A
 * UserBehaviorRecord logs an interaction with a journey.
 */
namespace Engage.Core.Data.Shared
{
    /// <summary>
    /// The push-portal journeys of a business entity.
    /// </summary>
    public class PushPortalCampaignList
    {
        /// <summary>
        /// Starts empty rather than null, so a new list can be enumerated before it is filled.
        /// </summary>
        public List<PushPortalCampaignListItem> List { get; set; } = new List<PushPortalCampaignListItem>();
    }

    public class PushPortalCampaignListItem
    {
        public Guid ChildCampaignId { get; set; }
        public string Thumbnail { get; set; }
        /// <summary>
        /// GetTitle and GetDescription do not consult this value: they fall back to English and
        /// then to the first entry.
        /// </summary>
        public LocalizationLanguageCode DefaultLocalization { get; set; }
        public List<LocalizedLabel> LocalizationData { get; set; } = new List<LocalizedLabel>();

        /// <summary>
        /// Gives null when LocalizationData is null or empty, since the lookup then finds nothing.
        /// An entry whose Label is null also gives null.
        /// </summary>
        public string GetTitle(LocalizationLanguageCode language) => GetLocalization(language)?.Label;

        /// <summary>
        /// With entries for SPA and ENG, asking for POR gives the ENG description. With only a SPA
        /// entry, any language gives SPA's.
        /// </summary>
        public string GetDescription(LocalizationLanguageCode language) => GetLocalization(language)?.Description;

        /// <summary>
        /// The requested language, then English, then the first entry.
        /// </summary>
        private LocalizedLabel GetLocalization(LocalizationLanguageCode language) =>
            LocalizationData?.FirstOrDefault(m => m.Localization == language)
            ?? LocalizationData?.FirstOrDefault(m => m.Localization == LocalizationLanguageCode.ENG)
            ?? LocalizationData?.FirstOrDefault();
    }

    /// <summary>
    /// A child journey of a business entity, with the sign-up form that shares it.
    /// </summary>
    public class ChildJourney
    {
        public Guid Id { get; set; }
        public bool IsEnabled { get; set; }
        public Guid RecipientSignupFormId { get; set; }
        public List<ChildJourneyLocalization> LocalizationData { get; set; } = new List<ChildJourneyLocalization>();
    }

    public class ChildJourneyLocalization
    {
        public LocalizationLanguageCode Language { get; set; }
        public string DigitalCardExplainerText { get; set; }
    }

    /// <summary>
    /// The form a journey asks of its sender: shared fields, then the recipient's fields.
    /// </summary>
    public class FormView
    {
        public string DefaultCountryCode { get; set; }
        public List<FormViewField> Fields { get; set; } = new List<FormViewField>();
    }

    public class FormViewField
    {
        public string FieldName { get; set; }
        public string Label { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Alias names compare equal, so a field typed String or SingleLineText matches a check for
        /// Text.
        /// </summary>
        public VariableFieldDataTypes Type { get; set; }
        public List<LocalizedLabel> LocalizationData { get; set; } = new List<LocalizedLabel>();
        public int PushPortalOrder { get; set; }
        public bool IsSharedInPushPortal { get; set; }
        /// <summary>
        /// Has no initializer, unlike LocalizationData, so it may be null for fields that are not
        /// dropdowns.
        /// </summary>
        public Dictionary<string, string> PossibleValues { get; set; }
        public Guid ListId { get; set; }
    }

    public class SubscriberVariable
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// A journey sent to one recipient.
    /// </summary>
    public class JourneySendView
    {
        public Guid ChildJourneyId { get; set; }
        public string PhoneNumber { get; set; }
        /// <summary>
        /// An array with no initializer; it stays null unless set.
        /// </summary>
        public SubscriberVariable[] Variables { get; set; }
        public Guid TraceId { get; set; }
        public JourneySendType Type { get; set; }
        /// <summary>
        /// Left unset, this is None, whose Description reads "Not set".
        /// </summary>
        public JourneyEntryMethod EntryMethod { get; set; }
    }

    public class UserBehaviorRecord
    {
        public Guid AppId { get; set; }
        public UserBehaviorObjectType ObjectType { get; set; }
        /// <summary>
        /// ObjectType and EventType each have one member, so a new record already holds
        /// ChildJourney and Interaction.
        /// </summary>
        public Guid ObjectId { get; set; }
        public Guid UserId { get; set; }
        public UserBehaviorEventType EventType { get; set; }
    }
}
