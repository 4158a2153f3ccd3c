/*
 * Stores categories in a concurrent dictionary keyed by id. Lookups, listings and deletes are
 * scoped to an application by filtering the stored values on ApplicationId; the id-only FindAsync
 * is the one lookup that skips this filter. Saving stamps the application and assigns an id when
 * none is set.
 */
using GALREVAN.Framework.Common;
using GALREVAN.Dictionary.Models;
using GALREVAN.Dictionary.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALREVAN.Dictionary.SystemParameters.Business
{
	/// <summary>
	/// Keeps the categories in memory; one instance serves every scope.
	/// </summary>
	public class SysParamCategoryRepository : ISysParamCategoryRepository
	{
		private readonly ConcurrentDictionary<Guid, SysParamCategory> _categories = new ConcurrentDictionary<Guid, SysParamCategory>();

		private IEnumerable<SysParamCategory> InApplication(Guid applicationId)
		{
			return _categories.Values.Where(x => x.ApplicationId == applicationId);
		}

		public Task<Pagination<SysParamCategoryModel>> GetAllAsync(Guid applicationId, SysParamCategoryQueryModel queryModel)
		{
			// A null ListId keeps every category of the application; an empty one keeps none.
			var content = InApplication(applicationId)
				.Where(x => queryModel.ListId == null || queryModel.ListId.Contains(x.Id))
				.OrderBy(x => x.Key)
				.Skip((queryModel.CurrentPage - 1) * queryModel.PageSize)
				.Take(queryModel.PageSize)
				.Select(x => x.AutoMap<SysParamCategory, SysParamCategoryModel>())
				.ToList();
			return Task.FromResult(new Pagination<SysParamCategoryModel>() { Content = content });
		}

		/// <summary>
		/// Looks in the whole store regardless of application; the parameter repository uses this
		/// to fill in category keys.
		/// </summary>
		public Task<SysParamCategory> FindAsync(Guid id)
		{
			_categories.TryGetValue(id, out var category);
			return Task.FromResult(category);
		}

		public Task<SysParamCategory> FindAsync(Guid applicationId, Guid id)
		{
			return Task.FromResult(InApplication(applicationId).FirstOrDefault(x => x.Id == id));
		}

		public Task<SysParamCategory> FindAsync(Guid applicationId, String key)
		{
			return Task.FromResult(InApplication(applicationId).FirstOrDefault(x => x.Key == key));
		}

		public Task<SysParamCategory> SaveAsync(Guid applicationId, SysParamCategory category, Guid actorId)
		{
			if (category.Id == Guid.Empty)
			{
				category.Id = Guid.NewGuid();
			}
			category.ApplicationId = applicationId;
			_categories[category.Id] = category;
			return Task.FromResult(category);
		}

		public async Task<SysParamCategory> DeleteAsync(Guid applicationId, Guid id, Guid actorId)
		{
			var category = await FindAsync(applicationId, id);
			// An id held by another application counts as not found and stays stored.
			if (category == null || !_categories.TryRemove(id, out _))
			{
				throw new ArgumentException(ISysParamCategoryRepository.Message_CategoryNotFound);
			}
			return category;
		}

		public async Task<IEnumerable<SysParamCategory>> DeleteManyAsync(Guid applicationId, Guid[] deleteIds, Guid actorId)
		{
			var result = new List<SysParamCategory>();
			// Deletes in order and stops at the first missing id; categories deleted before that
			// id stay deleted.
			foreach (var id in deleteIds)
			{
				result.Add(await DeleteAsync(applicationId, id, actorId));
			}
			return result;
		}
	}
}
