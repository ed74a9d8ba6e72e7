/*
 * Lists the four value kinds an attribute's DataType can take.
 */
namespace weldavik.Common.D3.Domain {
    public enum DataType {
        Character,
        Date,
        Numeric,
        Money
    }
}
