/*
 * Shows a campaign's portal form in a Telerik dialog that adapts its size and header to the
 * screen, and asks for confirmation before unsaved input is lost. Two media-query components keep
 * small-screen and medium-screen flags up to date, and the size helpers read those flags and also
 * decide whether the close button shows. The close button, overlay click, Escape key, the form's
 * CloseDialog and the small-screen back button all call DialogCloseHandler. That handler inspects
 * the captured PortalForm and either raises the warning dialog or hides this one. The warning's
 * answer comes back through ConfirmOrCancelHandler, and Show opens the dialog.
 */
using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard.Client.Components.App;
using Engage.Core.Web.Dashboard.Client.Extensions;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Engage.Core.Web.Dashboard.Globals;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System;
using System.Linq;
using System.Net.Mail;
using System.Threading.Tasks;
using Telerik.Blazor.Components;

namespace Engage.Core.Web.Dashboard.Client.Components.Portal
{
    public class PortalDialog : ComponentBase
    {
        [Inject] IStringLocalizer<EngageResource> localizer { get; set; }

        private string SmallScreenMediaQuery { get; set; } = WebAssemblyGlobals.SmallScreenMediaQuery;
        private string MediumScreenMediaQuery { get; set; } = WebAssemblyGlobals.MediumScreenMediaQuery;

        [Parameter] public PushPortalCampaignListItem ActiveSelection { get; set; }
        [Parameter] public string SelectedParent { get; set; }
        [Parameter] public string SelectedChild { get; set; }

        [Inject] protected IJSRuntime JSInterop { get; set; }

        private IJSObjectReference FocusEvents { get; set; }

        /// <summary>
        /// Filled by the reference capture in BuildRenderTree, so it is only set once the dialog
        /// has rendered.
        /// </summary>
        protected TelerikDialog DialogRef { get; set; }

        /// <summary>
        /// Bound to the dialog's Visible attribute. Show sets it true; only the clean close path
        /// and a confirmed discard set it false.
        /// </summary>
        public bool Visible { get; set; }

        public bool ConfirmVisible { get; set; }

        public string? TitleVisible { get; set; }

        /// <summary>
        /// Captured when the dialog content renders. DialogCloseHandler dereferences it, so closing
        /// assumes the content has rendered at least once.
        /// </summary>
        private PortalForm PortalFormRef { get; set; }

        /// <summary>
        /// Set by the TelerikMediaQuery OnChange callbacks. Because those are EventCallbacks on
        /// this component, each change is followed by a rerender that applies the new layout.
        /// </summary>
        private bool isSmallScreen { get; set; }
        private bool isMediumScreen { get; set; }

        private bool ShowCloseButton { get; set; }

        /// <summary>
        /// Treats the form as dirty when the checkbox is selected, when any shared field not
        /// labelled "Language" has a value, or when any dynamic field has a value. For example,
        /// shared fields holding only Language="en" and no dynamic values count as clean, so the
        /// dialog hides and the form's CloseFormDialog runs.
        /// </summary>
        private async Task DialogCloseHandler()
        {
            await Task.CompletedTask;
            if (PortalFormRef.IsCheckboxSelected ||
                (PortalFormRef.LocalForm.SharedFields != null && 
                PortalFormRef.LocalForm.SharedFields.Count > 0 && 
                PortalFormRef.LocalForm.SharedFields.Where(x => x.Label.Equals("Language") == false && !String.IsNullOrEmpty(x.Value)).Any()
                ||
                (PortalFormRef.LocalForm.DynamicFields != null &&
                 PortalFormRef.LocalForm.DynamicFields.Count > 0 &&
                PortalFormRef.LocalForm.DynamicFields.Where(x => !String.IsNullOrEmpty(x.Value)).Any() )))
            {
                ShowConfirm();
            }
            else
            {
                // Visible is cleared before the form is told to close; no explicit StateHasChanged
                // follows here.
                Visible = false;
                PortalFormRef.CloseFormDialog();
            }
        }


        /// <summary>
        /// StateHasChanged makes the warning dialog's IsVisible pick up the new flag on the next
        /// render.
        /// </summary>
        public void ShowConfirm()
        {
            ConfirmVisible = true;
            this.StateHasChanged();
        }

        public async Task Show()
        {
            await Task.CompletedTask;
            Visible = true;
            this.StateHasChanged();
        }

        /// <summary>
        /// A true answer means discard: the main dialog hides. Either answer closes the warning.
        /// This path does not call PortalFormRef.CloseFormDialog.
        /// </summary>
        public void ConfirmOrCancelHandler(bool confirm)
        {
            if (confirm == true)
            {
                Visible = false;
            }
            ConfirmVisible = false;
            this.StateHasChanged();
        }

        /// <summary>
        /// Escape is routed through the same dirty check as the other close actions, so the form
        /// can't be dismissed past unsaved input.
        /// </summary>
        public async Task PortalDialogKeyHandler(KeyboardEventArgs e)
        {
            if (e.Code == "Escape")
            {
                await DialogCloseHandler();
            }
        }

        /// <summary>
        /// Besides returning the width, this sets ShowCloseButton. BuildRenderTree calls it before
        /// adding the ShowCloseButton attribute, so the flag is current for that render. Small
        /// screens get 100% width and no close button (the title's back button replaces it). Medium
        /// screens get an empty width; larger screens get 50%.
        /// </summary>
        private string GetContainerWidth()
        {
            string containerWidth = "100%";
            if (isSmallScreen) {
                containerWidth = "100%";
                ShowCloseButton = false;

            }
            else if (isMediumScreen)
            {
                containerWidth = "";
                ShowCloseButton = true;
            }
            else { 
                containerWidth = "50%";
                ShowCloseButton = true;
            }

            return containerWidth;
        }

        /// <summary>
        /// Full height only on small screens; otherwise the height is left empty.
        /// </summary>
        private string GetContainerHeight()
        {
            string containerHeight = "100%";
            if (isSmallScreen)
            {
                containerHeight = "100%";

            }
            else
            {
                containerHeight = "";
            }

            return containerHeight;
        }
        protected override async Task OnInitializedAsync()
        {

            await base.OnInitializedAsync();
        }

        private async Task PreventFocus()
        {
            await FocusEvents.InvokeVoidAsync("preventFocus");
        }

        private async Task RestoreFocus()
        {
            await FocusEvents.InvokeVoidAsync("restoreFocus");
        }

        /// <summary>
        /// The media queries are emitted first. Their flags, kept from earlier OnChange callbacks,
        /// are read by the size helpers further down in this same render.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikMediaQuery>(0);
            builder.AddAttribute(1, "Media", WebAssemblyGlobals.SmallScreenMediaQuery);
            builder.AddAttribute(2, "OnChange", EventCallback.Factory.Create<bool>(this, (bool doesMatch) => { isSmallScreen = doesMatch; }));
            builder.CloseComponent();

            builder.OpenComponent<TelerikMediaQuery>(3);
            builder.AddAttribute(4, "Media", WebAssemblyGlobals.MediumScreenMediaQuery);
            builder.AddAttribute(5, "OnChange", EventCallback.Factory.Create<bool>(this, (bool doesMatch) => { isMediumScreen = doesMatch; }));
            builder.CloseComponent();

            builder.OpenComponent<TelerikDialog>(6);
            builder.AddAttribute(7, "Visible", Visible);
            builder.AddAttribute(8, "VisibleChanged", EventCallback.Factory.Create<bool>(this, DialogCloseHandler));
            builder.AddAttribute(9, "Width", GetContainerWidth());
            builder.AddAttribute(10, "Height", GetContainerHeight());
            builder.AddAttribute(11, "CloseOnOverlayClick", true);
            builder.AddAttribute(12, "ShowCloseButton", ShowCloseButton);
            builder.AddAttribute(13, "Class", "portal-dialog");
            builder.AddAttribute(14, "FocusedElementSelector", ".k-window-content .k-input-inner");
            // Title and content are passed as fragments built from methods. They run when the
            // dialog renders them, so they read the current screen flags.
            builder.AddAttribute(15, "DialogTitle", (RenderFragment)RenderDialogTitle);
            builder.AddAttribute(16, "DialogContent", (RenderFragment)RenderDialogContent);
            builder.AddComponentReferenceCapture(17, dialog => DialogRef = (TelerikDialog)dialog);
            builder.CloseComponent();

            builder.OpenComponent<UnsavedChangesWarningDialog>(18);
            builder.AddAttribute(19, "IsVisible", ConfirmVisible);
            // The warning dialog reports the user's choice as a bool, which is handled by
            // ConfirmOrCancelHandler.
            builder.AddAttribute(20, "ToggleVisible", EventCallback.Factory.Create<bool>(this, ConfirmOrCancelHandler));
            builder.AddAttribute(21, "WarningTitle", localizer["unsent-recipient-info-title"].Value);
            builder.AddAttribute(22, "WarningMessage", localizer["unsent-recipient-info-message"].Value);
            builder.CloseComponent();

            // Scales the Telerik calendar and date-time popups to 82%, anchored at the top-left
            // corner so they shrink toward it.
            builder.AddMarkupContent(23, "<style>\r\n    .k-calendar-container,\r\n    .k-datetime-container {\r\n        padding: 0;\r\n        transform: scale(0.82);\r\n        transform-origin: 0 0;\r\n    }\r\n\r\n    .k-date-tab .k-datetime-selector {\r\n        transform: translateX(0);\r\n        margin-bottom: -22px;\r\n    }\r\n\r\n    .k-popup .k-actions {\r\n        margin-top: 08px;\r\n    }    \r\n</style>");
        }

        /// <summary>
        /// On small screens the title becomes a back button that runs the dirty check, and the
        /// selection header moves into the content instead. Other sizes show the header in the
        /// title.
        /// </summary>
        private void RenderDialogTitle(RenderTreeBuilder builder)
        {
            if (isSmallScreen)
            {
                builder.OpenComponent<TelerikButton>(0);
                builder.AddAttribute(1, "Class", "border-white bg-white");
                builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DialogCloseHandler));
                builder.AddAttribute(3, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<TelerikFontIcon>(0);
                    content.AddAttribute(1, "IconClass", "mdi mdi-chevron-left");
                    content.AddAttribute(2, "Class", " mr-2");
                    content.CloseComponent();
                    content.AddMarkupContent(3, " ");
                    content.AddContent(4, localizer["back"].Value);
                }));
                builder.CloseComponent();
                return;
            }

            // The region gives RenderSelectionHeader's sequence numbers their own scope, so its
            // 0–11 don't collide with this method's numbers.
            builder.OpenRegion(5);
            RenderSelectionHeader(builder);
            builder.CloseRegion();
        }

        private void RenderDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "portal-form");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "container");

            if (isSmallScreen)
            {
                builder.OpenRegion(4);
                RenderSelectionHeader(builder);
                builder.CloseRegion();
            }

            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "row m-2");

            builder.OpenElement(7, "div");
            // Medium screens centre the image and cap its height; other sizes set a minimum size
            // instead.
            builder.AddAttribute(8, "class", isMediumScreen ? "col-md-4 text-center p-3" : "col-md-4");
            builder.OpenElement(9, "img");
            builder.AddAttribute(10, "class", "img-fluid portal-dialog__image");
            builder.AddAttribute(11, "style", isMediumScreen ? "max-height:100px;" : "min-height:100px; min-width:150px");
            // ActiveSelection is dereferenced here and for the description and title, so it must
            // be set before the dialog content renders.
            builder.AddAttribute(12, "src", ActiveSelection.Thumbnail);
            builder.AddAttribute(13, "alt", localizer["journey-thumbnail"].Value);
            builder.CloseElement();
            builder.CloseElement();

            // When the description is empty, the details column is left out and the row holds only
            // the image.
            string description = ActiveSelection.GetLocalizedDescription();
            if (!string.IsNullOrEmpty(description))
            {
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "col-md-8");
                builder.OpenElement(16, "h4");
                builder.AddAttribute(17, "class", "portal-label");
                builder.AddContent(18, localizer["journey-details"].Value);
                builder.CloseElement();
                builder.OpenElement(19, "p");
                builder.AddContent(20, description);
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "row m-2");
            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "col");
            // The keydown handler sits on the column that wraps the form, so Escape pressed in any
            // form input bubbles up to PortalDialogKeyHandler.
            builder.AddAttribute(25, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, PortalDialogKeyHandler));
            builder.AddMarkupContent(26, "<hr>");
            builder.OpenElement(27, "p");
            builder.AddAttribute(28, "class", "pb-2 pt-0 m-0");
            builder.AddMarkupContent(29, "<span style=\"color:red; font-weight:bold;\">*</span>");
            builder.AddContent(30, localizer["required"].Value);
            builder.CloseElement();
            // The form's own CloseDialog also goes through the dirty check. The captured reference
            // is what DialogCloseHandler inspects.
            builder.OpenComponent<PortalForm>(31);
            builder.AddAttribute(32, "CloseDialog", EventCallback.Factory.Create<bool>(this, DialogCloseHandler));
            builder.AddComponentReferenceCapture(33, form => PortalFormRef = (PortalForm)form);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the breadcrumb above the title. When a parent is set it shows "Parent / Child",
        /// for example "Sales / Spring", or "Sales / " if the child is empty. When only a child is
        /// set it shows just the child. When neither is set only the title appears.
        /// </summary>
        private void RenderSelectionHeader(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "d-flex flex-column pl-3 pt-2");
            if (!string.IsNullOrEmpty(SelectedParent))
            {
                builder.OpenElement(2, "p");
                builder.AddAttribute(3, "style", "font-size:18px;");
                builder.AddContent(4, SelectedParent);
                builder.AddContent(5, " / ");
                builder.AddContent(6, SelectedChild);
                builder.CloseElement();
            }
            else if (!string.IsNullOrEmpty(SelectedChild))
            {
                builder.OpenElement(7, "p");
                builder.AddAttribute(8, "style", "font-size:18px;");
                builder.AddContent(9, SelectedChild);
                builder.CloseElement();
            }
            builder.OpenElement(10, "h5");
            builder.AddContent(11, ActiveSelection.GetLocalizedTitle());
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
