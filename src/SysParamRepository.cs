/*
 * Stores parameters in a concurrent dictionary keyed by id and scopes every lookup, listing, save
 * and delete to one application by filtering on ApplicationId. Listings page in Key order and take
 * each row's category key from the category repository. Saving assigns a missing id, stamps the
 * application and keeps the first saver in CreatedBy.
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
	/// Keeps the parameters in memory; one instance serves every scope, so there is no cache to
	/// read past.
	/// </summary>
	public class SysParamRepository : ISysParamRepository
	{
		private readonly ConcurrentDictionary<Guid, SysParam> _sysParams = new ConcurrentDictionary<Guid, SysParam>();
		private readonly ISysParamCategoryRepository _sysParamCategoryRepository;

		public SysParamRepository(ISysParamCategoryRepository sysParamCategoryRepository)
		{
			_sysParamCategoryRepository = sysParamCategoryRepository;
		}

		private IEnumerable<SysParam> InApplication(Guid applicationId)
		{
			return _sysParams.Values.Where(x => x.ApplicationId == applicationId);
		}

		public async Task<Pagination<SysParamModel>> GetAllAsync(Guid applicationId, SysParamQueryModel queryModel)
		{
			var sysParams = InApplication(applicationId);
			// With a category key, only that category's parameters remain; an unknown key leaves
			// category null, so no CategoryId matches and the page comes back empty.
			if (!String.IsNullOrEmpty(queryModel.CategoryKey))
			{
				var category = await _sysParamCategoryRepository.FindAsync(applicationId, queryModel.CategoryKey);
				sysParams = sysParams.Where(x => x.CategoryId == category?.Id);
			}
			var content = new List<SysParamModel>();
			// Page 3 of size 5 skips 10; CurrentPage 0 makes the skip negative, read as zero, so
			// it returns the first page.
			foreach (var sysParam in sysParams.OrderBy(x => x.Key).Skip((queryModel.CurrentPage - 1) * queryModel.PageSize).Take(queryModel.PageSize))
			{
				var model = sysParam.AutoMap<SysParam, SysParamModel>();
				// If the category has been removed since the parameter was saved, CategoryKey is
				// null rather than an error.
				model.CategoryKey = (await _sysParamCategoryRepository.FindAsync(sysParam.CategoryId))?.Key;
				content.Add(model);
			}
			return new Pagination<SysParamModel>() { Content = content };
		}

		public Task<IEnumerable<SysParam>> ListByIdsAsync(Guid applicationId, IEnumerable<Guid> ids)
		{
			// Filters the parameters, not the ids, so an id given twice still lists its parameter
			// once.
			return Task.FromResult<IEnumerable<SysParam>>(InApplication(applicationId).Where(x => ids.Contains(x.Id)).ToList());
		}

		public Task<IEnumerable<SysParam>> ListByKeysAsync(Guid applicationId, IEnumerable<String> paramKeys)
		{
			return Task.FromResult<IEnumerable<SysParam>>(InApplication(applicationId).Where(x => paramKeys.Contains(x.Key)).ToList());
		}

		public Task<SysParam> FindAsync(Guid applicationId, Guid id)
		{
			return Task.FromResult(InApplication(applicationId).FirstOrDefault(x => x.Id == id));
		}

		public Task<SysParam> FindAsync(Guid applicationId, Guid id, Boolean ignoreCache)
		{
			return FindAsync(applicationId, id);
		}

		public Task<SysParam> FindByKeyAsync(Guid applicationId, string paramKey)
		{
			return Task.FromResult(InApplication(applicationId).FirstOrDefault(x => x.Key == paramKey));
		}

		public Task<SysParam> FindByValueAsync(Guid applicationId, string paramValue)
		{
			return Task.FromResult(InApplication(applicationId).FirstOrDefault(x => x.Value == paramValue));
		}

		public Task<SysParam> SaveAsync(Guid applicationId, SysParam sysParam, Guid actorId)
		{
			if (sysParam.Id == Guid.Empty)
			{
				sysParam.Id = Guid.NewGuid();
			}
			sysParam.ApplicationId = applicationId;
			// Any CreatedBy the caller set is replaced: a new id takes actorId and an existing one
			// keeps the stored creator, so if actor A saves a parameter and actor B later updates
			// it, CreatedBy stays A.
			sysParam.CreatedBy = _sysParams.TryGetValue(sysParam.Id, out var stored) ? stored.CreatedBy : actorId;
			_sysParams[sysParam.Id] = sysParam;
			return Task.FromResult(sysParam);
		}

		public async Task<IEnumerable<SysParam>> SaveAsync(Guid applicationId, IEnumerable<SysParam> sysParams, Guid actorId)
		{
			var result = new List<SysParam>();
			foreach (var sysParam in sysParams)
			{
				result.Add(await SaveAsync(applicationId, sysParam, actorId));
			}
			return result;
		}

		public async Task<SysParam> DeleteAsync(Guid applicationId, Guid id, Guid actorId)
		{
			var sysParam = await FindAsync(applicationId, id);
			// A parameter in another application is reported as not found and left stored.
			if (sysParam == null || !_sysParams.TryRemove(id, out _))
			{
				throw new ArgumentException(ISysParamRepository.Message_SysParamNotFound);
			}
			return sysParam;
		}

		public async Task<IEnumerable<SysParam>> DeleteManyAsync(Guid applicationId, IEnumerable<Guid> deleteIds, Guid actor)
		{
			var result = new List<SysParam>();
			// Stops at the first missing id; parameters deleted before it are not restored.
			foreach (var id in deleteIds)
			{
				result.Add(await DeleteAsync(applicationId, id, actor));
			}
			return result;
		}

		public Task<Boolean> IsKeyAvailable(Guid applicationId, String key, Guid? sysParamId)
		{
			// The parameter's own id is excluded, so it may keep its key; with a null sysParamId
			// every Id differs, and any parameter holding the key makes it unavailable.
			return Task.FromResult(!InApplication(applicationId).Any(x => x.Key == key && x.Id != sysParamId));
		}

		public Task<IEnumerable<SysParam>> FindByUserId(Guid applicationId, Guid categoryId, Guid actorId)
		{
			return Task.FromResult<IEnumerable<SysParam>>(InApplication(applicationId).Where(x => x.CategoryId == categoryId && x.CreatedBy == actorId).ToList());
		}
	}
}
