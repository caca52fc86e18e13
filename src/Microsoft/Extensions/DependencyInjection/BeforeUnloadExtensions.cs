/*
 * Registers BeforeUnload as a singleton, so each service provider resolves one shared instance.
 */
namespace Microsoft.Extensions.DependencyInjection;

#pragma warning disable IDE0008

using Microsoft.Extensions.DependencyInjection;

public static class BeforeUnloadExtensions
{
    public static IServiceCollection AddBeforeUnload(this IServiceCollection services)
    {
        // Returns the same collection, so callers can chain further registrations.
        return services.AddSingleton<Engage.Core.Web.Dashboard.Client.BeforeUnload.BeforeUnload>();
    }
}
