/*
 * Renders a required text field from a FieldModel: a label marked with an asterisk, a Telerik text
 * box, a clear button once there is text, and a validation message beneath. Each edit goes through
 * ValueChangeHandler, which stores the text on Field, validates it through Field.DynamicField and
 * reports the result to the parent through ValueChanged. ClearValue empties the field and reports
 * through NotifyClearValue instead. The label, the wrapper and the message all read DynamicField's
 * validity fields, so they change together on the render after an edit. A media query tracks small
 * screens to decide whether a long value is also repeated in a tooltip span.
 */
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Engage.Core.Web.Dashboard.Globals;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Telerik.Blazor.Components;

namespace Engage.Core.Web.Dashboard.Client.Components.App
{
    public class EngageTextBox : ComponentBase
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
        public string InputMode { get; set; } = "text";
        [Parameter]
        public string PlaceHolder { get; set; } = string.Empty;
        [Parameter]
        public EventCallback NotifyClearValue { get; set; }
        /// <summary>
        /// Set only by the media query's OnChange callback. It starts false, so the long-value span
        /// stays hidden until the query has reported a match.
        /// </summary>
        private bool isSmallScreen { get; set; }
        private string SmallScreenMediaQuery { get; set; } = "(max-width: 480px)";
        
        /// <summary>
        /// Writes the value before validating, so the next render reads the new Value together with
        /// its validity state. ValueChanged hands the parent the result of validation.
        /// </summary>
        public async Task ValueChangeHandler(string input)
        {
            Field.Value = input;
            await ValueChanged.InvokeAsync(Field.DynamicField.IsValid(input));
        }

        /// <summary>
        /// Validation runs on the empty string, but its returned flag is discarded. The parent
        /// therefore hears of a clear only through NotifyClearValue, never through ValueChanged.
        /// </summary>
        public async Task ClearValue()
        {
            Field.Value = string.Empty;
            Field.DynamicField.IsValid(string.Empty);
            await NotifyClearValue.InvokeAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikMediaQuery>(0);
            builder.AddAttribute(1, "Media", WebAssemblyGlobals.SmallScreenMediaQuery);
            // The callback is created with this component as receiver, so a change in the match
            // both stores the flag and re-renders this component.
            builder.AddAttribute(2, "OnChange", EventCallback.Factory.Create<bool>(this, doesMatch => isSmallScreen = doesMatch));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n\r\n");
            builder.OpenElement(4, "label");
            builder.AddAttribute(5, "class", "input-label-text required " + (Field.DynamicField._isValid ? "" : "text-danger font-weight-bold"));
            builder.AddMarkupContent(6, "<span>*</span>");
            builder.AddContent(7, Field.Label);
            builder.CloseElement();
            builder.AddMarkupContent(8, "\r\n");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "d-flex position-relative overlap-input-fix " + (Field.DynamicField._isValid ? "" : "input-invalid"));
            builder.OpenComponent<TelerikTextBox>(11);
            builder.AddAttribute(12, "Value", Field.Value);
            // Value and ValueChanged form the two-way binding, routed through ValueChangeHandler
            // rather than a plain assignment so that each change is validated. ValueExpression
            // names Field.Value as the bound field.
            builder.AddAttribute(13, "ValueExpression", (Expression<Func<string>>)(() => Field.Value));
            builder.AddAttribute(14, "ValueChanged", EventCallback.Factory.Create<string>(this, ValueChangeHandler));
            builder.AddAttribute(15, "Class", "");
            builder.AddAttribute(16, "Enabled", Enabled);
            builder.AddAttribute(17, "InputMode", InputMode);
            builder.AddAttribute(18, "Placeholder", PlaceHolder);
            builder.CloseComponent();
            // A null or empty value renders the text box alone; the clear button appears only once
            // there is text.
            if (!string.IsNullOrEmpty(Field.Value))
            {
                builder.OpenComponent<TelerikButton>(19);
                builder.AddAttribute(20, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearValue));
                builder.AddAttribute(21, "Class", "clear-value-button hover-tooltip");
                builder.AddAttribute(22, "Title", (string)localizer["clear"]);
                builder.AddAttribute(23, "Icon", "mdi mdi-close");
                builder.CloseComponent();
                // On a small screen a value longer than 35 characters is repeated in a span. A
                // 36-character value shows it and a 35-character value does not.
                if (isSmallScreen && Field.Value.Length > 35)
                {
                    builder.OpenElement(24, "span");
                    builder.AddAttribute(25, "class", "input-tooltip");
                    builder.AddContent(26, Field.Value);
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
            builder.AddMarkupContent(27, "\r\n");
            builder.OpenComponent<EngageValidationMessage>(28);
            builder.AddAttribute(29, "IsValid", Field.DynamicField._isValid);
            builder.AddAttribute(30, "Message", Field.DynamicField._message);
            builder.CloseComponent();
            builder.AddMarkupContent(31, "\r\n");
            // The tooltip attaches to elements with the hover-tooltip class, which here is the
            // clear button carrying its localized Title.
            builder.OpenComponent<TelerikTooltip>(32);
            builder.AddAttribute(33, "TargetSelector", ".hover-tooltip");
            builder.CloseComponent();
        }
    }
}
