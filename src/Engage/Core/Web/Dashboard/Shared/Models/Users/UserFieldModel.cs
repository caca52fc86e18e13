/*
 * Holds one user field's name, display label, data type, current value as text, and its dynamic
 * field.
 */
using Engage.Core.Data.Shared;

namespace Engage.Core.Web.Dashboard.Shared.Models.Users
{
    public class UserFieldModel
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public VariableFieldDataTypes Type { get; set; }
        public string Value { get; set; }
        public Interfaces.IDynamicField DynamicField { get; set; }
    }
}
