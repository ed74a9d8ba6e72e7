using System;
using System.Windows.Controls;
using Telrovik.BusinessObjects.Common;

namespace Telrovik.Client.Presentation.Editor.ControlItems
{
	/// <summary>
	/// Fluent API class to configure a <see cref="ControlItemsGenerator{TDto}"/> display group.
	/// </summary>
	/// <typeparam name="TDto">The type of the dto.</typeparam>
	internal class DisplayGroupConfiguration<TDto> where TDto: Dto
	{
		/// <summary>
		/// Settings are kept in the generator's dictionary under the group name, so every
		/// configuration for one name shares a single entry.
		/// </summary>
		private readonly ControlItemsGenerator generator;
		private readonly string groupName;

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayGroupConfiguration{TDto}"/> class.
		/// </summary>
		public DisplayGroupConfiguration(ControlItemsGenerator generator, string groupName)
		{
			this.generator = generator;
			this.groupName = groupName;

			// An existing entry is reused, so a repeated call for the same group keeps the
			// settings made earlier.
			if (!generator.DisplayGroupConfigurations.ContainsKey(groupName))
			{
				generator.DisplayGroupConfigurations[groupName] = new DisplayGroupAttributeConfiguration();
			}
		}

		private DisplayGroupAttributeConfiguration Configuration => this.generator.DisplayGroupConfigurations[this.groupName];

		/// <summary>
		/// Starts the display group configuration.
		/// </summary>
		/// <param name="generator">The generator.</param>
		/// <param name="groupName">Name of the group.</param>
		/// <returns>DisplayGroupConfiguration.</returns>
		public static DisplayGroupConfiguration<TDto> ForDisplayGroup(ControlItemsGenerator generator, string groupName)
		{
			return new DisplayGroupConfiguration<TDto>(generator, groupName);
		}

		/// <summary>
		/// Configures a condition in which the display group should be read only.
		/// </summary>
		/// <param name="condition">The condition.</param>
		public DisplayGroupConfiguration<TDto> ReadOnlyWhen(Func<TDto, bool> condition, string message = null)
		{
			// The condition is wrapped to take an untyped object; a source object that is not a
			// TDto will fail the cast when the condition runs.
			this.Configuration.ReadOnlyCondition = o => condition((TDto)o);
			// Each call replaces both the condition and the message, so only the last call takes
			// effect.
			this.Configuration.Message = message;
			return this;
		}
	}
}
