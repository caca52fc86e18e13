namespace Engage.Core.Web.Dashboard.Shared.Interfaces
{
    /// <summary>
    /// The validator of one form field: IsValid judges a value and keeps the outcome and its
    /// message for the field to show.
    /// </summary>
    public interface IDynamicField
    {
        bool _isValid { get; set; }
        string _message { get; set; }
        bool IsValid(string field);
    }
}
