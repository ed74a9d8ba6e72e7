/*
 * Invoice document type; adds nothing to its base class.
 */
namespace Telrovik.Archives.Windream
{
	public class WindreamRechnungDocumentType : WindreamBelegDocumentType
	{

	}
}
