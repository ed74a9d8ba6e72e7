using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Rechnung;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
    /// <summary>
    /// Provides functionality for detecting changes to the properties of a RechnungDto.
    /// </summary>
	internal static class RechnungPropertyChangeDetector
    {
        /// <summary>
        /// Retrieves the properties of two <see cref="MinimalDto"/> instances that have changed compared to each other.
        /// </summary>
        /// <param name="oldDto">The original <see cref="MinimalDto"/> instance.</param>
        /// <param name="newDto">The updated <see cref="MinimalDto"/> instance to compare against the original.</param>
        /// <param name="propertyPaths">The property paths of interest. Property paths may contain nested property accesses, i.e. "PropertyName1.PropertyName2.PropertyName3".</param>
        /// <returns>An enumeration of the properties that have changed between the two <see cref="MinimalDto"/> instances.</returns>
		public static IEnumerable<string> GetChangedProperties(MinimalDto oldDto, MinimalDto newDto, IEnumerable<string> propertyPaths)
		{
			// Lazy: each path is compared only when the result is enumerated, so callers that
			// enumerate twice compare twice. Paths are kept in input order, duplicates included.
			return propertyPaths.Where(propertyPath => IsPropertyChanged(oldDto, newDto, propertyPath));
		}

		private static bool IsPropertyChanged(MinimalDto oldDto, MinimalDto newDto, string propertyPath)
		{
			var propertyPathParts = propertyPath.Split('.');

			return IsPropertyChanged(oldDto, newDto, propertyPathParts);
		}

		private static bool IsPropertyChanged(MinimalDto oldDto, MinimalDto newDto, IList<string> propertyPathParts)
		{
			// Only the first path segment is resolved here; any remaining segments apply only to
			// list items. A segment that names no property makes GetProperty return null and
			// GetValue throw.
			var propertyInfo = oldDto.GetType().GetProperty(propertyPathParts[0])!;

			var oldValue = propertyInfo.GetValue(oldDto);
			var newValue = propertyInfo.GetValue(newDto);

			// Both values must be lists, so a list that is null on one side falls through to the
			// reference equality at the end.
			if (oldValue is IList oldList && newValue is IList newList)
			{
				var itemType = GetItemType(oldList);
				if (itemType.IsSubclassOf(typeof(MinimalDto)))
				{
					return IsListPropertyChanged(oldList, newList, itemType, propertyPathParts.Count > 1 ? new[] { string.Join(".", propertyPathParts.Skip(1)) } : Array.Empty<string>());
				}
			}

			// Strings are enumerable but are compared by value below, not char by char.
			if (oldValue is IEnumerable oldEnumerable && newValue is IEnumerable newEnumerable && oldValue is not string)
			{
				// Order matters: the same items in a different order count as a change.
				return !oldEnumerable.Cast<object?>().SequenceEqual(newEnumerable.Cast<object?>());
			}

			// Linked records count as unchanged when their Ids match, even if other fields differ;
			// a null record counts as a null Id.
			if (propertyInfo.PropertyType.IsSubclassOf(typeof(MinimalDto)))
			{
				return IsIdPropertyChanged((IIdentifiable?)oldValue, (IIdentifiable?)newValue);
			}

			return !Equals(oldValue, newValue);
		}

		private static bool IsIdPropertyChanged(IIdentifiable? oldIdentifiable, IIdentifiable? newIdentifiable)
		{
			var oldId = oldIdentifiable?.Id;
			var newId = newIdentifiable?.Id;

			return oldId != newId;
		}

		private static bool IsListPropertyChanged(IList oldList, IList newList, Type itemType, IEnumerable<string> propertyPaths)
		{
			if (propertyPaths.Any())
			{
				return IsListPropertyChanged(oldList, newList, propertyPaths);
			}

			// Without a sub-path, every public property of the item type except the ignored ones
			// is compared.
			var keyPropertyNames = itemType.GetProperties()
				.Where(p => !IsIgnoredPropertyName(itemType, p.Name))
				.Select(p => p.Name)
				.ToArray();


			return IsListPropertyChanged(oldList, newList, keyPropertyNames);
		}

		private static bool IsListPropertyChanged(IList oldList, IList newList, IEnumerable<string> propertyPaths)
		{
			// Count, then Ids position by position, then contents, so a reorder of the same items
			// counts as a change.
			if (oldList.Count != newList.Count) return true;

			// Check for different IDs
			for (var i = 0; i < oldList.Count; i++)
			{
				var oldItem = (MinimalDto)oldList[i]!;
				var newItem = (MinimalDto)newList[i]!;
				if (oldItem.Id != newItem.Id)
				{
					return true;
				}
			}

			// Check other properties
			for (var i = 0; i < oldList.Count; i++)
			{
				var oldItem = (MinimalDto)oldList[i]!;
				var newItem = (MinimalDto)newList[i]!;
				var changed = GetChangedProperties(oldItem, newItem, propertyPaths);
				if (changed.Any()) return true;
			}

			return false;
		}

		private static Type GetItemType(IList list)
		{
			var listType = list.GetType();
			if (!listType.IsGenericType)
			{
				// Arrays have no generic arguments; the element type comes from the array type
				// instead.
				return listType.GetElementType()!;				
			}
			return listType.GetGenericArguments()[0];
		}

		// AufteilungDto's are considered equal even though HistoryItems, CanAudit and IsReadOnly differ
		private static bool IsIgnoredPropertyName(Type itemType, string propertyName)
		{
			if (itemType == typeof(AufteilungDto))
			{
				if (propertyName == nameof(AufteilungDto.HistoryItems) || propertyName == nameof(AufteilungDto.CanAudit) || propertyName == nameof(AufteilungDto.IsReadOnly)) return true;
			}

			return false;
		}
	}
}
