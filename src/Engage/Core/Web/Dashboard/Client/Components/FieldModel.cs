/*
 * Holds one form field's display label, its data type, its current string value and the
 * IDynamicField attached to it.
 */
using Engage.Core.Data.Shared;
using Engage.Core.Web.Dashboard.Shared.Interfaces;

namespace Engage.Core.Web.Dashboard.Client.Components
{
    public class FieldModel
    {
        public string Label { get; set; }
        public VariableFieldDataTypes Type { get; set; }

        public string Value { get; set; }

        public IDynamicField DynamicField { get; set; }
    }
}
