using System;

namespace GALREVAN.Dictionary.Entities
{
	public class SysParam
	{
		public Guid Id { get; set; }
		public Guid ApplicationId { get; set; }
		public Guid CategoryId { get; set; }
		public String Key { get; set; }
		public String Value { get; set; }
		/// <summary>
		/// The actor who first saved the parameter.
		/// </summary>
		public Guid CreatedBy { get; set; }
	}
}
