using System;
using System.Collections.Generic;

namespace GALREVAN.Dictionary.Models
{
	public class SysParamCategoryQueryModel
	{
		public Int32 CurrentPage { get; set; }
		public Int32 PageSize { get; set; }
		/// <summary>
		/// When given, only the categories with these ids.
		/// </summary>
		public IEnumerable<Guid> ListId { get; set; }
	}
}
