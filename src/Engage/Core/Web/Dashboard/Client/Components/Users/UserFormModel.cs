/*
 * Holds the editable state of a user form: an Id, field models for first name, last name, mobile
 * number and email, a role and a connection type. The constructor creates each field with a null
 * value, a label and a matching dynamic field. A new instance is therefore ready to bind without
 * further setup.
 */
using Engage.Blazor.Utilities;
using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard.Client.Fields;
using Engage.Core.Web.Dashboard.Client.Shared.ResourceFiles;
using Microsoft.Extensions.Localization;
using System;

namespace Engage.Core.Web.Dashboard.Client.Components.Users
{
    public class UserFormModel
    {
        /// <summary>
        /// Resolved from the app's service provider on every access rather than stored. The
        /// constructor reads it once for each localized label.
        /// </summary>
        public IStringLocalizer<EngageResource> localizer => WebAssemblyAppHelper.GetService<IStringLocalizer<EngageResource>>();
        public Guid Id { get; set; } = Guid.Empty;
        public FieldModel FirstNameField { get; set; }
        public FieldModel LastNameField { get; set; }
        public FieldModel PhoneNumberField { get; set; }
        public FieldModel EmailField { get; set; }
        public string Role { get; set; }
        public Auth0ConnectionType ConnectionType { get; set; }

        public UserFormModel()
        {
            FirstNameField = new FieldModel
            {
                Value = null,
                Label = $"{localizer["first-name"]}",
                Type = VariableFieldDataTypes.SingleLineText,
                DynamicField = new EngageTextField
                {
                    _fieldName = "first name",
                }
            };

            LastNameField = new FieldModel
            {
                Value = null,
                Label = $"{localizer["last-name"]}",
                Type = VariableFieldDataTypes.SingleLineText,
                DynamicField = new EngageTextField
                {
                    _fieldName = "last name",
                }
            };

            PhoneNumberField = new FieldModel
            {
                Value = null,
                Label = $"{localizer["mobile-number"]}",
                Type = VariableFieldDataTypes.PhoneNumber,
                DynamicField = new EngagePhoneNumberField
                {
                    _fieldName = "mobile number",
                }
            };


            // Unlike the other three fields, the email label is fixed text rather than a localized
            // resource, and its dynamic field gets no _fieldName.
            EmailField = new FieldModel
            {
                Value = null,
                Label = "Email",
                Type = VariableFieldDataTypes.Email,
                DynamicField = new EngageEmailField()
            };
        }
    }
}
