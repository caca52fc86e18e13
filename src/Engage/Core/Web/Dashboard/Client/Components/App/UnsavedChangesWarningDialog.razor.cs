/*
 * Asks the user whether to leave with unsaved changes, in a Telerik dialog whose visibility the
 * parent controls through IsVisible. The two buttons report the choice through ToggleVisible:
 * false for go back and true for discard. Neither button changes IsVisible, so the parent has to
 * hide the dialog when it handles the callback.
 */
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System.Threading.Tasks;
using Telerik.Blazor;
using Telerik.Blazor.Components;

namespace Engage.Core.Web.Dashboard.Client.Components.App
{
    public class UnsavedChangesWarningDialog : ComponentBase
    {
        [Inject]
        private IStringLocalizer<EngageResource> localizer { get; set; }

        [Parameter]
        public bool IsVisible { get; set; }
        
        [Parameter]
        public string WarningTitle { get; set; }
        
        [Parameter]
        public string WarningMessage { get; set; }
        
        [Parameter]
        public EventCallback<bool> ToggleVisible { get; set; }

        /// <summary>
        /// Passes the choice through unchanged. If no ToggleVisible is bound, the invocation
        /// completes without effect.
        /// </summary>
        private async Task ConfirmOrCancel(bool value)
        {
            await ToggleVisible.InvokeAsync(value);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikDialog>(0);
            // Hiding the close button leaves the two footer buttons as the dialog's own controls
            // for answering.
            builder.AddAttribute(1, "ShowCloseButton", false);
            builder.AddAttribute(2, "ButtonsLayout", DialogButtonsLayout.End);
            builder.AddAttribute(3, "Title", WarningTitle);
            builder.AddAttribute(4, "Class", "confirm-dialog warning-popup");
            builder.AddAttribute(5, "Visible", IsVisible);
            // When the dialog itself raises a visibility change, only this component's copy of
            // IsVisible is updated. The parent is not told, and its next render sets IsVisible
            // back to the parent's value.
            builder.AddAttribute(6, "VisibleChanged", EventCallback.Factory.Create<bool>(this, visible => IsVisible = visible));
            builder.AddAttribute(7, "DialogContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenElement(8, "p");
                contentBuilder.AddContent(9, WarningMessage);
                contentBuilder.CloseElement();
            }));
            builder.AddAttribute(10, "DialogButtons", (RenderFragment)(buttonsBuilder =>
            {
                buttonsBuilder.OpenElement(11, "div");
                buttonsBuilder.AddAttribute(12, "class", "w-100 d-flex justify-content-center justify-content-md-end flex-row");
                buttonsBuilder.OpenComponent<TelerikButton>(13);
                buttonsBuilder.AddAttribute(14, "ThemeColor", "secondary");
                // Go back reports false and discard reports true, so a parent handler sees true
                // paired with the discard label.
                buttonsBuilder.AddAttribute(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConfirmOrCancel(false)));
                buttonsBuilder.AddAttribute(16, "Class", "go-back");
                buttonsBuilder.AddAttribute(17, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(18, (string)localizer["go-back"]);
                }));
                buttonsBuilder.CloseComponent();
                buttonsBuilder.AddMarkupContent(19, "\r\n            ");
                buttonsBuilder.OpenComponent<TelerikButton>(20);
                buttonsBuilder.AddAttribute(21, "ThemeColor", "primary");
                buttonsBuilder.AddAttribute(22, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ConfirmOrCancel(true)));
                buttonsBuilder.AddAttribute(23, "Class", "cancel-anyway");
                buttonsBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(textBuilder =>
                {
                    textBuilder.AddContent(25, (string)localizer["discard"]);
                }));
                buttonsBuilder.CloseComponent();
                buttonsBuilder.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
