/*
 * Carries no members beyond a parameterless constructor.
 */
namespace weldavik.Common.D3.Domain {
    public class DocumentPermissions {
        public DocumentPermissions () {
        }
    }
}
