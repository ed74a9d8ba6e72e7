/*
 * Immutable pairing of a property name with its display name, plus a CannotSetValue flag that
 * defaults to false.
 */
namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Import {
	internal class ImportProperty {
		public ImportProperty(string propertyName, string displayName, bool cannotSetValue = false) {
			this.PropertyName = propertyName;
			this.DisplayName = displayName;
			this.CannotSetValue = cannotSetValue;
		}

		public string PropertyName { get; }
		public string DisplayName { get; }
		public bool CannotSetValue { get; }
	}
}
