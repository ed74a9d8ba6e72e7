/*
 * Gives callers access to an archive for booking records. GetData reloads an Istbuchung by id
 * through the repository and asks the archive for its data, and GetDocument streams stored
 * documents by token. The constructor with the singleton attribute reads Archive.config from the
 * bin directory and creates its own DocumentStore, which only Dispose on that path releases.
 */
using System;
using System.IO;

using Telrovik.BusinessObjects.Archive;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.Archives.Common;
using Telrovik.Archives.Store;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Utils;
using Telrovik.Repository;

namespace Telrovik.BusinessLogicLayer.Archive {
	public class ArchiveManager : Manager<ArchiveManager>, IDisposable {

		protected static readonly string configurationPath = Path.Combine( PathUtils.BinDirectory, "Archive.config" );

		private readonly DocumentStore documentStore;
		private readonly DataRepository<Istbuchung> istbuchungRepository;
		/// <summary>
		/// Set only by the one-argument constructor, so a store passed in by a caller is never
		/// disposed here.
		/// </summary>
		private readonly bool isDocumentStoreSelfInitialized;

		private bool disposedValue;

		public ArchiveManager( ArchiveConfiguration configuration, DocumentStore documentStore, DataRepository<Istbuchung> istbuchungRepository ) {
			this.documentStore = documentStore;
			Archive = ArchiveUtils.GetArchive( configuration, documentStore: documentStore );
			this.istbuchungRepository = istbuchungRepository;
		}

		[Manager.SingletonConstructor]
		public ArchiveManager( DataRepository<Istbuchung> istbuchungRepository )
			: this( GetConfiguration(), new DocumentStore(), istbuchungRepository ) {
			isDocumentStoreSelfInitialized = true;
		}

		internal IArchive Archive { get; }

		public ArchiveData GetData( IstbuchungDto buchung ) {
			// Only the DTO's Id is read. An Id the repository does not find raises
			// EntityNotFoundException instead of passing null to the archive.
			var istbuchung = istbuchungRepository.Get( buchung.Id );
			if ( istbuchung == null ) {
				throw new EntityNotFoundException( typeof( IstbuchungDto ), buchung.Id );
			}
			return Archive.GetData( istbuchung );
		}

		/// <summary>
		/// The configuration the invoice agents read from the archive before they import. IArchive
		/// does not declare it; every archive gets it from ArchiveClient&lt;T&gt;.
		/// </summary>
		public ArchiveRechnungConfigurationData GetRechnungConfiguration( ) => Archive.GetRechnungConfiguration();

		private static ArchiveConfiguration GetConfiguration( ) {
			// Construction through the one-argument constructor fails here when Archive.config is
			// absent.
			if ( !IsConfigured ) {
				throw new FileNotFoundException( "Es existiert keine Archivkonfiguration." );
			}
			return ArchiveConfiguration.GetConfiguration(configurationPath);
		}
		public Stream GetDocument(Guid token ) {
			try {
				return documentStore.GetDocument( token );
			}
			catch(System.Security.SecurityException e ) {
				throw new TelrovikSecurityException(e.Message);
			}
		}

		public static bool IsConfigured => File.Exists( configurationPath );

		protected virtual void Dispose( bool disposing ) {
			// Repeated Dispose calls do nothing, so the store is disposed at most once.
			if(!disposedValue ) {
				if( disposing && isDocumentStoreSelfInitialized ) {
					documentStore.Dispose();
				}
				disposedValue = true;
			}
		}

		public void Dispose( ) {
			Dispose( true );
			GC.SuppressFinalize( this );
		}
	}
}
