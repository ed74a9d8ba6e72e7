/*
 * The four states a document or version can be in.
 */
namespace weldavik.Common.D3.Domain {
    public enum DocumentStatus {
        Processing,
        Release,
        Verification,
        Archive
    }
}
