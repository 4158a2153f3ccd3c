/*
 * Holds a category's id, owning application, and lookup key.
 */
using System;

namespace GALREVAN.Dictionary.Entities
{
	public class SysParamCategory
	{
		public Guid Id { get; set; }
		public Guid ApplicationId { get; set; }
		public String Key { get; set; }
	}
}
