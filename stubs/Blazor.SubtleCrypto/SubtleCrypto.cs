// Stand-in for Blazor.SubtleCrypto: the app only registers it with its key and never encrypts, so
// the stand-in keeps the options and registers them.
using Microsoft.Extensions.DependencyInjection;

namespace Blazor.SubtleCrypto
{
    public class CryptoOptions
    {
        public string Key { get; set; }
    }

    public static class SubtleCryptoServiceCollectionExtensions
    {
        public static IServiceCollection AddSubtleCrypto(this IServiceCollection services, Action<CryptoOptions> configure)
        {
            var options = new CryptoOptions();
            configure(options);
            return services.AddSingleton(options);
        }
    }
}
