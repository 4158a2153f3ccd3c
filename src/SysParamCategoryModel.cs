/*
 * Category shape that listings return, without the owning application.
 */
using System;

namespace GALREVAN.Dictionary.Models
{
	public class SysParamCategoryModel
	{
		public Guid Id { get; set; }
		public String Key { get; set; }
	}
}
