/*
 * Declares storage for parameter categories: paged listing and lookups scoped to an application,
 * plus save and delete calls that take the acting user's id.
 */
using GALREVAN.Framework.Common;
using GALREVAN.Dictionary.Models;
using GALREVAN.Dictionary.Entities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.Dictionary.SystemParameters.Business
{
	public interface ISysParamCategoryRepository
	{
		public const String Message_CategoryNotFound = "CategoryNotFound";
		public const string Category_UISettings = "ui-settings";

		Task<Pagination<SysParamCategoryModel>> GetAllAsync(Guid applicationId, SysParamCategoryQueryModel queryModel);
		/// <summary>
		/// Unlike the other lookups, this overload takes no application id; SysParamService uses it
		/// to fetch the category of a parameter it has just saved.
		/// </summary>
		Task<SysParamCategory> FindAsync(Guid id);
		Task<SysParamCategory> FindAsync(Guid applicationId, Guid id);
		Task<SysParamCategory> FindAsync(Guid applicationId, String key);
		Task<SysParamCategory> SaveAsync(Guid applicationId, SysParamCategory category, Guid actorId);
		Task<SysParamCategory> DeleteAsync(Guid applicationId, Guid id, Guid actorId);
		Task<IEnumerable<SysParamCategory>> DeleteManyAsync(Guid applicationId, Guid[] deleteIds, Guid actorId);
	}
}
