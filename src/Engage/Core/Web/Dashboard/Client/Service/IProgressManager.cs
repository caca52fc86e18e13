namespace Engage.Core.Web.Dashboard.Client.Service;

/// <summary>
/// Each method takes the message to show and returns a string, so callers can use the result
/// directly as display text.
/// </summary>
public interface IProgressManager
{
    /// <summary>
    ///     Sets the task has started
    /// </summary>
    /// <param name="Message">The message to display</param>
    public string Started(string Message);

    /// <summary>
    ///     Sets the task has finished
    /// </summary>
    /// <param name="Message">The message to display</param>
    public string Finished(string Message);

    /// <summary>
    ///     Sets the task has Error
    /// </summary>
    /// <param name="Message">The message to display</param>
    public string Error(string Message);
    
    /// <summary>
    /// Display a message
    /// </summary>
    /// <param name="Message">The message to display</param>
    public string Message(string Message);
}
