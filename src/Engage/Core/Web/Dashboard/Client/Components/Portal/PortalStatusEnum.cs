/*
 * Byte-backed status values for a portal send, from not sent to failure.
 */
namespace Engage.Core.Web.Dashboard.Client.Components.Portal
{
    public class PortalStatusEnum
    {
        public enum PortalStatus : byte
        {
            NotSent = 0,
            Success = 1,
            Sending = 2,
            Failure = 3
        }
    }
}
