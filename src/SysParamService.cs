/*
 * Implements the parameter business layer over the two repositories. Most reads pass straight
 * through. A save first validates each parameter: the value and key must be present, the key must
 * match the allowed format, and it must be free in the application. The save then maps the result
 * to a model and attaches its category key. Batch saves also reject keys repeated within the batch
 * and look up all needed categories in one query. Save, delete and validation are virtual, so
 * subclasses can extend them.
 */
using GALREVAN.Dictionary.Models;
using GALREVAN.Dictionary.Entities;
using GALREVAN.Framework.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace GALREVAN.Dictionary.SystemParameters.Business
{
	public class SysParamService : ISysParamService
	{
		private const String CachePrefix = "SysParam-";

		private readonly ISysParamRepository _sysParamRepository;
		private readonly ISysParamCategoryRepository _sysParamCategoryRepository;
		public SysParamService(ISysParamRepository sysParamRepository, ISysParamCategoryRepository sysParamCategoryRepository)
		{
			_sysParamRepository = sysParamRepository;
			_sysParamCategoryRepository = sysParamCategoryRepository;
		}

		public async Task<IEnumerable<SysParamModel>> ListSysParamsByCategoryAsync(Guid applicationId, String categoryKey)
		{
			// Asks for page 1 with 9999 items to get the category's parameters in one call; only
			// Content is returned, so paging totals are dropped.
			var queryModel = new SysParamQueryModel()
			{
				PageSize = 9999,
				CurrentPage = 1,
				CategoryKey = categoryKey,
				ApplicationId = applicationId
			};
			return (await GetAllAsync(applicationId, queryModel)).Content;
		}

		public Task<IEnumerable<SysParam>> ListByIdsAsync(Guid applicationId, IEnumerable<Guid> ids)
		{
			return this._sysParamRepository.ListByIdsAsync(applicationId, ids);
		}

		public Task<IEnumerable<SysParam>> ListByKeysAsync(Guid applicationId, IEnumerable<String> paramKeys)
		{
			return this._sysParamRepository.ListByKeysAsync(applicationId, paramKeys);
		}

		public async Task<Pagination<SysParamModel>> GetAllAsync(Guid applicationId, SysParamQueryModel queryModel)
		{
			return await _sysParamRepository.GetAllAsync(applicationId, queryModel);
		}

		public async Task<SysParam> FindAsync(Guid applicationId, Guid id)
		{
			return await _sysParamRepository.FindAsync(applicationId, id);
		}

		public async Task<SysParam> FindByKeyAsync(Guid applicationId, string paramKey)
		{
			return await _sysParamRepository.FindByKeyAsync(applicationId, paramKey);
		}

		public async Task<SysParam> FindByValueAsync(Guid applicationId, string paramValue)
		{
			return await _sysParamRepository.FindByValueAsync(applicationId, paramValue);
		}

		public virtual async Task<SysParamModel> SaveAsync(Guid applicationId, SysParam sysParam, Guid actorId)
		{
			await ValidateBeforeSave(applicationId, sysParam);
			var result = await _sysParamRepository.SaveAsync(applicationId, sysParam, actorId);
			// The category is read after the save, from the saved entity's CategoryId, so the
			// model reports the category actually stored.
			var category = await this._sysParamCategoryRepository.FindAsync(result.CategoryId);
			var mappedRes = result.AutoMap<SysParam, SysParamModel>();
			mappedRes.CategoryKey = category.Key;
			return mappedRes;
		}
		public virtual async Task<IEnumerable<SysParamModel>> SaveAsync(Guid applicationId, IEnumerable<SysParam> sysParams, Guid actorId)
		{
			// Catches repeats inside the batch itself: for keys a, b, a, the third Add returns
			// false and the batch throws KeyExists before anything is saved.
			var batchKeys = new HashSet<String>();
			foreach (var sysParam in sysParams)
			{
				await ValidateBeforeSave(applicationId, sysParam);
				if (!batchKeys.Add(sysParam.Key))
				{
					throw new ArgumentException("KeyExists");
				}
			}
			var result = await _sysParamRepository.SaveAsync(applicationId, sysParams, actorId);
			// One query fetches the categories for all distinct CategoryIds, up to 999 rows.
			var cats = await this._sysParamCategoryRepository.GetAllAsync(applicationId, new SysParamCategoryQueryModel()
			{
				CurrentPage = 1,
				PageSize = 999,
				ListId = result.Select(x => x.CategoryId).Distinct()
			});
			// Select is lazy, so mapping runs each time the result is enumerated; a parameter
			// whose category is not in cats gets a null CategoryKey.
			return result.Select((x) =>
			{
				var res = x.AutoMap<SysParam, SysParamModel>();
				res.CategoryKey = cats?.Content?.FirstOrDefault((z) => z.Id == x.CategoryId)?.Key;
				return res;
			});
		}

		public virtual async Task<SysParam> DeleteAsync(Guid applicationId, Guid id, Guid actorId)
		{
			return await _sysParamRepository.DeleteAsync(applicationId, id, actorId);
		}

		public virtual async Task<IEnumerable<SysParam>> DeleteManyAsync(Guid applicationId, IEnumerable<Guid> deleteIds, Guid actorId)
		{
			return await _sysParamRepository.DeleteManyAsync(applicationId, deleteIds, actorId);
		}

		public virtual async Task<bool> IsKeyAvailable(Guid applicationId, String key, Guid? sysParamId)
		{
			return await _sysParamRepository.IsKeyAvailable(applicationId, key, sysParamId);
		}

		protected virtual async Task ValidateBeforeSave(Guid applicationId, SysParam sysParam)
		{
			// Checks run in this order, so a parameter missing both value and key reports
			// ValueMissing.
			if (String.IsNullOrWhiteSpace(sysParam.Value))
			{
				throw new ArgumentException("ValueMissing");
			}
			if (String.IsNullOrWhiteSpace(sysParam.Key))
			{
				throw new ArgumentException("KeyMissing");
			}
			// Keys may hold only ASCII letters, digits, underscore and hyphen: ui-theme_2 passes,
			// ui theme fails. The pattern also matches an empty key, but blank keys were already
			// rejected above.
			Regex rg = new Regex("^[a-zA-Z0-9_\\-]*$");
			if (!rg.IsMatch(sysParam.Key))
			{
				throw new ArgumentException("KeyWrongFormat");
			}
			// Passing the parameter's own Id lets an update keep its current key; the check goes
			// through the virtual IsKeyAvailable, so an override changes it.
			if (!await IsKeyAvailable(applicationId, sysParam.Key, sysParam.Id))
			{
				throw new ArgumentException("KeyExists");
			}
		}

		public async Task<IEnumerable<SysParamModel>> FindByUserId(Guid applicationId, Guid categoryId, Guid actorId)
		{
			// The entities are mapped to models lazily, one model for each returned parameter.
			var data = await _sysParamRepository.FindByUserId(applicationId, categoryId, actorId);
			return data.Select(x => x.AutoMap<SysParam, SysParamModel>());
		}
	}
}
