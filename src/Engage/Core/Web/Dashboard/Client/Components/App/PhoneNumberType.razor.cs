/*
 * Renders a required phone number field: a label, a prefix showing a plus sign and a localized
 * country code, a Telerik masked text box, a clear button when there is text, and a validation
 * message. Edits go through ValueChangeHandler, which stores the text on Field, validates it
 * through Field.DynamicField and passes the result to the parent through ValueChanged. ClearValue
 * empties the field and reports through NotifyClearValue instead. Which masked box is rendered
 * depends on the current culture. For German no mask is set, and for every other language the mask
 * comes from the localized phone-mask resource. The label, the input group and the message read
 * the same validity fields, so all three reflect the latest validation.
 */
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Telerik.Blazor.Components;

namespace Engage.Core.Web.Dashboard.Client.Components.App
{
    public class PhoneNumberType : ComponentBase
    {
        [Inject]
        private IStringLocalizer<EngageResource> localizer { get; set; }

        [Parameter]
        public FieldModel Field { get; set; }
        
        [Parameter]
        public bool Enabled { get; set; }
        
        [Parameter]
        public EventCallback<bool> ValueChanged { get; set; }
        
        [Parameter]
        public EventCallback NotifyClearValue { get; set; }

        /// <summary>
        /// The value is updated before validation so the render that follows shows the new state.
        /// ValueChanged is invoked with the validation result.
        /// </summary>
        public async Task ValueChangeHandler(string input)
        {
            Field.Value = input;
            await ValueChanged.InvokeAsync(Field.DynamicField.IsValid(input));
        }

        /// <summary>
        /// Validates the input without storing it or notifying the parent, and the result is not
        /// returned.
        /// </summary>
        public void CheckValidation(string input)
        {
            Field.DynamicField.IsValid(input);
        }

        /// <summary>
        /// The validation result for the empty string is discarded, so the parent learns of the
        /// clear only through NotifyClearValue.
        /// </summary>
        public async Task ClearValue()
        {
            Field.Value = string.Empty;
            Field.DynamicField.IsValid(string.Empty);
            await NotifyClearValue.InvokeAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.OpenElement(1, "label");
            // The for attribute matches the Id given to whichever masked box is rendered, so
            // clicking the label focuses that input.
            builder.AddAttribute(2, "for", "phoneNumber");
            builder.AddAttribute(3, "class", "input-label-text required " + (Field.DynamicField._isValid ? "" : "text-danger font-weight-bold"));
            builder.AddMarkupContent(4, "<span>*</span>");
            builder.AddContent(5, Field.Label);
            builder.CloseElement();
            builder.AddMarkupContent(6, "\r\n    ");
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", (Field.DynamicField._isValid ? "" : "input-invalid") + " input-group k-rounded-md no-wrap overlap-input-fix");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "input-group-prepend");
            builder.OpenElement(11, "span");
            builder.AddAttribute(12, "class", "input-group-text");
            builder.AddContent(13, "+");
            builder.AddContent(14, (string)localizer["country-code"]);
            builder.CloseElement();
            builder.CloseElement();
            // Only the two-letter language is compared, so both de-DE and de-AT take this branch.
            // The two branches use different sequence numbers, so switching between them replaces
            // the input component instead of updating it.
            if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "de")
            {
                builder.OpenComponent<TelerikMaskedTextBox>(15);
                builder.AddAttribute(16, "Class", "p-0 form-control");
                builder.AddAttribute(17, "Value", Field.Value);
                builder.AddAttribute(18, "ValueExpression", (Expression<Func<string>>)(() => Field.Value));
                builder.AddAttribute(19, "ValueChanged", EventCallback.Factory.Create<string>(this, ValueChangeHandler));
                builder.AddAttribute(20, "Id", "phoneNumber");
                builder.AddAttribute(21, "Enabled", Enabled);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<TelerikMaskedTextBox>(22);
                builder.AddAttribute(23, "Class", "p-0 form-control");
                builder.AddAttribute(24, "Mask", (string)localizer["phone-mask"]);
                builder.AddAttribute(25, "Value", Field.Value);
                builder.AddAttribute(26, "ValueExpression", (Expression<Func<string>>)(() => Field.Value));
                builder.AddAttribute(27, "ValueChanged", EventCallback.Factory.Create<string>(this, ValueChangeHandler));
                builder.AddAttribute(28, "Id", "phoneNumber");
                builder.AddAttribute(29, "Enabled", Enabled);
                builder.CloseComponent();
            }
            // A null or empty value hides the clear button, so it shows only once something has
            // been typed.
            if (!string.IsNullOrEmpty(Field.Value))
            {
                builder.OpenComponent<TelerikButton>(30);
                builder.AddAttribute(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearValue));
                builder.AddAttribute(32, "Class", "clear-value-button hover-tooltip");
                builder.AddAttribute(33, "Title", (string)localizer["clear"]);
                builder.AddAttribute(34, "Icon", "mdi mdi-close");
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.AddMarkupContent(35, "\r\n    ");
            builder.OpenComponent<EngageValidationMessage>(36);
            builder.AddAttribute(37, "IsValid", Field.DynamicField._isValid);
            builder.AddAttribute(38, "Message", Field.DynamicField._message);
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(39, "\r\n\r\n");
            // The tooltip targets the hover-tooltip class, which here marks the clear button and
            // its localized Title.
            builder.OpenComponent<TelerikTooltip>(40);
            builder.AddAttribute(41, "TargetSelector", ".hover-tooltip");
            builder.CloseComponent();
        }
    }
}
