/*
 * Paging and category filter for parameter listings; CategoryKey applies only when non-empty.
 */
using System;

namespace GALREVAN.Dictionary.Models
{
	public class SysParamQueryModel
	{
		public Int32 PageSize { get; set; }
		/// <summary>
		/// Counted from 1.
		/// </summary>
		public Int32 CurrentPage { get; set; }
		public String CategoryKey { get; set; }
		public Guid ApplicationId { get; set; }
	}
}
