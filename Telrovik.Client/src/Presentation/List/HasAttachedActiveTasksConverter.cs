/*
 * Turns a collection of task DTOs into a bool for XAML bindings: true when any task's latest
 * status is a start command, a start event or an update. Because it derives from MarkupExtension
 * and ProvideValue returns itself, XAML can use it inline without declaring a resource.
 */
namespace Telrovik.Client.Presentation.List
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Windows.Data;
	using System.Windows.Markup;
	using BusinessObjects.Attachments;


	/// <summary>
	/// IValueConverter (object->bool) that checks if has started task(s), so they can be shown etc..
	/// </summary>
	internal class HasAttachedActiveTasksConverter : MarkupExtension, IValueConverter
	{
		#region IValueConverter Members


		public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			// This is a direct cast, so a value that is not an ICollection of TaskDto throws
			// InvalidCastException instead of giving false.
			var taskDtos = ( ICollection< TaskDto > ) value;
			
			if(taskDtos == null)
			{
				return false;
			}

			// An empty collection gives false, and each task needs a non-null LatestStatus.
			var hasActiveTasks = taskDtos.Any( t => IsActiveTask( t.LatestStatus.Status ) );

			return hasActiveTasks;
		}


		/// <summary>
		/// Any status other than these three counts as inactive.
		/// </summary>
		private static bool IsActiveTask( TaskStatus taskStatus )
		{
			switch( taskStatus )
			{
				case TaskStatus.StartCommand:
				case TaskStatus.StartEvent:
				case TaskStatus.Update:
					return true;
			}

			return false;
		}

		public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			// The conversion is one-way only.
			throw new NotSupportedException();
		}


		#endregion


		#region MarkupExtension Members


		public override object ProvideValue( IServiceProvider serviceProvider )
		{
			return this;
		}


		#endregion
	}
}
