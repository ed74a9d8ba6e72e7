/*
 * Keeps one lazily created provider that fetches the base objects from the server on the first
 * request and caches them. A UserChanged event clears the cache, so the next GetBaseObjects call
 * fetches the objects again for the new person. The BaseObjects holder replaces each null list in
 * the answer with an empty array, so callers can enumerate without null checks.
 */
using System;
using System.Collections.Generic;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.Client.ServiceClient;

namespace Telrovik.Client.Common
{
    /// <summary>
    /// The base objects (cost types, cost centres, cost units, projects) the current person may
    /// see, loaded once from the server and again after another person logged in.
    /// </summary>
    internal class BaseObjectsProvider
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode builds the provider only once, so the constructor
        /// subscribes to UserChanged just once.
        /// </summary>
        private static readonly Lazy<BaseObjectsProvider> current = new Lazy<BaseObjectsProvider>(() => new BaseObjectsProvider());
        private BaseObjects baseObjects;

        private BaseObjectsProvider()
        {
            // The handler only drops the cache, so the server is not called until someone asks for
            // the objects again.
            GlobalEventManager.UserChanged += (_, _) => baseObjects = null;
        }

        public static BaseObjectsProvider Current => current.Value;

        public BaseObjects GetBaseObjects()
        {
            // Null means the objects were never loaded or were cleared by a user change.
            if (baseObjects == null)
            {
                var dto = Service.Instance.Client.GetBaseObjects();
                baseObjects = new BaseObjects(dto.Kostenarten, dto.Kostenstellen, dto.Kostenträger, dto.Projekte);
            }
            return baseObjects;
        }

        internal class BaseObjects
        {
            public BaseObjects(IEnumerable<KostenartListBaseDto> kostenarten, IEnumerable<KostenstelleListBaseDto> kostenstellen,
                IEnumerable<KostenträgerListBaseDto> kostenträger, IEnumerable<ProjektListBaseDto> projekte)
            {
                // Each null list becomes an empty array, so none of the four properties is ever
                // null.
                Kostenarten = kostenarten ?? new KostenartListBaseDto[0];
                Kostenstellen = kostenstellen ?? new KostenstelleListBaseDto[0];
                Kostenträger = kostenträger ?? new KostenträgerListBaseDto[0];
                Projekte = projekte ?? new ProjektListBaseDto[0];
            }

            public IEnumerable<KostenartListBaseDto> Kostenarten { get; }

            public IEnumerable<KostenstelleListBaseDto> Kostenstellen { get; }

            public IEnumerable<KostenträgerListBaseDto> Kostenträger { get; }

            public IEnumerable<ProjektListBaseDto> Projekte { get; }
        }
    }
}
