/*
 * Data-contract serialization writes the EnumMember values instead of the member names; Male is 0,
 * the default.
 */
using System.Runtime.Serialization;
namespace Telrovik.DataModels.Staff
{
    [DataContract]
    public enum Sex
    {
        [EnumMember(Value = "männlich")]
        Male,
        [EnumMember(Value = "weiblich")]
        Female
    }
}
