/*
 * Names the case conversion applied to an attribute: none, upper or lower.
 */
namespace weldavik.Common.D3.Domain {
    public enum AttributeConversion {
        None, Uppercase, Lowercase,
    }
}
