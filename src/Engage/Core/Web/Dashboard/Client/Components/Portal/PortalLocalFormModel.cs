using System.Collections.Generic;
using Engage.Core.Data.Shared;

namespace Engage.Core.Web.Dashboard.Client.Components.Portal
{
    public class PortalLocalFormModel
    {
        public List<PortalLocalFieldModel> SharedFields { get; set; }
        public List<PortalLocalFieldModel> DynamicFields { get; set; }
        /// <summary>
        /// Read when fields are populated, so set it before calling either Populate method; fields
        /// added earlier keep the old code.
        /// </summary>
        public string CountryCode { get; set; } = "";

        public PortalLocalFormModel()
        {
            SharedFields = new List<PortalLocalFieldModel>();
            DynamicFields = new List<PortalLocalFieldModel>();
        }

        /// <summary>
        /// Each source field has its Value cleared before conversion, so the local model always
        /// starts blank and the caller's list is changed too.
        /// </summary>
        public void PopulateSharedFields(List<FormViewField> fields)
        {
            foreach (var sharedField in fields)
            {
                var localField = new PortalLocalFieldModel();

                localField.ListId = sharedField.ListId;
                // We need to clear the shared list values otherwise posting will have a null payload when the field is left blank / unaltered.
                sharedField.Value = null;
                localField.ConvertToLocalField(sharedField, CountryCode);

                SharedFields.Add(localField);
            }
        }

        /// <summary>
        /// Same as PopulateSharedFields but fills DynamicFields; an empty list adds nothing, a null
        /// list throws.
        /// </summary>
        public void PopulateDynamicFields(List<FormViewField> fields)
        {
            foreach (var dynamicField in fields)
            {
                var localField = new PortalLocalFieldModel();

                localField.ListId = dynamicField.ListId;
                // We need to clear the shared list values otherwise posting will have a null payload when the field is left blank / unaltered.
                dynamicField.Value = null;
                localField.ConvertToLocalField(dynamicField, CountryCode);

                DynamicFields.Add(localField);
            }
        }
    }
}
