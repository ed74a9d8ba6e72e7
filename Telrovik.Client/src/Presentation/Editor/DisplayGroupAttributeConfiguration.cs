using System;

namespace Telrovik.Client.Presentation.Editor {
	internal class DisplayGroupAttributeConfiguration {

		/// <summary>
		/// An optional message for the group display.
		/// </summary>
		public string Message { get; set; }

		/// <summary>
		/// Defaults to never read-only, so a fresh config can be evaluated without a null check.
		/// </summary>
		public Func<object, bool> ReadOnlyCondition { get; set; } = _ => false;

		/// <summary>
		/// Creates an empty config.
		/// </summary>
		public DisplayGroupAttributeConfiguration() { }

		/// <summary>
		/// Creates a clone of the given configuration.
		/// </summary>
		/// <param name="configuration"></param>
		private DisplayGroupAttributeConfiguration(DisplayGroupAttributeConfiguration configuration) {
			// The condition delegate is shared with the source, not copied.
			this.ReadOnlyCondition = configuration.ReadOnlyCondition;
			this.Message = configuration.Message;
		}

	}

}
