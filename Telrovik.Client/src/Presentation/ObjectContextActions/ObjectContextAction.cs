using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.Client.Presentation.ObjectContextActions
{
	/// <summary>
	/// An action offered in the context menu of an object; its header is the action type's
	/// DisplayName.
	/// </summary>
	internal abstract class ObjectContextAction : ViewModel
	{
		protected ObjectContextAction()
		{
			Command = new RelayCommand(Execute, _ => CanExecute);
		}

		public string Header => GetType().GetCustomAttribute<DisplayNameAttribute>(true)?.DisplayName ?? GetType().Name;

		public string IconName { get; protected set; }

		public virtual bool CanExecute => true;

		/// <summary>
		/// Runs the action on the object given as the command parameter.
		/// </summary>
		public ICommand Command { get; }

		public abstract void Execute(object obj);

		/// <summary>
		/// The type of the objects the action can run on.
		/// </summary>
		public abstract Type ObjectType { get; }

		public override bool HasErrors => false;
	}

	internal abstract class ObjectContextAction<T> : ObjectContextAction
		where T : MinimalDto
	{
		public override Type ObjectType => typeof(T);

		public override void Execute(object obj) => Execute((T)obj);

		public abstract void Execute(T obj);
	}

	/// <summary>
	/// Finds the context actions of this assembly that can run on objects of a type.
	/// </summary>
	internal static class ObjectContextActionProvider
	{
		private static readonly Lazy<Type[]> actionTypes = new Lazy<Type[]>(() =>
			typeof(ObjectContextAction).Assembly.GetTypes()
				.Where(t => !t.IsAbstract && !t.ContainsGenericParameters && typeof(ObjectContextAction).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
				.ToArray());

		public static IEnumerable<ObjectContextAction> GetActions<T>() =>
			actionTypes.Value
				.Select(t => (ObjectContextAction)Activator.CreateInstance(t))
				.Where(a => a.ObjectType.IsAssignableFrom(typeof(T)))
				.ToArray();
	}
}
