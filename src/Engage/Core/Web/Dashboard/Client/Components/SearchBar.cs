/*
 * A search box with a magnifier icon, a Telerik text box and a clear button. Each edit goes
 * through ChangeValues, which stores the text in SearchValue, passes it to the parent through
 * SearchValueEntered and re-renders. The clear button appears only while SearchValue is non-empty;
 * clicking it nulls SearchValue and raises ClearSearchClick. The text box gets SearchValue back as
 * its Value on every render, so this component holds the current text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;
using Telerik.Blazor.Components;

namespace Engage.Core.Web.Dashboard.Client.Components
{
    public class SearchBar : ComponentBase
    {
        [Parameter]
        public EventCallback<string> SearchValueEntered { get; set; }

        [Parameter]
        public EventCallback ClearSearchClick { get; set; }

        [Parameter]
        public string Placeholder { get; set; }

        public string SearchValue { get; set; }

        /// <summary>
        /// Forwards the input to the parent's SearchValueEntered callback. If the parent set none,
        /// invoking the default callback does nothing.
        /// </summary>
        public async Task ValueChangedHandler(string input)
        {
            await SearchValueEntered.InvokeAsync(input);
        }

        private async Task ChangeValues(string input)
        {
            SearchValue = input;
            await ValueChangedHandler(input);
            // Re-renders so the clear button appears or disappears as the text turns non-empty or
            // empty; for example, typing "a" into an empty box adds the button.
            StateHasChanged();
        }

        private async Task ClearSearch()
        {
            // Nulling the value empties the text box on the re-render that follows this handler.
            // That re-render happens because the callback was created with this component as its
            // receiver.
            SearchValue = null;
            await ClearSearchClick.InvokeAsync();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "searchbar");
            builder.OpenComponent<TelerikFontIcon>(2);
            builder.AddAttribute(3, "IconClass", "mdi mdi-magnify");
            builder.AddAttribute(4, "Class", "searchbar__icon");
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\r\n    ");
            builder.OpenComponent<TelerikTextBox>(6);
            builder.AddAttribute(7, "Value", SearchValue);
            builder.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<string>(this, (string input) => ChangeValues(input)));
            builder.AddAttribute(9, "Id", "filter-value");
            builder.AddAttribute(10, "Class", "searchbar__text");
            builder.AddAttribute(11, "Placeholder", Placeholder);
            builder.CloseComponent();
            // Sequence numbers 12 to 16 belong to this optional button, so the content after it
            // keeps 17 and 18 whether or not the button renders.
            if (!string.IsNullOrEmpty(SearchValue))
            {
                builder.OpenComponent<TelerikButton>(12);
                builder.AddAttribute(13, "Class", "searchbar__btn hover-tooltip");
                builder.AddAttribute(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ClearSearch));
                builder.AddAttribute(15, "ChildContent", (RenderFragment)((content) =>
                {
                    content.AddContent(16, "X");
                }
                ));
                builder.CloseComponent();
            }
            builder.CloseElement();
            builder.AddMarkupContent(17, "\r\n\r\n");
            // The style block is emitted as a sibling after the wrapper div on every render.
            builder.AddMarkupContent(18, "<style>\r\n \r\n    .searchbar__icon {\r\n        position: absolute;\r\n        z-index: 1;\r\n        top: 1;\r\n        padding: 7px 10px 8px 10px;\r\n    }\r\n\r\n    .searchbar__text {\r\n        padding-left: 8px;\r\n        padding-right: 8px;\r\n        border-radius: 13px;\r\n    }\r\n\r\n    .searchbar__btn {\r\n        background: none;\r\n        border: none;\r\n        position: absolute;\r\n        top: 1;\r\n        z-index: 1000;\r\n        color: darkgray;\r\n        transform: translateX(-35px);\r\n    }\r\n\r\n        .searchbar__btn:hover {\r\n            background: none;\r\n            border: none;\r\n            cursor: pointer;\r\n        }\r\n\r\n</style>");
        }
    }
}
