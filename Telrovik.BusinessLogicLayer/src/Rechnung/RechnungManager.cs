/*
 * Sets up a license-gated manager for Rechnung records by taking repositories and other managers
 * through its constructor. The constructor checks the Rechnung license module first, then stores
 * the dependencies. It turns off change-data writing on the permissive Rechnung repository. It
 * then builds a workflow definition cache and shares it with a workflow navigator and a Rechnung
 * filter. Further fields hold an exception, a lock object, an import task and a disposal flag.
 */
using Telrovik.BusinessLogicLayer.Base;
using Telrovik.BusinessLogicLayer.Bridges;
using Telrovik.BusinessLogicLayer.Buchungen;
using Telrovik.BusinessLogicLayer.BusinessBaseObjects;
using Telrovik.BusinessLogicLayer.Staff;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Rechnung;
using Telrovik.Reporting;
using Telrovik.Repository;
using Telrovik.Shared;
using System;
using System.Threading.Tasks;
using System.Transactions;
using System.Web;

namespace Telrovik.BusinessLogicLayer.Rechnung
{
	[RequiredModule(LicenseModule.Rechnung)]
	public partial class RechnungManager : ObjectManager<RechnungManager>, IDisposable
	{
		/// <summary>
		/// Two repositories serve the same Rechnung type. The constructor turns off change-data
		/// writing only on the permissive one, so writes through rechnungRepository keep whatever
		/// change-data behaviour it already had.
		/// </summary>
		private readonly DataRepository<DataModels.Rechnung.Rechnung>          rechnungRepository;
		private readonly PermissiveRepository<DataModels.Rechnung.Rechnung>    permissiveRechnungRepository;
		private readonly PermissiveRepository<Prüfungsergebnis>                ergebnisRepository;
		private readonly DataRepository<Kostenart>                             kostenartRepository;
		private readonly DataRepository<Kostenstelle>                          kostenstelleRepository;
		private readonly DataRepository<Kostenträger>                          kostenträgerRepository;
		private readonly DataRepository<Projekt>                               projektRepository;
		private readonly StaffManager                                          staffManager;
		private readonly SteuerschlüsselManager                                steuerschlüsselManager;
		private readonly FiBuManager                                           fiBuManager;
		/// <summary>
		/// These three fields are not injected but built in the constructor. The cache is passed to
		/// both the navigator and the filter, so they share one set of workflow definitions.
		/// </summary>
		private readonly WorkflowDefinitionCache                               workflowDefinitionCache;
		private readonly WorkflowNavigator                                     workflowNavigator;
		private readonly RepositoryTransactionFactory                          repositoryTransactionFactory;
		private readonly RepositoryProvider                                    repositoryProvider;
		private readonly Archive.ArchiveManager                                archiveManager;
		private readonly RechnungFilter                                        rechnungFilter;
		private readonly TagManager                                            tagManager;
		private readonly EskalationManager                                     eskalationManager;
		private readonly NotificationManager                                   notificationManager;

		/// <summary>
		/// workflowDefinitionRepository is not stored as a field; it is reachable afterwards only
		/// through workflowDefinitionCache.
		/// </summary>
		public RechnungManager(
			DataRepository<DataModels.Rechnung.Rechnung> rechnungRepository,
			PermissiveRepository<DataModels.Rechnung.Rechnung> permissiveRechnungRepository,
			PermissiveRepository<Prüfungsergebnis> ergebnisRepository,
			PermissiveRepository<WorkflowDefinition> workflowDefinitionRepository,
			DataRepository<Kostenart> kostenartRepository,
			DataRepository<Kostenstelle> kostenstelleRepository,
			DataRepository<Kostenträger> kostenträgerRepository,
			DataRepository<Projekt> projektRepository,
			StaffManager staffManager,
			SteuerschlüsselManager steuerschlüsselManager,
			FiBuManager fiBuManager,
			Archive.ArchiveManager archiveManager,
			TagManager tagManager,
			RepositoryTransactionFactory repositoryTransactionFactory,
			RepositoryProvider repositoryProvider,
			EskalationManager eskalationManager,
			NotificationManager notificationManager) {
			var requiredModuleAttribute=
				new RequiredModuleAttribute(LicenseModule.Rechnung);
			// The license hook runs with the same module as the class attribute, before any
			// dependency is assigned.
			License.LicenseManager.OnMethodEntry(requiredModuleAttribute);

			this.rechnungRepository      = rechnungRepository;
			this.permissiveRechnungRepository =
				permissiveRechnungRepository;
			permissiveRechnungRepository.WriteChangeData = false; // don't write change data on this one!!!
			this.ergebnisRepository          = ergebnisRepository;
			this.kostenartRepository         = kostenartRepository;
			this.kostenstelleRepository      = kostenstelleRepository;
			this.kostenträgerRepository      = kostenträgerRepository;
			this.projektRepository           = projektRepository;
			this.staffManager                = staffManager;
			this.steuerschlüsselManager      = steuerschlüsselManager;
			this.fiBuManager                 = fiBuManager;
			this.archiveManager              = archiveManager;
			this.repositoryTransactionFactory= repositoryTransactionFactory;
			this.repositoryProvider          = repositoryProvider;
			this.tagManager                  = tagManager;
			this.eskalationManager           = eskalationManager;
			this.notificationManager         = notificationManager;


			// The cache must be created first, because the navigator and the filter both take it
			// as an argument; reordering these steps would pass them a null cache.
			workflowDefinitionCache = 
				new WorkflowDefinitionCache(workflowDefinitionRepository);
			// The navigator reads results through the same ergebnisRepository instance that this
			// manager stores.
			workflowNavigator       = 
				new WorkflowNavigator(workflowDefinitionCache, ergebnisRepository);
			rechnungFilter = 
				new RechnungFilter(workflowDefinitionCache, archiveManager );
		}

		/// <summary>
		/// None of these fields has an initializer, so lastException, lockObject and importTask all
		/// start as null until some code assigns them.
		/// </summary>
		private System.Exception  lastException ;
		private object            lockObject ;
		private System.Threading.Tasks.Task importTask;

		#region IDisposable Support

		/// <summary>
		/// disposedValue starts as false, the default for bool.
		/// </summary>
		private bool disposedValue ;
		#endregion
	}
}
