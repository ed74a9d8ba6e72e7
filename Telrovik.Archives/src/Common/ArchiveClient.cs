/*
 * Base for archive clients bound to one configuration type. Subclasses must implement the data,
 * import, Deserialize and Freeze members. GetRechnungen, Serialize, TryGetArchiveData and
 * GetRechnungConfiguration throw NotSupportedException unless a subclass overrides them. The
 * configuration is passed once to the constructor and is read-only for subclasses.
 */
using System;
using System.Collections.Generic;
using Telrovik.BusinessObjects.Archive;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Rechnung;

namespace Telrovik.Archives.Common
{
    /// <summary>
    /// ArchiveUtils finds implementations by their direct base being this generic type, with T
    /// matched exactly to the configuration's runtime type.
    /// </summary>
    public abstract class ArchiveClient<T> : IArchive where T : ArchiveConfiguration
    {
        protected T Configuration { get; }

        protected ArchiveClient(T configuration)
        {
            Configuration = configuration;
        }

        public abstract ArchiveData GetData(Istbuchung buchung);

        public abstract void SetData(Rechnung rechnung);

        public abstract void ImportRechnungslauf(Rechnung rechnung, String path);

        public abstract ArchiveData Deserialize(Object value);

        public abstract void Freeze(ArchiveData data, String comment);

        public virtual IEnumerable<ImportRechnung> GetRechnungen(DateTime since) => throw new NotSupportedException();

        public virtual object Serialize(ArchiveData data) => throw new NotSupportedException();

        /// <summary>
        /// If a subclass does not override this, it throws rather than returning false, so callers
        /// cannot use it to test whether a client supports the lookup.
        /// </summary>
        public virtual bool TryGetArchiveData(Rechnung rechnung, out ArchiveData data) => throw new NotSupportedException();

        public virtual ArchiveRechnungConfigurationData GetRechnungConfiguration() => throw new NotSupportedException();
    }
}
