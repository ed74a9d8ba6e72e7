/*
 * Decides whether a list row passes a quick-filter search: the row is unwrapped to its DTO, every
 * "+" fragment must match some column, and at least one plain fragment must, if any exist.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Telrovik.Client.Presentation.QuickFilter {
	static class QuickFilterMatcher {
		public static bool IsMatchingItem<T>(string searchText, object item, System.Collections.Generic.IEnumerable<SearchMenuItem<T>> searchMenuItems) {
			if (string.IsNullOrWhiteSpace(searchText))
				return true;
			T dto = (T)GetDto(item);
			if (dto == null)
				return false;

			// Splits before each space, apostrophe, pipe or plus, then trims and drops blanks, so
			// "foo +bar" gives "foo" and "+bar".
			var searchFragments = System.Text.RegularExpressions.Regex.Split(searchText.ToLower(), @"(?=[' '|+])").Where(s => !string.IsNullOrWhiteSpace(s)).Select(p => p.Trim()).ToList();

			// A lone "+" is neither required nor optional.
			var requiredMatchFragments = searchFragments.Where(f => f.StartsWith("+") && f.Length > 1).Select(s => s.Substring(1)).ToList();
			var optionalMatchFragments = searchFragments.Where(f => !f.StartsWith("+")).ToList();

			// True only when no menu item is checked.
			bool ignoreChecked = !searchMenuItems.Any(e => e.IsChecked);

			var requiredMatches = requiredMatchFragments.All(requiredFragment => searchMenuItems.Any(column => column.Contains(dto, requiredFragment, ignoreChecked)));
			var optionalMatches = !optionalMatchFragments.Any() || optionalMatchFragments.Any(optionalFragment => searchMenuItems.Any(column => column.Contains(dto, optionalFragment, ignoreChecked)));

			return requiredMatches && optionalMatches;
		}

		static object GetDto(object item) {
			// Reads the Dto property of a view model whose type argument derives from MinimalDto;
			// other items are returned unchanged.
			System.Type interfaceType = item.GetType().GetInterfaces().FirstOrDefault(e => e.IsGenericType && e.GetGenericTypeDefinition() == typeof(Telrovik.Client.Presentation.List.IListItemViewModel<>));
			if (interfaceType != null && interfaceType.GetGenericArguments().First().IsSubclassOf(typeof(Telrovik.BusinessObjects.Common.MinimalDto)))
				return interfaceType.GetProperty("Dto").GetValue(item);
			return item;
		}
	}
}
