using System.ComponentModel;

namespace Engage.Core.Data.Shared
{
    /// <summary>
    /// The languages journeys and the dashboard are written in. Each member's Description is its
    /// language tag and the label it shows in its own language. It reaches JavaScript by name.
    /// </summary>
    [System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<LocalizationLanguageCode>))]
    public enum LocalizationLanguageCode
    {
        [Description("en-US|English")] ENG,
        [Description("es-ES|Español")] SPA,
        [Description("es-US|Español (EE. UU.)")] SPA_US,
        [Description("pt-BR|Português (Brasil)")] POR
    }

    public static class LocalizationLanguageCodeExtensions
    {
        public static string GetLanguageTag(this LocalizationLanguageCode code) => code.GetDescription().Split('|')[0];

        public static string GetLocalizedLabel(this LocalizationLanguageCode code) => code.GetDescription().Split('|')[1];
    }

    /// <summary>
    /// A label and description in one language.
    /// </summary>
    public class LocalizedLabel
    {
        public LocalizationLanguageCode Localization { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
    }
}
