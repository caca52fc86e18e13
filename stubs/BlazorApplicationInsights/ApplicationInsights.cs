// Stand-in for BlazorApplicationInsights: telemetry is a service that can't be had here, so the
// component renders nothing and the registered service sends nothing.
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace BlazorApplicationInsights
{
    public interface IApplicationInsights { }

    public class ApplicationInsights : IApplicationInsights { }

    public class ApplicationInsightsComponent : ComponentBase { }

    public static class ApplicationInsightsServiceCollectionExtensions
    {
        public static IServiceCollection AddBlazorApplicationInsights(this IServiceCollection services) =>
            services.AddSingleton<IApplicationInsights, ApplicationInsights>();
    }
}
