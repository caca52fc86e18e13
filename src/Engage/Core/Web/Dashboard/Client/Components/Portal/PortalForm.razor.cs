using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard.Client.Services;
using Engage.Core.Web.Dashboard.Client.Services.AppStateObjects;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System.Text.RegularExpressions;


namespace Engage.Core.Web.Dashboard.Client.Components.Portal;

public partial class PortalForm
{
    [Inject] private IStringLocalizer<EngageResource> localizer { get; set; }
    public PortalLocalFormModel LocalForm { get; set; } = new();
    public string CheckboxValidationMsg { get; set; } = "";
    public string NotificationErrorMessage { get; set; } = "";
    public string NotificationSuccessMessage { get; set; } = "";
    public string PhoneMask { get; set; } = "";
    public string DefaultLanguage { get; set; } = "English";
    [Inject] private PortalStateObject PortalStateObject { get; set; }
    [Inject] private AppState AppState { get; set; }
    [Inject] private IJSRuntime JSInterop { get; set; }
    [Inject] private IEngageDataManager _dataManager { get; set; }

    [Parameter] public EventCallback<bool> CloseDialog { get; set; }
    [Parameter] public string DefaultCountryCode { get; set; }
    public bool IsSharedFormGroupVisible { get; set; } = false;
    public bool IsCheckboxSelected { get; set; } = false;
    public bool ShowCheckboxValidation { get; set; } = false;
    public bool ShowNotification { get; set; }
    public bool NotificationSuccess { get; set; }
    public int Recipients { get; set; } = 0;
    public bool ButtonEnabled { get; set; } = true;

    private void ToggleSharedFormGroupVisibility()
    {
        IsSharedFormGroupVisible = true;
    }

    /// <summary>
    /// Checks the DynamicFields, which are displayed below the shared fields in the client, for user input that is not valid
    /// </summary>
    /// <returns>Boolean representing validity of the input that the user provided to the FormViewFields</returns>
    private bool CheckIfDynamicFieldsValid()
    {
        bool isValid = true;
        if (LocalForm.DynamicFields != null && LocalForm.DynamicFields.Count > 0)
        {
            foreach (var field in LocalForm.DynamicFields)
            {
                if (field.DynamicField is not null)
                {
                    // A null value fails here on its own, before the field's own IsValid check
                    // runs on it.
                    if (field.Value == null)
                    {
                        isValid = false;
                    }
                    if (!field.DynamicField.IsValid(field.Value))
                    {
                        isValid = false;
                    }
                }
            }
        }

        return isValid;
    }

    private async Task<bool> CheckIfPhoneNumberValid(PortalLocalFieldModel portalLocalFieldModel)
    {
        return await PortalStateObject.ValidatePhoneNumber(this, portalLocalFieldModel.Value, LocalForm.CountryCode);
    }

    /// <summary>
    /// Checks the SharedFields, which are controllable from the portal-journey-list within the client, for user input that is not valid
    /// </summary>
    /// <returns>Boolean representing validity of the input that the user provided to the FormViewFields</returns>
    private bool CheckIfSharedFieldsValid()
    {
        bool isValid = true;
        if (LocalForm.SharedFields != null && LocalForm.SharedFields.Count > 0)
        {
            foreach (var field in LocalForm.SharedFields)
            {
                // Unlike the dynamic fields, a null shared value is left for the field's IsValid
                // to judge.
                if (field.DynamicField is not null && !field.DynamicField.IsValid(field.Value))
                {
                    isValid = false;
                }
            }
        }

        return isValid;
    }

    /// <summary>
    /// Checks whether the "I have permission to send..." Checkbox has been checked and if it is not it displays a 
    /// validation message and colors the text red
    /// </summary>
    /// <returns></returns>
    private bool CheckForConsentToSend()
    {
        bool isConsented = true;
        if (!IsCheckboxSelected)
        {
            ShowCheckboxValidation = true;
            isConsented = false;
            // Forces a re-render so the red validation styling shows even though submission stops
            // here.
            StateHasChanged();
        }
        return isConsented;
    }

    private void CheckConfirmed(bool checkState)
    {
        IsCheckboxSelected = checkState;
        // Any change to the checkbox, including unchecking, clears the validation message until
        // the next submit.
        ShowCheckboxValidation = false;
        ButtonEnabled = true;
    }

    public async Task PopulateLocalForm(bool includeSharedFields = true, bool includeDynamicFields = true)
    {
        await Task.CompletedTask;
        FormView portalForm = PortalStateObject.PortalFormView;
        // The parameter is overwritten with the form view's default before SetPhoneMask reads it,
        // so the mask follows the form view, not the caller.
        DefaultCountryCode = portalForm.DefaultCountryCode;
        GetDefaultLanguage();
        await SetPhoneMask();
        var sharedFields = portalForm.Fields.Where(c => c.IsSharedInPushPortal).OrderBy(c => c.PushPortalOrder).ToList();
        if (includeSharedFields)
        {
            LocalForm.PopulateSharedFields(sharedFields);
            ToggleSharedFormGroupVisibility();
        }

        var dynamicFields = portalForm.Fields.Where(d => !d.IsSharedInPushPortal).OrderBy(c => c.PushPortalOrder).ToList();
        if (includeDynamicFields)
        {
            LocalForm.PopulateDynamicFields(dynamicFields);
        }

        // Any dynamic field whose value arrives as "there" is blanked, so the user sees an empty
        // input instead of that text.
        foreach (var field in LocalForm.DynamicFields)
        {
            if (field.Value == "there")
            {
                field.Value = "";
            }
        }

        // Reset the country code
        LocalForm.CountryCode = portalForm.DefaultCountryCode;
    }

    private async Task PortalSubmitHandler()
    {
        // The button stays disabled while the submit is in progress and is re-enabled at the end
        // on every path, including failed validation.
        ButtonEnabled = false;
        // Non-short-circuit & runs all three checks on every submit, so each one marks its own
        // invalid fields and the consent check can still set its message when an earlier check
        // fails.
        if (CheckIfDynamicFieldsValid() & CheckIfSharedFieldsValid() & CheckForConsentToSend())
        {
            // Assumes the dynamic fields always contain a phone number field; with none,
            // FirstOrDefault yields null and the next line throws.
            PortalLocalFieldModel phoneNumberField = LocalForm.DynamicFields.Where(c => c.Type == VariableFieldDataTypes.PhoneNumber).FirstOrDefault();
            string phoneNumber = phoneNumberField.Value;
            // The stored value keeps its mask punctuation; everything but digits is stripped and
            // "+" plus the country code is prefixed, e.g. code "1" and "555-123-4567" give
            // "+15551234567". The bare field value, not this string, is what gets validated below.
            phoneNumber = "+" + LocalForm.CountryCode + Regex.Replace(phoneNumber, "[^0-9]+", "", RegexOptions.Compiled);

            if (await CheckIfPhoneNumberValid(phoneNumberField))
            {
                List<PortalLocalFieldModel> fields = LocalForm.DynamicFields.Where(c => c.Type != VariableFieldDataTypes.PhoneNumber).ToList();
                Guid childJourneyId = PortalStateObject.ActiveJourneySelection.ChildCampaignId;
                // Shared variables go into the list first, followed by the per-recipient ones; the
                // phone number is passed separately and is not added as a variable.
                List<SubscriberVariable> sharedVariablesList = AddSharedFieldsToVariableList();

                List<SubscriberVariable> subscriberVariablesList = new List<SubscriberVariable>();
                subscriberVariablesList.AddRange(sharedVariablesList);

                foreach (var field in fields)
                {
                    SubscriberVariable variable = new SubscriberVariable
                    {
                        Name = field.Name,
                        Value = field.Value
                    };

                    subscriberVariablesList.Add(variable);
                }

                var success = await PortalStateObject.PortalSubmission(this, childJourneyId, phoneNumber, subscriberVariablesList);

                // Behavior is logged only after a successful send; the notification is shown
                // whether or not the send succeeded.
                if (success)
                {
                    await LogUserBehavior(childJourneyId);
                }

                await ShowStatusNotification(success);
            }
            else
            {
                // set _isValid to false for phone number validation message
                phoneNumberField.DynamicField._isValid = false;
                phoneNumberField.DynamicField._message = localizer["enter-valid-phone"];
            }
        }

        ButtonEnabled = true;
    }

    private async Task ShowStatusNotification(bool success)
    {
        if (success)
        {
            // Counts successful sends since the notification was last hidden;
            // HideStatusNotification resets it to zero. One send reads "1 recipient", two read "2
            // recipients".
            Recipients++;
            LocalizedString word = Recipients > 1 ? localizer["recipients"] : localizer["recipient"];

            NotificationSuccess = true;
            NotificationSuccessMessage = $"{localizer["journey-sent-to"]} {Recipients} {word}";

            // clear dynamics fields of values
            LocalForm.DynamicFields.Clear();
            IsCheckboxSelected = false;

            // this function has shared fields = false because we don't want to update the shared fields to blank values
            await PopulateLocalForm(includeSharedFields: false);
        }
        else
        {
            NotificationSuccess = false;
        }

        ShowNotification = true;
    }

    private void HideStatusNotification()
    {
        ShowNotification = false;
        Recipients = 0;
        StateHasChanged();
    }

    /// <summary>
    /// Iterates over the SharedFields in LocalForm, which is a PortalLocalFormModel, and adds their name and value to a 
    /// SubscriberVariable that will later be added to PortalStateObject's sendSmsRequest and allows the user to send 
    /// user-values in the variable creation variables page to the MO Trigger Handler to be created as Personal or Shared
    /// Variables
    /// </summary>
    private List<SubscriberVariable> AddSharedFieldsToVariableList()
    {
        List<SubscriberVariable> listOfSubscriberVariables = new();
        // Not worrying about VCard Fields here, since the VCard is passed in CompleteJourney
        foreach (var portalSharedFields in LocalForm.SharedFields.Where(f => f.Type != VariableFieldDataTypes.VCardVariable))
        {
            SubscriberVariable subscriberVariable = new SubscriberVariable();
            subscriberVariable.Name = portalSharedFields.Name;
            if (portalSharedFields.Type == VariableFieldDataTypes.Image)
            {
                // Image-type shared fields send the state object's VCard value instead of the
                // field's own value.
                subscriberVariable.Value = PortalStateObject.VCard;
            }
            else
            {
                subscriberVariable.Value = portalSharedFields.Value;
            }
            listOfSubscriberVariables.Add(subscriberVariable);
        }

        return listOfSubscriberVariables;
    }


    /// <summary>
    /// Called by the JourneyOption's close button, and this method calls StateHasChanged which causes the form to
    /// re-render
    /// </summary>
    public void CloseFormDialog()
    {
        IsCheckboxSelected = false;
        LocalForm.SharedFields.Clear();
        LocalForm.DynamicFields.Clear();
        PortalStateObject.ClearVCardValue(this);
        // Also resets the recipient counter and triggers a re-render.
        HideStatusNotification();
    }

    public async Task ToggleConfirmDialog()
    {
        await CloseDialog.InvokeAsync();
    }
    protected override async Task OnInitializedAsync()
    {
        await PopulateLocalForm();
        await base.OnInitializedAsync();
    }
    protected override void OnInitialized()
    {
        // Localized strings are read here in the synchronous initializer, which runs before
        // OnInitializedAsync populates the form.
        NotificationErrorMessage = localizer["journey-failed-to-send"];
        CheckboxValidationMsg = localizer["confirm-consent"];
    }

    public async Task<bool> LogUserBehavior(Guid childJourneyId)
    {
        var userBehavior = new UserBehaviorRecord()
        {
            AppId = Blazor.Utilities.WebAssemblyAppHelper.DashboardObjectId,
            ObjectType = UserBehaviorObjectType.ChildJourney,
            ObjectId = childJourneyId,
            UserId = AppState.CurrentUser.Id,
            EventType = UserBehaviorEventType.Interaction
        };
        return await _dataManager.LogUserBehavior(userBehavior, PlannedOutageFeature.PushPortal);
    }

    public void GetDefaultLanguage()
    {
        DefaultLanguage = PortalStateObject.ActiveJourneySelection.DefaultLocalization.ToString();
    }

    public async Task SetPhoneMask()
    {
        await Task.CompletedTask;
        // Country codes with no entry here return without setting anything, so PhoneMask keeps its
        // previous value, or an empty string on first use.
        if (DefaultCountryCode == "1")
            PhoneMask = "000-000-0000";
        else if (DefaultCountryCode == "55")
            PhoneMask = "(00) 90000-0000";
        else if (DefaultCountryCode == "34")
            PhoneMask = "000-000-000";
        else if (DefaultCountryCode == "351")
            PhoneMask = "000 000 000";
        else
            return;
    }
}
