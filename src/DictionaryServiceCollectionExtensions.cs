/*
 * Registers the parameter service and its two repositories for dependency injection, after the
 * cache components.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using GALREVAN.Framework.Cache.Integrations;

namespace GALREVAN.Dictionary.SystemParameters.Business
{
	public static class DictionaryServiceCollectionExtensions
	{
		public static IServiceCollection RegisterSysParamServiceComponents(
			 this IServiceCollection services,
			 IConfiguration configuration)
		{
			ServiceCollectionExtensions.RegisterCacheComponents(services, configuration);

			// Each request scope gets its own service, but every scope shares the same singleton
			// repository instances.
			services.AddScoped<ISysParamService, SysParamService>();
			// Singletons, since they hold the data.
			services.AddSingleton<ISysParamCategoryRepository, SysParamCategoryRepository>();
			services.AddSingleton<ISysParamRepository, SysParamRepository>();
			return services;
		}
	}
}
