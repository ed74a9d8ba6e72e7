/*
 * Builds one lazily created, shared instance per manager subclass, fills its constructor with
 * repositories, and runs licence checks for the subclass's required modules before every access.
 */
using System;
using System.Linq;

using Telrovik.Repository;
using Telrovik.BusinessObjects;

namespace Telrovik.BusinessLogicLayer
{
	public abstract class Manager<T> : Manager where T : Manager<T> {

		public static T Instance {
			get {
				// The licence modules that the manager class requires are checked on every use.
				foreach (var module in requiredModules) License.LicenseManager.OnMethodEntry(module);
				return lazy.Value;
			}
		}

		/// <summary>
		/// Read once per T, including inherited attributes; an empty array means no licence check
		/// runs.
		/// </summary>
		static readonly Telrovik.Shared.RequiredModuleAttribute[] requiredModules =
			(Telrovik.Shared.RequiredModuleAttribute[])typeof(T).GetCustomAttributes(typeof(Telrovik.Shared.RequiredModuleAttribute), true);

		/// <summary>
		/// Lazy runs CreateManager at most once, on the first Instance access after the licence
		/// checks pass.
		/// </summary>
		static readonly Lazy<T> lazy = new Lazy<T>(CreateManager);

		static T CreateManager() {
			var repositoryProvider = new RepositoryProvider();

			var type = typeof(T);

			// A descending sort on a boolean puts a constructor marked SingletonConstructor first;
			// otherwise the first public constructor is taken.
			object[] parameters = typeof(T).GetConstructors()
				.OrderByDescending(c => c.GetCustomAttributes(true).OfType<SingletonConstructorAttribute>().Any())
				.First()
				.GetParameters()
				.Select(p => repositoryProvider.CreateRepository(p.ParameterType))
				.ToArray();

			return (T)Activator.CreateInstance(type, parameters);
		}
	}

	public abstract class Manager {

		[AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false)]
		internal sealed class SingletonConstructorAttribute : Attribute {
		}

		AutoMapper.IMapper mapper;
		protected AutoMapper.IMapper Mapper {
			get {
				// Obtained from the factory on first use, then cached for this instance.
				return this.mapper ?? (this.mapper = Telrovik.BusinessLogicLayer.Mapper.MapperFactory.Instance.GetMapper());
			}
		}
	}
}
