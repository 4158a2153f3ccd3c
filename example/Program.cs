/*
 * Uses one DI scope for the whole run: a system category is saved first under a random application
 * id and actor id, every parameter is pointed at that category, and the final listing finds the
 * parameters by that category's key.
 */
using GALREVAN.Dictionary.Entities;
using GALREVAN.Dictionary.SystemParameters.Business;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Threading.Tasks;

namespace GALREVAN.Dictionary.SystemParameters.Example
{
	/// <summary>
	/// Does a calling application's part: registers the library, saves each "key=value" argument
	/// as a system parameter and prints what is stored.
	/// </summary>
	public static class Program
	{
		public static async Task Main(String[] args)
		{
			var configuration = new ConfigurationBuilder().Build();
			using var scope = new ServiceCollection()
				.RegisterSysParamServiceComponents(configuration)
				.BuildServiceProvider()
				.CreateScope();
			var categories = scope.ServiceProvider.GetRequiredService<ISysParamCategoryRepository>();
			var service = scope.ServiceProvider.GetRequiredService<ISysParamService>();
			var applicationId = Guid.NewGuid();
			var actorId = Guid.NewGuid();
			var category = await categories.SaveAsync(applicationId, new SysParamCategory() { Key = SysParamConstants.Type_System }, actorId);

			foreach (var arg in args)
			{
				// Splits at the first '=' only: "a=b=c" gives key "a" and value "b=c", while
				// "flag" gives one part and so a null value.
				var parts = arg.Split('=', 2);
				try
				{
					var sysParam = new SysParam() { CategoryId = category.Id, Key = parts[0], Value = parts.Length > 1 ? parts[1] : null };
					Console.WriteLine($"saved {(await service.SaveAsync(applicationId, sysParam, actorId)).Key}");
				}
				catch (ArgumentException e)
				{
					// Only ArgumentException, the exception the tests expect when a key or value
					// is refused, is reported here, and the loop moves on to the next argument;
					// any other exception ends Main.
					Console.WriteLine($"refused {arg}: {e.Message}");
				}
			}
			foreach (var sysParam in await service.ListSysParamsByCategoryAsync(applicationId, SysParamConstants.Type_System))
			{
				Console.WriteLine($"{sysParam.Key}={sysParam.Value}");
			}
		}
	}
}
