/*
 * Supplies a fixed list of assemblies, each reached through typeof(SomeType).Assembly. They come
 * from the project's own libraries and from packages such as AutoMapper, LinqKit, Newtonsoft.Json,
 * Oracle.ManagedDataAccess and Crystal Reports. Naming a type forces a compile-time reference to
 * its assembly, and at run time it yields the Assembly object that holds that type.
 */
using System.Diagnostics;
using System.Reflection;
using Telrovik.Utils;

/// <summary>
/// Gives the debugger the fixed text BusinessLogicLayer for this class.
/// </summary>
[DebuggerDisplay("BusinessLogicLayer")]
public static class CauldronInterceptionHelper
{
	/// <summary>
	/// Builds a new array on each call, so a caller can change the returned array without affecting
	/// later calls; entries keep the listed order.
	/// </summary>
	public static Assembly[] GetReferencedAssemblies()
	{
		// Entries are not deduplicated, so an assembly that holds two listed types appears twice.
		// Every listed assembly must be loadable when this runs, and none is optional. To add a
		// library, add one representative type from it.
		var list = new Assembly[]
		{
			typeof(Telrovik.Repository.AccessControlListHelper).Assembly,
			typeof(Telrovik.DataModels.Extensions).Assembly,
			typeof(Telrovik.Shared.Fraction).Assembly,
			typeof(Telrovik.Utils.AssemblyUtils).Assembly,
			typeof(FastMember.MemberSet).Assembly,
			typeof(DelegateDecompiler.ComputedAttribute).Assembly,
			typeof(Mono.Reflection.BackingFieldResolver).Assembly,
			typeof(Telrovik.DataAccessLayer.CoreContext).Assembly,
			typeof(LinqKit.ExpandableAttribute).Assembly,
			typeof(AutoMapper.AdvancedConfiguration).Assembly,
			typeof(Telrovik.BusinessObjects.Staff.FunctionAllocationDto).Assembly,
			typeof(Serialize.Linq.ExpressionContext).Assembly,
			typeof(Telrovik.Reporting.ReportCreator).Assembly,
			typeof(CrystalDecisions.Shared.AdornmentRender).Assembly,
			typeof(Telrovik.ReportingDataSource.ObjectPropertyAdapter).Assembly,
			typeof(Telrovik.Finance.ExchangeRateProvider).Assembly,
			typeof(Telrovik.Archives.Windream.PDDBEnum).Assembly,
			typeof(AutoMapper.Mappers.EquivalentExpressionAddRemoveCollectionMapper).Assembly,
			typeof(AutoMapper.Mappers.ExpressionMapper).Assembly,
			typeof(AutoMapper.EntityFramework.Extensions).Assembly,
			typeof(AutoMapper.EntityFrameworkExtensions).Assembly,
			typeof(Cauldron.Interception.AssignMethodAttribute).Assembly,
			typeof(DelegateDecompiler.EntityFramework.DecompileExtensions).Assembly,
			typeof(LinqKit.Extensions).Assembly,
			typeof(weldavik.Common.D3.Remote.ApiCall).Assembly,
			typeof(DotCMIS.Binding.AbstractAuthenticationProvider).Assembly,
			typeof(Newtonsoft.Json.DefaultJsonNameTable).Assembly,
			typeof(Fasterflect.MemberGetter).Assembly,
			typeof(Z.BulkOperations.AuditEntry).Assembly,
			typeof(Oracle.ManagedDataAccess.Types.OracleBFile).Assembly,
			typeof(CrystalDecisions.CrystalReports.Engine.EngineObjectBase).Assembly,
			typeof(CrystalDecisions.ReportSource.LocalReportSourceBase).Assembly,
			typeof(Z.EntityFramework.Plus.DbContextExtensions).Assembly,
			typeof(CrystalDecisions.ReportAppServer.Controllers._ISCRConnectionDirManagerEvents_OnDirectoryStructureChangedEventHandler).Assembly,
			typeof(CrystalDecisions.ReportAppServer.DataDefModel.DataDefinitionClass).Assembly,
			typeof(CrystalDecisions.ReportAppServer.ClientDoc._ISCDClientDocumentEvents_PreClosingEventHandler).Assembly,
			typeof(CrystalDecisions.ReportAppServer.ReportDefModel.SortInfoClass).Assembly,
			typeof(CrystalDecisions.ReportAppServer.CommLayer.CommunicationAdapterFactoryClass).Assembly,
			typeof(CrystalDecisions.ReportAppServer.DataSetConversion.AdoNetDataSetWrapper).Assembly,
			typeof(CrystalDecisions.ReportAppServer.Prompting.DiscreteValueClass).Assembly,
			typeof(CrystalDecisions.ReportAppServer.XmlSerialize.XmlSerializerClass).Assembly,
			typeof(CrystalDecisions.ReportAppServer.CubeDefModel.CubeViewDocumentClass).Assembly,
			typeof(CrystalDecisions.ReportAppServer.CommonObjectModel.ByteArrayClass).Assembly,
			typeof(CrystalDecisions.ReportAppServer.ObjectFactory.ObjectFactoryClass).Assembly,
			typeof(Z.Expressions.EvalContext).Assembly,
			typeof(CrystalDecisions.ReportAppServer.CommonControls._CrystalGridEvents_RequestDeferredValueEventHandler).Assembly,
			typeof(stdole.GUID).Assembly,

		};

		return list;
	}
}
