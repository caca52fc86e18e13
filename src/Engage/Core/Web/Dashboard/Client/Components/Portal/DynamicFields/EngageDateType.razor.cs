/*
 * Code-behind for a date input bound to a portal form field. A picked date is converted to UTC
 * text, stored in Field.Value and reported to the parent as a validity flag through ValueChanged.
 * The component listens on the shared PortalStateObject for changes raised by other components,
 * resets its default date after a submission, and removes that listener on disposal.
 */
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Engage.Core.Web.Dashboard.Client.Services.AppStateObjects;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using System;
using System.Threading.Tasks;

namespace Engage.Core.Web.Dashboard.Client.Components.Portal.DynamicFields
{
    public partial class EngageDateType : ComponentBase, IDisposable
    {
        [Inject]
        private IStringLocalizer<EngageResource> localizer { get; set; }

        [Inject]
        PortalStateObject PortalStateObject { get; set; }

        private DateTime? DefaultValue = DateTime.Now;

        /// <summary>
        /// Upper bound set one year after the moment the component was created.
        /// </summary>
        public DateTime Max = DateTime.Now.AddYears(1);

        private Action<ComponentBase, string> _stateChangedHandler;

        [Parameter]
        public PortalLocalFieldModel Field { get; set; }

        [Parameter]
        public EventCallback<bool> ValueChanged { get; set; }

        public async Task DateTimeOnChangeHandler(object userInput)
        {
            // Anything that is not a DateTime, including null, becomes an empty string, which
            // IsValid then judges.
            var val = (userInput as DateTime?)?.ToUniversalTime().ToString() ?? string.Empty;
            Field.Value = val;

            await ValueChanged.InvokeAsync(Field.DynamicField.IsValid(val));
        }

        protected override Task OnInitializedAsync()
        {
            // Kept in a field so that Dispose can remove this same delegate instance.
            _stateChangedHandler = async (source, property) => await PortalForm_StateChanged(source, property);
            PortalStateObject.StateChanged += _stateChangedHandler;

            return base.OnInitializedAsync();
        }

        /// <summary>
        /// Its doing a soft reset, the default value the old date
        /// has to Disposed and then reassigned here.
        /// </summary>
        async Task PortalForm_StateChanged(ComponentBase source, string property)
        {
            if (source != this)
            {
                if (property == "Portal Submitted")
                {
                    DefaultValue = DateTime.Now;
                }

                await InvokeAsync(StateHasChanged);
            }
        }

        void IDisposable.Dispose()
        {
            PortalStateObject.StateChanged -= _stateChangedHandler;
        }
    }
}
