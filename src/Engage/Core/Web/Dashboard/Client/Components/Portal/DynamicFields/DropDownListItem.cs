/*
 * Text and value pair describing one option of a dropdown list.
 */
namespace Engage.Core.Web.Dashboard.Client.Components.Portal.DynamicFields
{
    public class DropDownListItem
    {
        public string TextField { get; set; }
        public string ValueField { get; set; }
    }
}
