/*
 * Prefix matches Belegnummern; a null prefix marks the fallback type.
 */
namespace Telrovik.Archives.Common
{
    internal interface IBelegDocumentType
    {
        string Prefix { get; }
    }
}
