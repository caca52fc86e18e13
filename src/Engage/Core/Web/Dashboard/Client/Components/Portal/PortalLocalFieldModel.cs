/*
 * Client-side model of one portal form field. ConvertToLocalField copies the name, value, type,
 * labels, order and possible values from a FormViewField and records the country code. It then
 * picks the IDynamicField implementation that matches the field's type. ListId is not touched by
 * the conversion, so callers set it separately.
 */
using System;
using System.Collections.Generic;
using Engage.Core.Web.Dashboard.Client.Components.DynamicFields;
using Engage.Core.Web.Dashboard.Shared.Interfaces;
using Engage.Core.Data.Shared;

namespace Engage.Core.Web.Dashboard.Client.Components.Portal
{
    public class PortalLocalFieldModel
    {
        public string Name { get; set; }
        [System.Obsolete("Use LocalizationData instead")]
        public string Label { get; set; }
        public List<LocalizedLabel> LocalizationData { get; set; } = new List<LocalizedLabel>();
        public VariableFieldDataTypes Type { get; set; }
        public int PortalOrder { get; set; }
        public string Value { get; set; }
        public string CountryCode { get; set; }
        public Dictionary<string, string> PossibleValues { get; set; }
        public Guid ListId { get; set; }
        
        public IDynamicField DynamicField { get; set; }

        public void ConvertToLocalField(FormViewField field, string countryCode)
        {
            Name = field.FieldName;
            Value = field.Value;
            Type = field.Type;
            // The obsolete Label is still filled alongside LocalizationData.
            Label = field.Label;
            LocalizationData = field.LocalizationData;
            CountryCode = countryCode;
            PortalOrder = field.PushPortalOrder;
            PossibleValues = field.PossibleValues;

            // Runs after Type is set, using the same value from the source field.
            SetDynamicField(field.Type);
        }

        /// <summary>
        /// Maps four data types to their field implementations, for example Date to
        /// EngageDateDynamicField; any other type leaves DynamicField null, so code reading it must
        /// expect null.
        /// </summary>
        private void SetDynamicField(VariableFieldDataTypes t)
        {
            switch (t)
            {
                case VariableFieldDataTypes.E164_Phone_Number:
                {
                    DynamicField = new EngagePhoneNumberDynamicField();
                    break;
                }
                case VariableFieldDataTypes.String:
                {
                    DynamicField = new EngageTextDynamicField();
                    break;
                }
                case VariableFieldDataTypes.Dropdown:
                {
                    DynamicField = new EngageDropdownDynamicField();
                    break;
                }
                case VariableFieldDataTypes.Date:
                {
                    DynamicField = new EngageDateDynamicField();
                    break;
                }
                default:
                {
                    DynamicField = null;
                    break;
                }
            }
        }
    }
}
