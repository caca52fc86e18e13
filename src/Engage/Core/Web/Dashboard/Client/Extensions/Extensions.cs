/*
 * Extension helpers for the dashboard client. One checks by reflection whether an object carries
 * any meaningful value. The others pick a localized label, description or title for form fields,
 * portal fields and push campaign items, using the current user's language from
 * WebAssemblyAppHelper. For both field types the lookup falls back from the requested language to
 * English and then to the first entry.
 */
using System;
using System.Linq;
using Engage.Core.Data.Shared;
using Engage.Blazor.Utilities;
using Engage.Core.Web.Dashboard.Client.Components.Portal;

namespace Engage.Core.Web.Dashboard.Client.Extensions
{
    public static class ApplicationExtension
    {
        /// <summary>
        /// Returns true as soon as any public property is a non-empty Guid, a non-null non-empty
        /// string or a positive int. Properties of other types are ignored, and zero or negative
        /// ints count as empty. For example, an object with Id = Guid.Empty, Name = "" and Count =
        /// 3 returns true when it reaches Count; one with only Count = -1 returns false.
        /// </summary>
        public static bool IsNonEmpty(this object obj)
        {
            foreach (var field in obj.GetType().GetProperties())
            {
                if (field.PropertyType == typeof(Guid) && (Guid)field.GetValue(obj) != Guid.Empty)
                {
                    return true;
                }

                if (field.PropertyType == typeof(string) && !string.IsNullOrEmpty((string)field.GetValue(obj)))
                {
                    return true;
                }

                if (field.PropertyType == typeof(int) && (int)field.GetValue(obj) > 0)
                {
                    return true;
                }
            }

            return false;
        }
    }

    public static class FormViewFieldExtensions
    {
        /// <summary>
        /// Yields null when no localization entry exists at all.
        /// </summary>
        public static string GetLocalizedLabel(this FormViewField viewField)
        {
            return viewField.GetPortalLocalization(WebAssemblyAppHelper.CurrentUserLanguage)?.Label;
        }

        public static string GetLocalizedDescription(this FormViewField viewField)
        {
            return viewField.GetPortalLocalization(WebAssemblyAppHelper.CurrentUserLanguage)?.Description;
        }

        /// <summary>
        /// Looks up the localization in three steps: an exact match on the requested language, then
        /// the English entry, then the first entry in the list. For example, data holding one
        /// English entry and one other entry, queried for a third language, returns the English
        /// one. The result is null if viewField or its LocalizationData is null, or if the list is
        /// empty.
        /// </summary>
        public static LocalizedLabel GetPortalLocalization(this FormViewField viewField, LocalizationLanguageCode localization)
        {

            // get localized data that matches passed in language code
            var ret = viewField?.LocalizationData?.FirstOrDefault(m => m.Localization == localization);

            // no localized data for the current user, so grab the element matching English, else the first element
            if (ret == null)
            {
                // The null-coalescing operator makes the first-element lookup run only when there
                // is no English entry.
                ret = viewField?.LocalizationData?.FirstOrDefault(m => m.Localization == LocalizationLanguageCode.ENG) ??
                      viewField?.LocalizationData?.FirstOrDefault();
            }

            return ret;
        }
    }

    /// <summary>
    /// Extension class returns Localized Label and Description based on CurrentUserLangauge
    /// </summary>
    public static class PortalLocalFieldModelExtensions
    {
        public static string GetLocalizedLabel(this PortalLocalFieldModel fieldModel)
        {
            return fieldModel.GetPortalLocalization(WebAssemblyAppHelper.CurrentUserLanguage)?.Label;
        }

        public static string GetLocalizedDescription(this PortalLocalFieldModel fieldModel)
        {
            return fieldModel.GetPortalLocalization(WebAssemblyAppHelper.CurrentUserLanguage)?.Description;
        }

        public static LocalizedLabel GetPortalLocalization(this PortalLocalFieldModel fieldModel,
            LocalizationLanguageCode localization)
        {
            // get localized data that matches passed in language code
            var ret = fieldModel?.LocalizationData?.FirstOrDefault(m => m.Localization == localization);

            // no localized data for the current user, so grab the element matching English, else the first element
            if (ret == null)
            {
                // Same fallback as the FormViewField version: English first, then whatever entry
                // comes first.
                ret = fieldModel?.LocalizationData?.FirstOrDefault(m =>
                          m.Localization == LocalizationLanguageCode.ENG) ??
                      fieldModel?.LocalizationData?.FirstOrDefault();
            }

            return ret;
        }
    }

    /// <summary>
    /// The title and description lookups are delegated to the item's own GetTitle and
    /// GetDescription, passing the current user's language.
    /// </summary>
    public static class PushPortalCampaignListItemExtensions
    {
        public static string GetLocalizedTitle(this PushPortalCampaignListItem listItem)
        {
            return listItem.GetTitle(WebAssemblyAppHelper.CurrentUserLanguage);
        }

        public static string GetLocalizedDescription(this PushPortalCampaignListItem listItem)
        {
            return listItem.GetDescription(WebAssemblyAppHelper.CurrentUserLanguage);
        }
    }
}
