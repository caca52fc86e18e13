/*
 * Holds dashboard-wide values: a blob storage root read through from WebAssemblyAppHelper on each
 * access, plus settable media-query breakpoints.
 */
using Engage.Blazor.Utilities;

namespace Engage.Core.Web.Dashboard.Globals
{
    public static class WebAssemblyGlobals
    {
        public static string BlobStorageRoot { get => WebAssemblyAppHelper.BlobStorageRoot; }
        /// <summary>
        /// Small and medium overlap; a 500px width matches both queries, while large starts one
        /// pixel above medium.
        /// </summary>
        public static string SmallScreenMediaQuery { get; set; } = "(max-width: 576px)";
        public static string MediumScreenMediaQuery { get; set; } = "(max-width: 1025px)";
        public static string LargeScreenMediaQuery { get; set; } = "(min-width: 1026px)";

    }
}
