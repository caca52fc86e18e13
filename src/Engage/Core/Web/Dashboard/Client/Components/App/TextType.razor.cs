/*
 * Renders a required text field for a UserFieldModel: a starred label, a Telerik text box and a
 * validation message, with no clear button and no small-screen handling. ValueChangeHandler stores
 * each edit on Field, validates it through Field.DynamicField and hands the result to the parent
 * through ValueChanged. The invalid styling goes on the text box itself through its Class rather
 * than on a wrapping element.
 */
using Engage.Core.Web.Dashboard.Shared.Models.Users;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Telerik.Blazor.Components;

namespace Engage.Core.Web.Dashboard.Client.Components.App
{
    public class TextType : ComponentBase
    {
        [Parameter]
        public UserFieldModel Field { get; set; }
        
        [Parameter]
        public bool Enabled { get; set; }
        
        [Parameter]
        public EventCallback<bool> ValueChanged { get; set; }

        /// <summary>
        /// Stores the input, validates it, then notifies the parent. ValueChanged carries the
        /// validation result.
        /// </summary>
        public async Task ValueChangeHandler(string input)
        {
            Field.Value = input;
            await ValueChanged.InvokeAsync(Field.DynamicField.IsValid(input));
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", "input-label-text required " + (Field.DynamicField._isValid ? "" : "text-danger font-weight-bold"));
            builder.AddMarkupContent(2, "<span>*</span>");
            builder.AddContent(3, Field.Label);
            builder.CloseElement();
            builder.AddMarkupContent(4, "\r\n");
            builder.OpenComponent<TelerikTextBox>(5);
            builder.AddAttribute(6, "Value", Field.Value);
            builder.AddAttribute(7, "ValueExpression", (Expression<Func<string>>)(() => Field.Value));
            // The change is routed through ValueChangeHandler instead of being assigned directly,
            // so every edit is validated before the parent is told. The callback's receiver is
            // this component, which then re-renders with the new validity state.
            builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<string>(this, ValueChangeHandler));
            builder.AddAttribute(9, "Class", Field.DynamicField._isValid ? "" : "input-invalid");
            builder.AddAttribute(10, "Enabled", Enabled);
            builder.CloseComponent();
            builder.AddMarkupContent(11, "\r\n");
            builder.OpenComponent<EngageValidationMessage>(12);
            builder.AddAttribute(13, "IsValid", Field.DynamicField._isValid);
            builder.AddAttribute(14, "Message", Field.DynamicField._message);
            builder.CloseComponent();
        }
    }
}
