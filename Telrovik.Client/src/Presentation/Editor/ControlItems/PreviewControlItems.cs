using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
	/// <summary>
	/// Registers a control as the preview shown for objects of a type, e.g. a chart of a curve.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	internal sealed class PreviewControlAttribute : Attribute
	{
		public PreviewControlAttribute(Type objectType)
		{
			ObjectType = objectType;
		}

		public Type ObjectType { get; }
	}

	/// <summary>
	/// Field showing the preview control registered for the object's type; the control's data
	/// context is the object.
	/// </summary>
	internal class PreviewControlItem : ControlItem
	{
		private static readonly Lazy<(Type Control, Type Object)[]> previewControls = new Lazy<(Type, Type)[]>(() =>
			typeof(PreviewControlItem).Assembly.GetTypes()
				.SelectMany(t => t.GetCustomAttributes<PreviewControlAttribute>().Select(a => (t, a.ObjectType)))
				.ToArray());

		public PreviewControlItem(object sourceObject)
			: base(sourceObject, null, null, null)
		{
			ControlType = GetControlType(sourceObject?.GetType());
		}

		/// <summary>
		/// The type of the preview control, created by the view.
		/// </summary>
		public Type ControlType { get; }

		public override bool IsValueEmpty => false;

		public static bool HasPreview(object obj) => GetControlType(obj?.GetType()) != null;

		private static Type GetControlType(Type objectType) =>
			objectType == null ? null : previewControls.Value.FirstOrDefault(p => p.Object.IsAssignableFrom(objectType)).Control;
	}

	/// <summary>
	/// Field showing the icon a property names (a resource key).
	/// </summary>
	internal class IconItem : ControlItem
	{
		public IconItem(object sourceObject, string property)
			: base(sourceObject, property, sourceObject?.GetType().GetProperty(property)?.GetCustomAttribute<DisplayAttribute>(), null)
		{
		}
	}

	/// <summary>
	/// The line under the header of a preview telling what is selected, e.g. "3 Rechnungen".
	/// </summary>
	internal class PreviewSubHeaderItem : ControlItem
	{
		private string prefix;

		public PreviewSubHeaderItem(string text)
			: base(null, null, null, null)
		{
			Text = text;
		}

		public string Text { get; }

		/// <summary>
		/// Text put in front of the sub header.
		/// </summary>
		public string Prefix
		{
			get => prefix;
			set
			{
				if (prefix == value)
					return;
				prefix = value;
				OnPropertyChanged(nameof(Prefix));
			}
		}

		public override bool IsValueEmpty => string.IsNullOrEmpty(Text) && string.IsNullOrEmpty(Prefix);
	}
}
