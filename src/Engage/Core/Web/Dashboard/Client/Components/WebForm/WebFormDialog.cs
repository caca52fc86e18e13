/*
 * Shows a responsive Telerik dialog with a business logo, a QR code for a journey's signup form,
 * explainer text and a QR download link. Two media-query components report whether the small and
 * medium screen queries match, storing the results in isSmallScreen and isMediumScreen. Every
 * render derives the dialog's width, height, close button and layout from those flags. A parent
 * opens the dialog by calling Show on a component reference, since Visible is a plain property,
 * and any VisibleChanged event from the dialog closes it again. On small screens the title becomes
 * a back button and the parent/child heading moves into the content.
 */
using Engage.Blazor.Utilities;
using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard.Client.Services.AppStateObjects.BusinessEntitiy;
using Engage.Core.Web.Dashboard.Client.Services.AppStateObjects;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;
using Telerik.Blazor.Components;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using System.Runtime.Loader;
using Engage.Core.Web.Dashboard.Globals;
namespace Engage.Core.Web.Dashboard.Client.Components.WebForm
{
    public class WebFormDialog : ComponentBase
    {
        [Inject]
        private IStringLocalizer<EngageResource> localizer { get; set; }
        
        [Parameter]
        public ChildJourney ActiveSelection { get; set; }

        [Parameter]
        public string SelectedParent { get; set; }

        [Parameter]
        public string SelectedChild { get; set; }

        [Parameter]
        public BusinessEntityDashboardView SelectedEntity { get; set; }

        [Inject]
        private IJSRuntime JSInterop { get; set; }

        [Inject]
        private BusinessEntityStateObject BusinessEntityStateObject { get; set; }

        [Inject]
        private WebFormStateObject WebFormStateObject { get; set; }

        /// <summary>
        /// Set by Show and cleared by DialogCloseHandler, and passed to the dialog as its Visible
        /// on each render.
        /// </summary>
        public bool Visible { get; set; }

        public bool ConfirmVisible { get; set; }

        public string TitleVisible { get; set; }

        /// <summary>
        /// Updated only by the media-query callbacks. Both flags start false, so the first render
        /// uses the large layout until a query reports a match.
        /// </summary>
        private bool isSmallScreen { get; set; }
        private bool isMediumScreen { get; set; }
        private bool ShowCloseButton { get; set; }


        /// <summary>
        /// Read once when the component is constructed, from the app configuration's API root, and
        /// used as the host of the QR image request.
        /// </summary>
        public string baseURL { get; } = WebAssemblyAppHelper.AppConfig.ApiRootUrl;

        private string SmallScreenMediaQuery { get; set; } = "(max-width: 480px)";
        private string MediumScreenMediaQuery { get; set; } = "(max-width: 1024px)";

        [Parameter]
        public string ImageUrl { get; set; }

        [Parameter]
        public string ExplainerText { get; set; }

        /// <summary>
        /// Bound both to the dialog's VisibleChanged and to the small-screen back button. It
        /// ignores the value VisibleChanged carries, so any change the dialog reports ends with
        /// Visible false.
        /// </summary>
        private async Task DialogCloseHandler()
        {
            Visible = false;
        }

        private async Task DownloadTouchCard()
        {
            System.Console.WriteLine("download button click");
        }

        /// <summary>
        /// The small flag is tested before the medium flag, so when both are true the small branch
        /// wins. For example, both true gives "100%" with no close button, medium only gives an
        /// empty width, and neither gives "50%". The method also sets ShowCloseButton, which the
        /// render reads afterwards.
        /// </summary>
        private string GetContainerWidth()
        {
            var width = "100%";
            if (isSmallScreen)
            {
                width = "100%";
                ShowCloseButton = false;
            }
            else if (isMediumScreen)
            {
                width = "";
                ShowCloseButton = true;
            }
            else
            {
                width = "50%";
                ShowCloseButton = true;
            }
            return width;
        }

        /// <summary>
        /// Full height only on small screens; elsewhere an empty string is passed as the dialog
        /// height.
        /// </summary>
        private string GetContainerHeight()
        {
            var height = "100%";
            if (isSmallScreen)
            {
                height = "100%";
            }
            else
            {
                height = "";
            }
            return height;
        }

        /// <summary>
        /// Visible is not a parameter, so the explicit re-render is what makes the dialog open when
        /// a parent calls this.
        /// </summary>
        public void Show()
        {
            // Set visibility to true
            Visible = true;
            // Update state to reflect changes in the UI
            StateHasChanged();
        }

        private void BuildSelectionHeading(RenderTreeBuilder builder, int seq)
        {
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<TelerikMediaQuery>(0);
            builder.AddAttribute(1, "Media", WebAssemblyGlobals.SmallScreenMediaQuery);
            // Created with this component as receiver, so a media-query change re-renders the
            // dialog with the new layout flag.
            builder.AddAttribute(2, "OnChange", EventCallback.Factory.Create<bool>(this, (bool doesMatch) =>
            {
                isSmallScreen = doesMatch;
            }
            ));
            builder.CloseComponent();
            builder.AddMarkupContent(3, "\r\n");
            builder.OpenComponent<TelerikMediaQuery>(4);
            builder.AddAttribute(5, "Media", WebAssemblyGlobals.MediumScreenMediaQuery);
            builder.AddAttribute(6, "OnChange", EventCallback.Factory.Create<bool>(this, (bool doesMatch) =>
            {
                isMediumScreen = doesMatch;
            }
            ));
            builder.CloseComponent();
            builder.AddMarkupContent(7, "\r\n\r\n");
            builder.OpenComponent<TelerikDialog>(8);
            builder.AddAttribute(9, "Visible", Visible);
            builder.AddAttribute(10, "VisibleChanged", EventCallback.Factory.Create<bool>(this, DialogCloseHandler));
            // GetContainerWidth must run before ShowCloseButton is read at sequence 14, because it
            // sets that property. Adding the width attribute later would pass the previous
            // render's value.
            builder.AddAttribute(11, "Width", GetContainerWidth());
            builder.AddAttribute(12, "Height", GetContainerHeight());
            builder.AddAttribute(13, "CloseOnOverlayClick", true);
            builder.AddAttribute(14, "ShowCloseButton", ShowCloseButton);
            builder.AddAttribute(15, "Class", "webform-dialog");
            builder.AddAttribute(16, "DialogTitle", (RenderFragment)((RenderTreeBuilder title) =>
            {
                // On small screens the title holds only a back button that closes the dialog. The
                // return skips the heading, which the content renders instead.
                if (isSmallScreen)
                {
                    title.OpenComponent<TelerikButton>(17);
                    title.AddAttribute(18, "Class", "border-white bg-white");
                    title.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DialogCloseHandler));
                    title.AddAttribute(20, "ChildContent", (RenderFragment)((RenderTreeBuilder buttonContent) =>
                    {
                        buttonContent.OpenComponent<TelerikFontIcon>(21);
                        buttonContent.AddAttribute(22, "IconClass", "mdi mdi-chevron-left");
                        buttonContent.AddAttribute(23, "Class", " mr-2");
                        buttonContent.CloseComponent();
                        buttonContent.AddMarkupContent(24, "\r\n                ");
                        buttonContent.AddContent(25, (string)localizer["back"]);
                    }
                    ));
                    title.CloseComponent();
                    return;
                }
                title.OpenElement(26, "div");
                title.AddAttribute(27, "class", "d-flex flex-column pl-3 pt-2");
                // With a parent selected the line reads parent, slash, child; for example,
                // SelectedParent "A" and SelectedChild "B" give "A / B". Without a parent only the
                // child shows, and the localized mobile title follows in both cases.
                if (!string.IsNullOrEmpty(SelectedParent))
                {
                    title.OpenElement(28, "p");
                    title.AddAttribute(29, "style", "font-size: 16px;");
                    title.AddContent(30, SelectedParent);
                    title.AddContent(31, " / ");
                    title.AddContent(32, SelectedChild);
                    title.CloseElement();
                    title.AddMarkupContent(33, "\r\n                    ");
                    title.OpenElement(34, "h6");
                    title.AddContent(35, (string)localizer["webform-mobile-title"]);
                    title.CloseElement();
                }
                else
                {
                    title.OpenElement(36, "p");
                    title.AddAttribute(37, "style", "font-size: 16px;");
                    title.AddContent(38, SelectedChild);
                    title.CloseElement();
                    title.AddMarkupContent(39, "\r\n                    ");
                    title.OpenElement(40, "h6");
                    title.AddContent(41, (string)localizer["webform-mobile-title"]);
                    title.CloseElement();
                }
                title.CloseElement();
            }
            ));
            builder.AddAttribute(42, "DialogContent", (RenderFragment)((RenderTreeBuilder content) =>
            {
                // Repeats the title's heading markup under its own sequence numbers, for small
                // screens where the title area holds the back button.
                if (isSmallScreen)
                {
                    if (!string.IsNullOrEmpty(SelectedParent))
                    {
                        content.OpenElement(43, "p");
                        content.AddAttribute(44, "style", "font-size: 16px;");
                        content.AddContent(45, SelectedParent);
                        content.AddContent(46, " / ");
                        content.AddContent(47, SelectedChild);
                        content.CloseElement();
                        content.AddMarkupContent(48, "\r\n                    ");
                        content.OpenElement(49, "h6");
                        content.AddContent(50, (string)localizer["webform-mobile-title"]);
                        content.CloseElement();
                    }
                    else
                    {
                        content.OpenElement(51, "p");
                        content.AddAttribute(52, "style", "font-size: 16px;");
                        content.AddContent(53, SelectedChild);
                        content.CloseElement();
                        content.AddMarkupContent(54, "\r\n                    ");
                        content.OpenElement(55, "h6");
                        content.AddContent(56, (string)localizer["webform-mobile-title"]);
                        content.CloseElement();
                    }
                }
                content.OpenElement(57, "div");
                content.AddAttribute(58, "class", "webform-dialog__container container");
                content.AddAttribute(59, "id", "webform-dialog-container");
                content.OpenElement(60, "div");
                content.AddAttribute(61, "class", "row webform-dialog__info");
                content.OpenElement(62, "img");
                // The logo comes from the shared business entity state object, so it follows
                // whichever logo URL that object holds at render time.
                content.AddAttribute(63, "src", BusinessEntityStateObject.HeaderLogoUrl);
                content.AddAttribute(64, "class", "webform-dialog__logo img img-fluid");
                content.CloseElement();
                content.AddMarkupContent(65, "\r\n                ");
                content.OpenElement(66, "img");
                // The QR image is requested from the API's QR endpoint. Its url query value is
                // built from the blob storage root and the selection's RecipientSignupFormId.
                // ActiveSelection is dereferenced here, so it must be non-null whenever this
                // content renders.
                content.AddAttribute(67, "src", $"{baseURL}/api/QR/GenerateURL?url={WebAssemblyGlobals.BlobStorageRoot}/signup/{ActiveSelection.RecipientSignupFormId}");
                content.AddAttribute(68, "alt", (string)localizer["qr-code"]);
                content.AddAttribute(69, "class", "webform-dialog__qr-code");
                content.CloseElement();
                content.AddMarkupContent(70, "\r\n                ");
                content.OpenElement(71, "div");
                content.AddAttribute(72, "class", "webform-dialog__text");
                content.OpenElement(73, "div");
                content.AddAttribute(74, "class");
                content.AddAttribute(75, "style", "font-size: 16px;");
                // ExplainerText is added as text, so any markup in it is shown encoded rather than
                // interpreted.
                content.AddContent(76, ExplainerText);
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.AddMarkupContent(77, "\r\n\r\n            ");
                content.OpenElement(78, "div");
                content.AddAttribute(79, "class", "webform-dialog__button-group px-3");
                // The download button sits inside a link to ImageUrl. The link's download
                // attribute asks the browser to save the target under the suggested name "QR
                // code".
                content.OpenElement(80, "a");
                content.AddAttribute(81, "href", ImageUrl);
                content.AddAttribute(82, "download", "QR code");
                content.AddAttribute(83, "target", "_top");
                content.OpenElement(84, "button");
                content.AddAttribute(85, "type", "button");
                content.AddAttribute(86, "class", "btn webform-dialog__button");
                content.AddContent(87, (string)localizer["download-qr"]);
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
                content.CloseElement();
            }
            ));
            builder.CloseComponent();
        }

    }

}
