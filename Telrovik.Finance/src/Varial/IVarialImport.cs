using System.ServiceModel;

namespace Telrovik.Finance.Varial
{
	/// <summary>
	/// The import web service of Varial; it takes one serialized transaction per call.
	/// </summary>
	[ServiceContract]
	public interface IVarialImport
	{
		[OperationContract]
		void ImportData(string data);
	}
}
