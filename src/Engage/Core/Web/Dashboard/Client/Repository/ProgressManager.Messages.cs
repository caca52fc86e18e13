namespace Engage.Core.Web.Dashboard.Client.Repository
{
    /// <summary>
    /// Each method returns the text to show for its stage of a task.
    /// </summary>
    public partial class ProgressManager
    {
        public string Started(string Message) => $"{Message}…";

        public string Finished(string Message) => Message;

        public string Error(string Message) => $"Error: {Message}";

        public string Message(string Message) => Message;
    }
}
