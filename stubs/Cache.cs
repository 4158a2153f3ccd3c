// Stands in for the maker's framework (GALREVAN.Framework.Cache), which can't be had here.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace GALREVAN.Framework.Cache.Integrations
{
	public static class ServiceCollectionExtensions
	{
		public static IServiceCollection RegisterCacheComponents(IServiceCollection services, IConfiguration configuration)
		{
			return services.AddMemoryCache();
		}
	}
}
