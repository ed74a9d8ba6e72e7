/*
 * Distinguishes whether a document type describes a folder or a document.
 */
namespace weldavik.Common.D3.Domain {
    public enum DocumentTypeType {
        Folder, Document
    }
}
