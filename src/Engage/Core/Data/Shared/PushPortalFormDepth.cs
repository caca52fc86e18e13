/*
 * Declares three form depths, valued 0 to 2 in declaration order.
 */
namespace Engage.Core.Data.Shared
{
    public enum PushPortalFormDepth
    {
        Children,
        AllPosterity,
        Single
    }
}
