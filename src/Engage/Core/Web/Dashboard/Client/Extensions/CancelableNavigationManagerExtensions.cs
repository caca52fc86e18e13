/*
 * Replaces the host's NavigationManager registration with a CancelableNavigationManager that wraps
 * the existing instance. It scans the builder's service descriptors for the first
 * NavigationManager registered as a ready-made instance, removes it, and registers the wrapper
 * twice. Both registrations return the same object, so components injecting either type share one
 * navigation state. If no such descriptor exists, the services are left unchanged.
 */
using Engage.Core.Web.Dashboard.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.DependencyInjection;

namespace Engage.Core.Web.Dashboard.Client.Extensions
{
    public static class CancelableNavigationManagerExtensions
    {
        public static void AddCancelableNavigationManager(this WebAssemblyHostBuilder builder)
        {
            ServiceDescriptor? serviceDescriptor = null;
            foreach (var item in builder.Services)
            {
                // Matches on the type's full name string rather than the Type object itself.
                if (item.ServiceType.FullName == "Microsoft.AspNetCore.Components.NavigationManager")
                {
                    // Only instance registrations qualify, because the wrapper needs the live
                    // object; factory or type registrations are skipped.
                    if (item.ImplementationInstance != null)
                    {
                        serviceDescriptor = item;
                        break;
                    }
                }
            }

            if (serviceDescriptor != null)
            {
                // Remove registered NavigationManager service
                builder.Services.Remove(serviceDescriptor);

                // Create new NavigationManager from registered one
                var cancelableNavigationManager = new CancelableNavigationManager((NavigationManager)serviceDescriptor.ImplementationInstance);

                // Register new NavigationManager  in DI
                builder.Services.AddSingleton<NavigationManager>(sp => cancelableNavigationManager);
                // Register CancelableNavigationManager in DI
                builder.Services.AddSingleton(sp => cancelableNavigationManager);
            }
        }
    }
}
