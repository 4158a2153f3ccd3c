using GALREVAN.Dictionary.Entities;
using System;

namespace GALREVAN.Dictionary.Models
{
	/// <summary>
	/// A parameter with its category's key.
	/// </summary>
	public class SysParamModel : SysParam
	{
		public String CategoryKey { get; set; }
	}
}
