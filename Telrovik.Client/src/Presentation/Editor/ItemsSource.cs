/*
 * Holds immutable data for editor controls. ItemsSource describes the list behind a list-style
 * control, and WarningCondition pairs an object predicate with the title and message to show when
 * it is true. Neither type has setters, so a change means constructing a new instance.
 */
using Telrovik.Client.Presentation.WpfHelpers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.Client.Presentation.Editor
{
	internal class ItemsSource
	{
		public ItemsSource(Expression<Func<IEnumerable>> listMember, bool allowOtherValues, Action<IList, object> editAction,
			IEnumerable<UICommand> addCommands, IEqualityComparer comparer, bool allowItemReordering, SortDescription? sortDescription)
		{
			ListMember = listMember;
			AllowOtherValues = allowOtherValues;
			EditAction = editAction;
			AddCommands = addCommands;
			Comparer = comparer;
			AllowItemReordering = allowItemReordering;
			SortDescription = sortDescription;
		}

		/// <summary>
		/// Only the list member and DetailAction are set; the flags stay false, the other
		/// references stay null and SortDescription has no value.
		/// </summary>
		public ItemsSource(Expression<Func<IEnumerable>> listMember, Action<IList, object> detailAction)
		{
			ListMember = listMember;
			DetailAction = detailAction;
		}

		public Expression<Func<IEnumerable>> ListMember { get; }
		public bool AllowOtherValues { get; }
		public Action<IList, object> EditAction { get; }
		public Action<IList, object> DetailAction { get; }

		public IEnumerable<UICommand> AddCommands { get; }
		public IEqualityComparer Comparer { get; }
		public bool AllowItemReordering { get; }
		/// <summary>
		/// Nullable so that "no sort" is distinct from a default SortDescription.
		/// </summary>
		public SortDescription? SortDescription { get; }
	}

	internal class WarningCondition
	{
		public WarningCondition(Predicate<object> condition, string title, string message)
		{
			Condition = condition;
			Title = title;
			Message = message;
		}

		public Predicate<object> Condition { get; }
		public string Title { get; }
		public string Message { get; }
	}
}
