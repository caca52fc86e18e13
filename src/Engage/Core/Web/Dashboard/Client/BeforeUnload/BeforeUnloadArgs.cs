using System;

namespace Engage.Core.Web.Dashboard.Client.BeforeUnload
{
    /// <summary>
    /// Arguments for before unload confirmation dialog.
    /// </summary>
    public class BeforeUnloadArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether the before unload will be canceled.
        /// </summary>
        public bool CancelRequested { get; set; }

        /// <summary>
        /// Gets or sets the custom confirmation message. Blazor ignores the provided message and shows a default browser confirm box.
        /// </summary>
        public string ReturnValue { get; set; }
    }
}
