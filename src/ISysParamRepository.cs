/*
 * Declares storage for individual parameters: paged and batch reads, lookups by id, key or value,
 * single and batch saves and deletes, and a key-availability check that SysParamService runs
 * before every save.
 */
using GALREVAN.Framework.Common;
using GALREVAN.Dictionary.Models;
using GALREVAN.Dictionary.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.Dictionary.SystemParameters.Business
{
	/// <summary>
	/// Parameter storage; every call is scoped by application id, so the same key may
	/// exist in different applications.
	/// </summary>
	public interface ISysParamRepository
	{
		public const String Message_SysParamNotFound = "SysParamNotFound";

		Task<Pagination<SysParamModel>> GetAllAsync(Guid applicationId, SysParamQueryModel queryModel);
		Task<IEnumerable<SysParam>> ListByIdsAsync(Guid applicationId, IEnumerable<Guid> ids);
		Task<IEnumerable<SysParam>> ListByKeysAsync(Guid applicationId, IEnumerable<String> paramKeys);
		Task<SysParam> FindAsync(Guid applicationId, Guid id);
		/// <summary>
		/// Overload with an explicit ignoreCache flag; the two-argument form above leaves the
		/// choice to the implementation.
		/// </summary>
		Task<SysParam> FindAsync(Guid applicationId, Guid id, Boolean ignoreCache);
		Task<SysParam> FindByKeyAsync(Guid applicationId, string paramKey);
		Task<SysParam> FindByValueAsync(Guid applicationId, string paramValue);
		Task<SysParam> SaveAsync(Guid applicationId, SysParam sysParam, Guid actorId);
		/// <summary>
		/// Before calling this, SysParamService validates every item and rejects keys repeated
		/// within the batch.
		/// </summary>
		Task<IEnumerable<SysParam>> SaveAsync(Guid applicationId, IEnumerable<SysParam> sysParams, Guid actorId);
		Task<SysParam> DeleteAsync(Guid applicationId, Guid id, Guid actorId);
		Task<IEnumerable<SysParam>> DeleteManyAsync(Guid applicationId, IEnumerable<Guid> deleteIds, Guid actor);
		/// <summary>
		/// SysParamService passes the saved entity's own Id as sysParamId and treats false as an
		/// existing key.
		/// </summary>
		Task<Boolean> IsKeyAvailable(Guid applicationId, String key, Guid? sysParamId);
		Task<IEnumerable<SysParam>> FindByUserId(Guid applicationId, Guid categoryId, Guid actorId);
	}
}
