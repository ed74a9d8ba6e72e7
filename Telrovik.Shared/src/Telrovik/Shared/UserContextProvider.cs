/*
 * Lazily creates one shared instance that uses MEF to import every exported IUserContextProvider
 * from the application catalog. It keeps the provider with the highest ImportPriority as Current.
 */
namespace Telrovik.Shared
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.Linq;
    using System.Reflection;
    using Telrovik.Utils.MEF;


    public class UserContextProvider
    {
        private UserContextProvider()
        {
            var catalog = new ApplicationCatalog();
            var container = new CompositionContainer(catalog);
            container.ComposeParts(this);

            // Providers without the attribute count as priority 0. OrderBy is stable, so among
            // equal priorities the last one imported wins. An empty import makes Last throw
            // InvalidOperationException.
            this.Current = this.AvailableProviders.OrderBy(p => p.GetType().GetCustomAttribute<ImportPriorityAttribute>()?.Priority ?? 0).Last();
        }

        [ImportMany(typeof(IUserContextProvider))]
        private IEnumerable<IUserContextProvider> AvailableProviders { get; set; }

        public IUserContextProvider Current { get; }

        /// <summary>
        /// Lazy's default mode runs the constructor once, even under concurrent first access.
        /// </summary>
        private static readonly Lazy<UserContextProvider> lazy = new Lazy<UserContextProvider>(() => new UserContextProvider());

        public static UserContextProvider Instance => lazy.Value;
    }
}
