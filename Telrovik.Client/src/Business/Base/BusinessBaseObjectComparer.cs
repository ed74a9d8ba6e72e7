/*
 * Orders list DTOs by their place in a parent tree. The constructor indexes the items by Id, and
 * GetParentList follows ParentId links to produce the root-to-item path of Ids. Compare walks both
 * paths in step and then falls back to path length or Nummer.
 */
using Telrovik.BusinessObjects.Business;
using Telrovik.BusinessObjects.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telrovik.Client.Business.Base
{
	internal class BusinessBaseObjectComparer<T> : IComparer<T> where T : BusinessBaseObjectListDto
	{
		private readonly IDictionary<int, T> dict;

		public BusinessBaseObjectComparer(IEnumerable<T> list)
		{
			// ToDictionary throws on duplicate Ids.
			dict = list.ToDictionary(o => ((MinimalDto)o)?.Id ?? 0);
		}

		public int Compare(T x, T y)
		{
			var list1 = GetParentList(x).ToArray();
			var list2 = GetParentList(y).ToArray();
			var maxIndex = Math.Min(list2.Length, list1.Length);
			var i = 0;

			x = dict[list1[0]];
			y = dict[list2[0]];
			while (i < maxIndex && x == y)
			{
				x = dict[list1[i]];
				y = dict[list2[i]];
				i++;
			}

			// When one path is a prefix of the other, the ancestor sorts first: paths [1] and
			// [1,5] give -1.
			if (i == maxIndex && x == y && list1.Length != list2.Length)
				return list1.Length > list2.Length ? 1 : -1; // Wenn beide Listen gleich bis zur maximalen Tiefe (kleinere Tiefe), dann hat der x/y ohne Tiefenerweiterung einen niedrigeren Rang

			// Otherwise the Nummer values of the first differing ancestors decide the order.
			return x.Nummer.CompareTo(y?.Nummer ?? "0");
		}

		private IEnumerable<int> GetParentList(T obj)
		{
			if (obj.ParentId.HasValue)
				foreach (var i in GetParentList(dict[obj.ParentId.Value]))
					yield return i;

			yield return obj.Id;
		}
	}
}
