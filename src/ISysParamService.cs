/*
 * Declares the parameter contract that callers use instead of the repository. Reads mostly mirror
 * ISysParamRepository. Saves and FindByUserId return mapped models, and the saves fill in the
 * category key.
 */
using GALREVAN.Framework.Common;
using GALREVAN.Dictionary.Models;
using GALREVAN.Dictionary.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.Dictionary.SystemParameters.Business
{
	public interface ISysParamService
	{
		public const String Message_SysParamNotFound = "SysParamNotFound";

		/// <summary>
		/// The implementation fetches this as a single page of up to 9999 items and returns only
		/// its content.
		/// </summary>
		Task<IEnumerable<SysParamModel>> ListSysParamsByCategoryAsync(Guid applicationId, String categoryKey);
		Task<IEnumerable<SysParam>> ListByIdsAsync(Guid applicationId, IEnumerable<Guid> ids);
		Task<IEnumerable<SysParam>> ListByKeysAsync(Guid applicationId, IEnumerable<String> paramKeys);
		Task<Pagination<SysParamModel>> GetAllAsync(Guid applicationId, SysParamQueryModel queryModel);
		Task<SysParam> FindAsync(Guid applicationId, Guid id);
		Task<SysParam> FindByKeyAsync(Guid applicationId, string paramKey);
		Task<SysParam> FindByValueAsync(Guid applicationId, string paramValue);
		/// <summary>
		/// Invalid input is rejected with an ArgumentException whose message is a short code such
		/// as KeyMissing or KeyExists.
		/// </summary>
		Task<SysParamModel> SaveAsync(Guid applicationId, SysParam sysParam, Guid actor);
		Task<IEnumerable<SysParamModel>> SaveAsync(Guid applicationId, IEnumerable<SysParam> sysParams, Guid actor);
		Task<SysParam> DeleteAsync(Guid applicationId, Guid id, Guid actor);
		Task<IEnumerable<SysParam>> DeleteManyAsync(Guid applicationId, IEnumerable<Guid> deleteIds, Guid actor);
		Task<IEnumerable<SysParamModel>> FindByUserId(Guid applicationId, Guid categoryId, Guid actorId);
	}
}
