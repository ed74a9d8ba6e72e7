/*
 * MEF export under the contract name "RepositoryProvider" that records which entity type a
 * repository class serves. A class may carry several.
 */
using System;
using System.ComponentModel.Composition;

namespace Telrovik.Repository
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public class ProvidedRepositoryAttribute : ExportAttribute
	{
		public ProvidedRepositoryAttribute(Type entityType) : base("RepositoryProvider")
		{
			EntityType = entityType ?? throw new ArgumentNullException(nameof(entityType));
		}

		public Type EntityType { get; }

		public bool IsMatch(Type checkType)
		{
			if (checkType == null)
				throw new ArgumentNullException(nameof(checkType));

			// Matches the declared type and every type derived from it or implementing it.
			return EntityType.IsAssignableFrom(checkType);
		}
	}
}
