// Stand-in for the enumerations of the windream COM library WINDREAMLib (members in use only).
namespace WINDREAMLib
{
    public enum WMEntity
    {
        WMEntityDocument = 1,
        WMEntityFolder = 2,
        WMEntityObjectType = 10,
        WMEntityAttribute = 11,
    }

    public enum WMSearchOperator
    {
        WMSearchOperatorEqual = 1,
        WMSearchOperatorGreater = 3,
        WMSearchOperatorGreaterEqual = 4,
        WMSearchOperatorLesser = 5,
    }

    public enum WMSearchRelation
    {
        WMSearchRelationUndefined = 0,
        WMSearchRelationAnd = 1,
    }

    public enum WMObjectVariableValueType
    {
        WMObjectVariableValueTypeString = 1,
        WMObjectVariableValueTypeInteger = 2,
        WMObjectVariableValueTypeFloat = 3,
        WMObjectVariableValueTypeBoolean = 4,
        WMObjectVariableValueTypeDate = 5,
        WMObjectVariableValueTypeFixedPoint = 6,
        WMObjectVariableValueTypeTimeStamp = 7,
        WMObjectVariableValueTypeCurrency = 8,
        WMObjectVariableValueTypeTime = 9,
        WMObjectVariableValueTypeInt64 = 10,
    }

    public enum WMObjectStreamOpenMode
    {
        WMObjectStreamOpenModeRead = 1,
        WMObjectStreamOpenModeReadWrite = 2,
    }
}
