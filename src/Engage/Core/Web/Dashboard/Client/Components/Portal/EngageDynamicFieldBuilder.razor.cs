/*
 * Renders one portal form field by picking, from the field's type, which field component to emit
 * and which of this builder's parameters to pass down to it. Phone and text fields get a callback
 * that sends their validity back up through ValueChanged to the parent. The other types receive
 * only the field model plus settings specific to their type, such as a localized label or a
 * default language. A type with no matching case renders nothing at all.
 */
using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard.Client.Components.Portal.DynamicFields;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System.Threading.Tasks;

namespace Engage.Core.Web.Dashboard.Client.Components.Portal
{
    public class EngageDynamicFieldBuilder : ComponentBase
    {
        [Inject]
        IStringLocalizer<EngageResource> localizer { get; set; }

        [Parameter] public PortalLocalFieldModel Field { get; set; }
        [Parameter] public EventCallback<bool> ValueChanged { get; set; }

        [Parameter] public string CountryCode { get; set; }

        [Parameter] public string PhoneMask { get; set; }

        [Parameter] public string DefaultLanguage { get; set; }


        /// <summary>
        /// Relays the validity flag from a phone or text child to the parent's ValueChanged
        /// unchanged, so the parent sees exactly the bool the child reported.
        /// </summary>
        public async Task ValueChangeHandler(bool isValid)
        {
            await ValueChanged.InvokeAsync(isValid);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Each case uses its own range of sequence numbers (0–17 in total, none shared). This
            // lets Blazor's diffing treat each branch as a different subtree when Field.Type
            // changes between renders.
            switch (Field.Type)
            {
                case VariableFieldDataTypes.PhoneNumber:
                    builder.OpenComponent<EngagePhoneNumber>(0);
                    builder.AddAttribute(1, "ValueChanged", EventCallback.Factory.Create<bool>(this, ValueChangeHandler));
                    builder.AddAttribute(2, "Field", Field);
                    builder.AddAttribute(3, "CountryCode", CountryCode);
                    builder.AddAttribute(4, "PhoneMask", PhoneMask);
                    builder.CloseComponent();
                    break;
                case VariableFieldDataTypes.VCard:
                    builder.OpenElement(5, "EngageVCard");
                    builder.AddAttribute(6, "Field", "Field");
                    builder.CloseElement();
                    break;
                case VariableFieldDataTypes.Text:
                    builder.OpenComponent<EngageTextType>(7);
                    builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<bool>(this, ValueChangeHandler));
                    builder.AddAttribute(9, "Field", Field);
                    builder.CloseComponent();
                    break;
                case VariableFieldDataTypes.Language:
                    builder.OpenComponent<EngageRadioGroupType>(10);
                    builder.AddAttribute(11, "Field", Field);
                    // The label comes from the "language" resource key, so it follows the current
                    // UI culture rather than being fixed text.
                    builder.AddAttribute(12, "Label", localizer["language"].Value);
                    builder.AddAttribute(13, "DefaultLanguage", DefaultLanguage);
                    builder.CloseComponent();
                    break;
                case VariableFieldDataTypes.Dropdown:
                    builder.OpenComponent<EngageDropdownType>(14);
                    builder.AddAttribute(15, "Field", Field);
                    builder.CloseComponent();
                    break;
                case VariableFieldDataTypes.Date:
                    builder.OpenComponent<EngageDateType>(16);
                    builder.AddAttribute(17, "Field", Field);
                    builder.CloseComponent();
                    break;
            }
        }
    }
}
