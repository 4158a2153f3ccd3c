// Stands in for the maker's framework (GALREVAN.Framework.Common), which can't be had here.
using Mapster;
using System.Collections.Generic;

namespace GALREVAN.Framework.Common
{
	public class Pagination<T>
	{
		public IEnumerable<T> Content { get; set; }
	}

	public static class MappingExtensions
	{
		public static TDestination AutoMap<TSource, TDestination>(this TSource source)
		{
			return source.Adapt<TSource, TDestination>();
		}
	}
}
