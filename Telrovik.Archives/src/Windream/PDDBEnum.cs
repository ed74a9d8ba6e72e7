/*
 * Gathers, as public compile-time constants, the strings and numbers a data-access layer works
 * with: table names, column names per table, relation names, setting and system-info keys,
 * history-action and event strings, ##-wrapped value tokens, control command names, and integer
 * positions for fixed-size record layouts. The class has no methods and no mutable state, so no
 * call order applies and callers read the values directly. Many constants resolve to the same
 * string and act as aliases of one another. C# copies const values into every referencing assembly
 * at build time, so a changed value reaches other assemblies only after they are rebuilt.
 */
using System;
namespace Telrovik.Archives.Windream
{
    /// <summary>
    /// declaration of windream-Enum for all c# files
    /// </summary>
    public class PDDBEnum
    {
        #region Object stores, root folder, indexes, etc.

        /// <summary>
        /// Value of DBID / UDWID iof Users and groups
        /// </summary>
        public const Int32 MINUSERIDVALUE = 1000000;
        /// <summary>
        /// objectstore path delimiter
        /// </summary>
        public const string OBJECTSTORE_DELIMITER = "/";
        /// <summary>
        /// MAXGETVALUESROWCOUNT is supplied in case the user did not define a value, and it is the biggest value retured by a GetValues()
        /// Without this optimization, TCOM proxy will allocate a huge buffer to create an array of such size.
        /// remarks: changed to 10000 for v2 fileaudit event query 
        /// </summary>
        public const Int32 MAXGETVALUESROWCOUNT = 10000;
        #endregion Object stores, root folder, indexes, etc.


        #region Tables
        #region  Tables - Main tables
        /// <summary>
        /// TABLE_Main, TABLE_Document and TABLE_Folder all resolve to "BaseAttributes", so
        /// documents and folders share one table and code that picks a table by entity kind gets
        /// the same name for all three. A C# switch cannot list two of these as separate case
        /// labels, because equal constant strings are duplicate labels and fail to compile; branch
        /// on the entity kind instead of on the table name.
        /// </summary>
        public const string TABLE_Main = "BaseAttributes";
        /// <summary>
        /// The WM-prefixed catalog table and the plain "Catalog" table are two different names;
        /// only the plain one shares its stem with the COL_Catalog_* column group further down.
        /// </summary>
        public const string TABLE_WMEntity = "WMCatalog";
        public const string TABLE_Entity = "Catalog";
        /// <summary>
        /// TABLE_WMMenu has the same value as TABLE_MenuItem and TABLE_SubMenu further down, so
        /// menu items and sub-menus are rows of one "WMMenu" table.
        /// </summary>
        public const string TABLE_WMMenu = "WMMenu";
        public const string TABLE_Document = "BaseAttributes";
        public const string TABLE_Folder = "BaseAttributes";
        /// <summary>
        /// The table value is spelled "FullText" with a capital T, while the related identifiers
        /// say "Fulltext"; the string value is what callers receive, so keep its casing exactly as
        /// written.
        /// </summary>
        public const string TABLE_Fulltext = "FullText";
        public const string TABLE_HistoryEntry = "HistoryEntry";
        /// <summary>
        /// Each TABLE_TTS* value is the matching main table name with a "TTS_" prefix:
        /// BaseAttributes, FullText, HistoryEntry, AccessRight, Vector, BaseProperty and Signature
        /// all reappear that way, and TTSDocument and TTSFolder again share one table. The TTS
        /// column groups below repeat the main groups' column values, so every column named for a
        /// main table is also named for its TTS twin.
        /// </summary>
        public const string TABLE_TTSDocument = "TTS_BaseAttributes";
        public const string TABLE_TTSFolder = "TTS_BaseAttributes";
        public const string TABLE_TTSFulltext = "TTS_FullText";
        public const string TABLE_TTSHistoryEntry = "TTS_HistoryEntry";
        public const string TABLE_TTSAccessRight = "TTS_AccessRight";
        public const string TABLE_TTSVector = "TTS_Vector";
        public const string TABLE_TTSBaseProperty = "TTS_BaseProperty";
        public const string TABLE_TTSSignature = "TTS_Signature";
        /// <summary>
        /// Attribute and ObjectType are separate tables and ObjectTypeAttribute sits between them:
        /// its column group carries both the dwObjectTypeID/dwObjectTypeDBID pair and the
        /// dwAttrID/dwAttrDBID pair.
        /// </summary>
        public const string TABLE_Attribute = "Attribute";
        public const string TABLE_ObjectType = "ObjectType";
        public const string TABLE_ObjectTypeAttribute = "ObjectTypeAttribute";
        public const string TABLE_TabPage = "TabPage";
        public const string TABLE_AttributeViewInfo = "AttributeViewInfo";
        /// <summary>
        /// ChoiceListItem rows name their list through dwChoiceListID and dwChoiceListDBID, the
        /// same two column names ChoiceList uses as its own key.
        /// </summary>
        public const string TABLE_ChoiceListItem = "ChoiceListItem";
        public const string TABLE_ChoiceList = "ChoiceList";
        /// <summary>
        /// The identifier says Settings, but the table value is the singular "Setting"; take the
        /// constant rather than deriving a name from the identifier.
        /// </summary>
        public const string TABLE_Settings = "Setting";
        /// <summary>
        /// TABLE_User resolves to "UserInfo", not "User"; its columns are the COL_User_* group,
        /// keyed by dwUserID and dwUserDBID.
        /// </summary>
        public const string TABLE_User = "UserInfo";
        public const string TABLE_LockInfo = "LockInfo";
        public const string TABLE_ObjectStore = "ObjectStore";
        /// <summary>
        /// UserGroup's columns name a dwUserOrGroupID pair and a dwGroupID pair, one for each side
        /// of a membership row, and nothing else beyond the shared key, catalog, change-count and
        /// flags columns.
        /// </summary>
        public const string TABLE_UserGroup = "UserGroup";
        /// <summary>
        /// TABLE_GroupInfo and TABLE_Groups, declared further down, both resolve to "GroupInfo";
        /// the COL_Groups_* set is a subset of COL_GroupInfo_*, lacking only the NT group id, NT
        /// domain and mail address columns.
        /// </summary>
        public const string TABLE_GroupInfo = "GroupInfo";
        /// <summary>
        /// AccessRight rows carry an object pair (dwObjectID/dwObjectDBID), a user-or-group pair, a
        /// dwReferenceCatalogID and the dwAccessRight value itself, so one row relates one object
        /// to one user or group.
        /// </summary>
        public const string TABLE_AccessRight = "AccessRight";
        /// <summary>
        /// AccessListItem refers to its list by dwAccessListID/dwAccessListDBID, and the Document
        /// and Folder groups carry that same pair, so both kinds of row name an access list with
        /// identical column names.
        /// </summary>
        public const string TABLE_AccessList = "AccessList";
        public const string TABLE_AccessListItem = "AccessListItem";
        public const string TABLE_UserOrGroup = "UserOrGroup";
        /// <summary>
        /// Vector rows carry a dwColumn and dwRow position next to a document pair and an attribute
        /// pair, plus five value columns, one each for string, integer, decimal, boolean and float
        /// values.
        /// </summary>
        public const string TABLE_Vector = "Vector";
        /// <summary>
        /// AttributeDefaultInfo uses the same dwColumn, dwRow and five value column names as
        /// Vector, but hangs them on an object-type attribute pair instead of a document pair.
        /// </summary>
        public const string TABLE_AttributeDefaultInfo = "AttributeDefaultInfo";
        public const string TABLE_DomainInfo = "DomainInfo";
        public const string TABLE_UserProperty = "UserProperty";
        /// <summary>
        /// Language and WMLanguage are two table names; only Language has a column group here, and
        /// Translation rows point to it by dwLanguageID/dwLanguageDBID.
        /// </summary>
        public const string TABLE_Language = "Language";
        public const string TABLE_WMLanguage = "WMLanguage";
        public const string TABLE_Translation = "Translation";
        /// <summary>
        /// CustomData is a wide row of numbered slots: nine integer, nine string, five date and
        /// five boolean columns, plus one full-text and one timestamp column, next to szKey and
        /// dwCustomerID. Each slot has its own constant, so adding a slot means adding a constant
        /// with the next number.
        /// </summary>
        public const string TABLE_CustomData = "CustomData";
        /// <summary>
        /// CopyAccessRight and AdminAccessRight have the same shape as AccessRight, but their
        /// ObjectID/ObjectDBID constants resolve to dwObjectTypeID/dwObjectTypeDBID, not to the
        /// dwObjectID column that AccessRight uses; don't assume COL_X_ObjectID equals
        /// COL_Global_ObjectID.
        /// </summary>
        public const string TABLE_CopyAccessRight = "CopyAccessRight";
        public const string TABLE_AdminAccessRight = "AdminAccessRight";

        #endregion  Tables  - Main tables


        #region Tables - Manager Process
        /// <summary>
        /// The event table is "WMEvent", and the columns that refer to it, in Event, EventLog and
        /// Subscription as well as COL_Global_EventID, carry the same prefix as
        /// dwWMEventID/dwWMEventDBID rather than a plain dwEventID.
        /// </summary>
        public const string TABLE_Event = "WMEvent";
        /// <summary>
        /// EventLog and Subscription both name an event through the dwWMEvent pair and a path
        /// through szPath, and both resolve their ObjectID constants to the object-type columns, as
        /// CopyAccessRight does.
        /// </summary>
        public const string TABLE_EventLog = "EventLog";
        public const string TABLE_Subscription = "Subscription";
        /// <summary>
        /// BaseProperty and Signature sit in this group but, like the main tables, also have TTS_
        /// twins declared above.
        /// </summary>
        public const string TABLE_BaseProperty = "BaseProperty";
        public const string TABLE_Signature = "Signature";
        #endregion


        #region Tables - MenuItem
        /// <summary>
        /// Both menu identifiers resolve to "WMMenu", matching TABLE_WMMenu; nesting is expressed
        /// in that same table through dwParentID/dwParentDBID, and each row also has dwValueOrdNr,
        /// the column ChoiceListItem reuses as its row.
        /// </summary>
        public const string TABLE_MenuItem = "WMMenu";
        public const string TABLE_SubMenu = "WMMenu";
        #endregion


        #region Tables - WMServer
        /// <summary>
        /// WMServer rows describe a server by name, service names, a TCP port, a drive letter, a
        /// UNC prefix, a mapped sub-directory, a modules column, a licence key and a comment.
        /// </summary>
        public const string TABLE_WMServer = "WMServer";
        #endregion


        #region Tables -  Exchange Server
        /// <summary>
        /// These five tables share a "WMEx" prefix, but only Task and RuleFilter carry it in their
        /// own key columns (dwWMExTaskID, dwWMExRuleFilterID); Job, Rule and Filter are keyed by
        /// dwJobID, dwRuleID and dwFilterID. Take key names from the COL_ constants, not from the
        /// table name.
        /// </summary>
        public const string TABLE_Job = "WMExJob";
        public const string TABLE_Rule = "WMExRule";
        public const string TABLE_Task = "WMExTask";
        public const string TABLE_Filter = "WMExFilter";
        /// <summary>
        /// RuleFilter holds both the rule pair and the filter pair plus dwOperator, so the operator
        /// belongs to the link row rather than to either the rule or the filter.
        /// </summary>
        public const string TABLE_RuleFilter = "WMExRuleFilter";
        #endregion
        #endregion  Tables



        #region Columns, Relations, Settings
        #region Columns

        /// <summary>
        /// The COL_Global_* names are columns that recur across tables, so one constant can
        /// address, for example, the catalog id in any table; every entity group below resolves its
        /// CatalogID constant to this same "dwCatalogID" string.
        /// </summary>
        public const string COL_Global_CatalogID = "dwCatalogID";
        /// <summary>
        /// dwChangeCount is listed in each entity group below; only Catalog adds a second counter,
        /// dwObjChangeCount.
        /// </summary>
        public const string COL_Global_ChangeCount = "dwChangeCount";
        public const string COL_Global_ScriptID = "dwScriptID";
        public const string COL_Global_ScriptDBID = "dwScriptDBID";
        public const string COL_Global_Script = "szScript";
        /// <summary>
        /// Of the entity groups, only Document, Folder and their TTS twins list all three of
        /// dwFlags, dwFlags2 and dwUserFlags; Attribute uses its own dwAttrFlags, and the object
        /// groups add a separate dwFSFlags.
        /// </summary>
        public const string COL_Global_Flags = "dwFlags";
        public const string COL_Global_Flags2 = "dwFlags2";
        public const string COL_Global_UserFlags = "dwUserFlags";
        /// <summary>
        /// The edit and archive period names also appear in ObjectType and in the Document, Folder
        /// and TTS groups; the object groups add dwEditDate and dwArchiveDate beside them, and
        /// ObjectType adds szEditPool and szArchivePool.
        /// </summary>
        public const string COL_Global_EditPeriod = "dwEditPeriod";
        public const string COL_Global_ArchivePeriod = "dwArchivePeriod";
        /// <summary>
        /// szIPAddress shows up in Settings, EventLog and the TTS document and folder groups, and
        /// each of those groups also has decTimeStamp.
        /// </summary>
        public const string COL_Global_IPAddress = "szIPAddress";
        public const string COL_Global_UserName = "szUserName";
        public const string COL_Global_ReferenceCatalogID = "dwReferenceCatalogID";
        public const string COL_Global_GroupName = "szGroupName";
        public const string COL_Global_NTDomain = "szNTDomain";
        public const string COL_Global_TableName = "szTableName";
        public const string COL_Global_AccessRight = "dwAccessRight";
        /// <summary>
        /// Most timestamp columns are "decTimeStamp", but the full-text groups use a bare
        /// "TimeStamp" and "Text" without a prefix, so this Global name does not match the
        /// full-text tables' timestamp column.
        /// </summary>
        public const string COL_Global_TimeStamp = "decTimeStamp";
        /// <summary>
        /// "ftValue" is shared by UserProperty and CustomData; the same lead appears in ftSignature
        /// on Signature rows and in the ATTR_COL_FT_* values further down.
        /// </summary>
        public const string COL_Global_Fulltext = "ftValue";
        public const string COL_Global_Comment = "szComment";
        public const string COL_Global_Name = "szName";
        public const string COL_Global_Path = "szPath";
        public const string COL_Global_MailAddress = "szMailAddress";
        /// <summary>
        /// These two string and two integer slot names are the ones LockInfo uses;
        /// AttributeViewInfo extends the pattern to five of each, numbered 00 through 04.
        /// </summary>
        public const string COL_Global_StrData00 = "szData00";
        public const string COL_Global_StrData01 = "szData01";
        public const string COL_Global_IntData00 = "dwData00";
        public const string COL_Global_IntData01 = "dwData01";
        /// <summary>
        /// Settings and UserProperty both have szKey, but only UserProperty pairs it with szValue;
        /// Settings pairs it with dwValue and szTextValue.
        /// </summary>
        public const string COL_Global_Key = "szKey";
        public const string COL_Global_IntValue = "dwValue";
        public const string COL_Global_IntValue2 = "dwValue2";
        public const string COL_Global_StrValue = "szValue";

        /// <summary>
        /// The GlobalVector names describe one cell: its dwColumn and dwRow position and five typed
        /// value columns. Vector, TTSVector, AttributeDefaultInfo, BaseProperty and TTSBaseProperty
        /// repeat all seven; ChoiceListItem repeats dwColumn and the value columns but takes
        /// dwValueOrdNr as its row.
        /// </summary>
        public const string COL_GlobalVector_Column = "dwColumn";
        public const string COL_GlobalVector_Row = "dwRow";
        public const string COL_GlobalVector_StrValue = "szValue";
        public const string COL_GlobalVector_IntValue = "dwValue";
        public const string COL_GlobalVector_DecValue = "decValue";
        public const string COL_GlobalVector_BoolValue = "blValue";
        public const string COL_GlobalVector_FloatValue = "lfValue";

        /// <summary>
        /// dwValueOrdNr is used by ChoiceListItem (as both ValueOrdNr and Row), MenuItem and
        /// SubMenu.
        /// </summary>
        public const string COL_Global_ValueOrdNr = "dwValueOrdNr";

        /// <summary>
        /// These four repeat COL_Global_ScriptID, ScriptDBID, Script and Flags under identifiers
        /// that keep the column's prefix; each pair resolves to the same string, so either spelling
        /// names the same column.
        /// </summary>
        public const string COL_Global_dwScriptID = "dwScriptID";
        public const string COL_Global_dwScriptDBID = "dwScriptDBID";
        public const string COL_Global_szScript = "szScript";
        public const string COL_Global_dwFlags = "dwFlags";

        /// <summary>
        /// From here each reference is a pair with one stem: an ID column and a DBID column, for
        /// example dwDocID with dwDocDBID or dwParentID with dwParentDBID. When adding a reference
        /// column, define both halves so the pair stays complete.
        /// </summary>
        public const string COL_Global_DocID = "dwDocID";
        public const string COL_Global_DocDBID = "dwDocDBID";
        public const string COL_Global_ObjectTypeID = "dwObjectTypeID";
        public const string COL_Global_ObjectTypeDBID = "dwObjectTypeDBID";
        public const string COL_Global_UserID = "dwUserID";
        public const string COL_Global_UserDBID = "dwUserDBID";
        public const string COL_Global_ParentID = "dwParentID";
        public const string COL_Global_ParentDBID = "dwParentDBID";
        public const string COL_Global_ChoiceListID = "dwChoiceListID";
        public const string COL_Global_ChoiceListDBID = "dwChoiceListDBID";
        public const string COL_Global_TabPageID = "dwTabPageID";
        public const string COL_Global_TabPageDBID = "dwTabPageDBID";
        public const string COL_Global_ObjectTypeAttrID = "dwObjectTypeAttrID";
        public const string COL_Global_ObjectTypeAttrDBID = "dwObjectTypeAttrDBID";
        public const string COL_Global_AttrID = "dwAttrID";
        public const string COL_Global_AttrDBID = "dwAttrDBID";
        public const string COL_Global_GroupID = "dwGroupID";
        public const string COL_Global_GroupDBID = "dwGroupDBID";
        public const string COL_Global_UserOrGroupID = "dwUserOrGroupID";
        public const string COL_Global_UserOrGroupDBID = "dwUserOrGroupDBID";
        public const string COL_Global_AccessListID = "dwAccessListID";
        public const string COL_Global_AccessListDBID = "dwAccessListDBID";
        public const string COL_Global_LanguageID = "dwLanguageID";
        public const string COL_Global_LanguageDBID = "dwLanguageDBID";
        public const string COL_Global_ObjectID = "dwObjectID";
        public const string COL_Global_ObjectDBID = "dwObjectDBID";
        /// <summary>
        /// The event pair is dwWMEventID/dwWMEventDBID and the menu pair dwWMMenuID/dwWMMenuDBID,
        /// each keeping the "WM" of its table name.
        /// </summary>
        public const string COL_Global_EventID = "dwWMEventID";
        public const string COL_Global_EventDBID = "dwWMEventDBID";
        public const string COL_Global_WMMenuID = "dwWMMenuID";
        public const string COL_Global_WMMenuDBID = "dwWMMenuDBID";
        /// <summary>
        /// Job, Rule and Filter key pairs repeat here with their plain stems; Task and RuleFilter,
        /// whose keys carry WMEx, have no Global counterpart.
        /// </summary>
        public const string COL_Global_JobID = "dwJobID";
        public const string COL_Global_JobDBID = "dwJobDBID";
        public const string COL_Global_RuleID = "dwRuleID";
        public const string COL_Global_RuleDBID = "dwRuleDBID";
        public const string COL_Global_FilterID = "dwFilterID";
        public const string COL_Global_FilterDBID = "dwFilterDBID";

        /// <summary>
        /// Catalog rows have columns for a table name, an ID column, a DBID column, a name column
        /// and a unique-name column, the same words used by the WMDESC_ENTITY positions (NAME,
        /// IDCOLUMN, DBIDCOLUMN, NAMECOLUMN, UNIQUENAME); its cache policy and cache delay columns
        /// match words in the WMENTITYCACHE positions.
        /// </summary>
        public const string COL_Catalog_CatalogID = "dwCatalogID";
        public const string COL_Catalog_EntityName = "szEntityName";
        public const string COL_Catalog_TableName = "szTableName";
        public const string COL_Catalog_IDColumn = "szIDColumn";
        public const string COL_Catalog_DBIDColumn = "szDBIDColumn";
        public const string COL_Catalog_NameColumn = "szNameColumn";
        public const string COL_Catalog_UniqueName = "blUniqueName";
        public const string COL_Catalog_Type = "dwType";
        public const string COL_Catalog_CachePolicy = "dwCachePolicy";
        public const string COL_Catalog_CacheDelay = "dwCacheDelay";
        /// <summary>
        /// dwParts shares its word with the WMDESC_ENTITY_PDPARTS position.
        /// </summary>
        public const string COL_Catalog_Parts = "dwParts";
        public const string COL_Catalog_ChangeCount = "dwChangeCount";
        public const string COL_Catalog_Flags = "dwFlags";
        public const string COL_Catalog_ObjChangeCount = "dwObjChangeCount";

        /// <summary>
        /// The Document group lists 38 columns and the Folder group repeats each of them with the
        /// same value, in line with both entities sharing "BaseAttributes"; change a value in one
        /// group and the matching constant in the other, or Document and Folder constants stop
        /// naming the same column.
        /// </summary>
        public const string COL_Document_DocID = "dwDocID";
        public const string COL_Document_DocDBID = "dwDocDBID";
        public const string COL_Document_ParentID = "dwParentID";
        public const string COL_Document_ParentDBID = "dwParentDBID";
        public const string COL_Document_ObjectTypeID = "dwObjectTypeID";
        public const string COL_Document_ObjectTypeDBID = "dwObjectTypeDBID";
        public const string COL_Document_CatalogID = "dwCatalogID";
        public const string COL_Document_CreatorID = "dwCreatorID";
        public const string COL_Document_CreatorName = "szCreatorName";
        public const string COL_Document_VersionNumber = "dwVersionNumber";
        public const string COL_Document_VersionID = "dwVersionID";
        /// <summary>
        /// Each of the long and short names is held in two columns, a plain one and an "Upper" one,
        /// in Document, Folder and both TTS groups.
        /// </summary>
        public const string COL_Document_LongName = "szLongName";
        public const string COL_Document_UpperLongName = "szUpperLongName";
        public const string COL_Document_ShortName = "szShortName";
        public const string COL_Document_UpperShortName = "szUpperShortName";
        public const string COL_Document_Size = "dwSize";
        /// <summary>
        /// Times and dates are separate columns: decCreationTime, decAccessTime and decChangedTime
        /// sit beside dwCreationDate, dwChangeDate and dwTypeAssignDate. "ChangedTime" and
        /// "ChangeDate" differ by one letter, so copy these names from the constants rather than
        /// retyping them.
        /// </summary>
        public const string COL_Document_CreationTime = "decCreationTime";
        public const string COL_Document_AccessTime = "decAccessTime";
        public const string COL_Document_ChangedTime = "decChangedTime";
        public const string COL_Document_ChangeCount = "dwChangeCount";
        public const string COL_Document_FSFlags = "dwFSFlags";
        public const string COL_Document_Flags = "dwFlags";
        /// <summary>
        /// Owner and work-lock user each have their own ID/DBID pair; the relation names
        /// REL_Document_Owner and REL_Document_WorkLockUser use the same words.
        /// </summary>
        public const string COL_Document_OwnerID = "dwOwnerID";
        public const string COL_Document_OwnerDBID = "dwOwnerDBID";
        public const string COL_Document_WorkLockUserID = "dwWorkLockUserID";
        public const string COL_Document_WorkLockUserDBID = "dwWorkLockUserDBID";
        public const string COL_Document_Flags2 = "dwFlags2";
        public const string COL_Document_UserFlags = "dwUserFlags";
        public const string COL_Document_EditDate = "dwEditDate";
        public const string COL_Document_ArchiveDate = "dwArchiveDate";
        /// <summary>
        /// szReference appears only in the Document and Folder groups and their TTS twins; other
        /// groups that reference something use dwReferenceCatalogID instead.
        /// </summary>
        public const string COL_Document_Reference = "szReference";
        public const string COL_Document_EditPeriod = "dwEditPeriod";
        public const string COL_Document_ArchivePeriod = "dwArchivePeriod";
        public const string COL_Document_CreationDate = "dwCreationDate";
        public const string COL_Document_ChangeDate = "dwChangeDate";
        public const string COL_Document_TypeAssignDate = "dwTypeAssignDate";
        /// <summary>
        /// The object row names its access list through the dwAccessListID pair, the same pair that
        /// AccessList uses as its own key.
        /// </summary>
        public const string COL_Document_AccessListID = "dwAccessListID";
        public const string COL_Document_AccessListDBID = "dwAccessListDBID";

        public const string COL_Folder_DocID = "dwDocID";
        public const string COL_Folder_DocDBID = "dwDocDBID";
        public const string COL_Folder_ParentID = "dwParentID";
        public const string COL_Folder_ParentDBID = "dwParentDBID";
        public const string COL_Folder_ObjectTypeID = "dwObjectTypeID";
        public const string COL_Folder_ObjectTypeDBID = "dwObjectTypeDBID";
        public const string COL_Folder_CatalogID = "dwCatalogID";
        public const string COL_Folder_CreatorID = "dwCreatorID";
        public const string COL_Folder_CreatorName = "szCreatorName";
        public const string COL_Folder_VersionNumber = "dwVersionNumber";
        public const string COL_Folder_VersionID = "dwVersionID";
        public const string COL_Folder_LongName = "szLongName";
        public const string COL_Folder_UpperLongName = "szUpperLongName";
        public const string COL_Folder_ShortName = "szShortName";
        public const string COL_Folder_UpperShortName = "szUpperShortName";
        public const string COL_Folder_Size = "dwSize";
        public const string COL_Folder_CreationTime = "decCreationTime";
        public const string COL_Folder_AccessTime = "decAccessTime";
        public const string COL_Folder_ChangedTime = "decChangedTime";
        public const string COL_Folder_ChangeCount = "dwChangeCount";
        public const string COL_Folder_FSFlags = "dwFSFlags";
        public const string COL_Folder_Flags = "dwFlags";
        public const string COL_Folder_OwnerID = "dwOwnerID";
        public const string COL_Folder_OwnerDBID = "dwOwnerDBID";
        public const string COL_Folder_WorkLockUserID = "dwWorkLockUserID";
        public const string COL_Folder_WorkLockUserDBID = "dwWorkLockUserDBID";
        public const string COL_Folder_Flags2 = "dwFlags2";
        public const string COL_Folder_UserFlags = "dwUserFlags";
        public const string COL_Folder_EditDate = "dwEditDate";
        public const string COL_Folder_ArchiveDate = "dwArchiveDate";
        public const string COL_Folder_Reference = "szReference";
        public const string COL_Folder_EditPeriod = "dwEditPeriod";
        public const string COL_Folder_ArchivePeriod = "dwArchivePeriod";
        public const string COL_Folder_CreationDate = "dwCreationDate";
        public const string COL_Folder_ChangeDate = "dwChangeDate";
        public const string COL_Folder_TypeAssignDate = "dwTypeAssignDate";
        public const string COL_Folder_AccessListID = "dwAccessListID";
        public const string COL_Folder_AccessListDBID = "dwAccessListDBID";

        /// <summary>
        /// Full-text rows are keyed by a dwFullTextID/dwFullTextDBID pair and carry both a document
        /// pair and an attribute pair, plus szName and dwTextSize beside the unprefixed Text and
        /// TimeStamp columns.
        /// </summary>
        public const string COL_Fulltext_DocID = "dwDocID";
        public const string COL_Fulltext_DocDBID = "dwDocDBID";
        public const string COL_Fulltext_FullTextID = "dwFullTextID";
        public const string COL_Fulltext_CatalogID = "dwCatalogID";
        public const string COL_Fulltext_ChangeCount = "dwChangeCount";
        public const string COL_Fulltext_Flags = "dwFlags";
        public const string COL_Fulltext_Text = "Text";
        public const string COL_Fulltext_TimeStamp = "TimeStamp";
        public const string COL_Fulltext_TextSize = "dwTextSize";
        public const string COL_Fulltext_FullTextDBID = "dwFullTextDBID";
        public const string COL_Fulltext_Name = "szName";
        public const string COL_Fulltext_AttrID = "dwAttrID";
        public const string COL_Fulltext_AttrDBID = "dwAttrDBID";
        /// <summary>
        /// COL_Fulltext_SCORE is not a bare column name: it is the qualified expression "sst.score"
        /// followed by the alias RANK, so it fits only where a select-list item with an alias is
        /// valid, and the TTS full-text group has no counterpart.
        /// </summary>
        public const string COL_Fulltext_SCORE = "sst.score RANK";

        /// <summary>
        /// The HistoryEntry group lists user id, action, comment, timestamp and user name in the
        /// same order as WMDESC_HISTORY positions 0 through 4.
        /// </summary>
        public const string COL_HistoryEntry_HistoryEntryID = "dwHistoryEntryID";
        public const string COL_HistoryEntry_HistoryEntryDBID = "dwHistoryEntryDBID";
        public const string COL_HistoryEntry_DocID = "dwDocID";
        public const string COL_HistoryEntry_DocDBID = "dwDocDBID";
        public const string COL_HistoryEntry_CatalogID = "dwCatalogID";
        public const string COL_HistoryEntry_ChangeCount = "dwChangeCount";
        /// <summary>
        /// dwUserID has no DBID partner in HistoryEntry, unlike most references in this file.
        /// </summary>
        public const string COL_HistoryEntry_UserID = "dwUserID";
        public const string COL_HistoryEntry_Action = "szAction";
        public const string COL_HistoryEntry_Comment = "szComment";
        public const string COL_HistoryEntry_TimeStamp = "decTimeStamp";
        public const string COL_HistoryEntry_UserName = "szUserName";

        /// <summary>
        /// The TTSDocument group repeats all 38 Document columns with identical values and adds
        /// five more at the end: szIPAddress, decTimeStamp, dwProcessID, dwUserID and szPath.
        /// TTSFolder does the same against Folder.
        /// </summary>
        public const string COL_TTSDocument_DocID = "dwDocID";
        public const string COL_TTSDocument_DocDBID = "dwDocDBID";
        public const string COL_TTSDocument_ParentID = "dwParentID";
        public const string COL_TTSDocument_ParentDBID = "dwParentDBID";
        public const string COL_TTSDocument_ObjectTypeID = "dwObjectTypeID";
        public const string COL_TTSDocument_ObjectTypeDBID = "dwObjectTypeDBID";
        public const string COL_TTSDocument_CatalogID = "dwCatalogID";
        public const string COL_TTSDocument_CreatorID = "dwCreatorID";
        public const string COL_TTSDocument_CreatorName = "szCreatorName";
        public const string COL_TTSDocument_VersionNumber = "dwVersionNumber";
        public const string COL_TTSDocument_VersionID = "dwVersionID";
        public const string COL_TTSDocument_LongName = "szLongName";
        public const string COL_TTSDocument_UpperLongName = "szUpperLongName";
        public const string COL_TTSDocument_ShortName = "szShortName";
        public const string COL_TTSDocument_UpperShortName = "szUpperShortName";
        public const string COL_TTSDocument_Size = "dwSize";
        public const string COL_TTSDocument_CreationTime = "decCreationTime";
        public const string COL_TTSDocument_AccessTime = "decAccessTime";
        public const string COL_TTSDocument_ChangedTime = "decChangedTime";
        public const string COL_TTSDocument_ChangeCount = "dwChangeCount";
        public const string COL_TTSDocument_FSFlags = "dwFSFlags";
        public const string COL_TTSDocument_Flags = "dwFlags";
        public const string COL_TTSDocument_OwnerID = "dwOwnerID";
        public const string COL_TTSDocument_OwnerDBID = "dwOwnerDBID";
        public const string COL_TTSDocument_WorkLockUserID = "dwWorkLockUserID";
        public const string COL_TTSDocument_WorkLockUserDBID = "dwWorkLockUserDBID";
        public const string COL_TTSDocument_Flags2 = "dwFlags2";
        public const string COL_TTSDocument_UserFlags = "dwUserFlags";
        public const string COL_TTSDocument_EditDate = "dwEditDate";
        public const string COL_TTSDocument_ArchiveDate = "dwArchiveDate";
        public const string COL_TTSDocument_Reference = "szReference";
        public const string COL_TTSDocument_EditPeriod = "dwEditPeriod";
        public const string COL_TTSDocument_ArchivePeriod = "dwArchivePeriod";
        public const string COL_TTSDocument_CreationDate = "dwCreationDate";
        public const string COL_TTSDocument_ChangeDate = "dwChangeDate";
        public const string COL_TTSDocument_TypeAssignDate = "dwTypeAssignDate";
        public const string COL_TTSDocument_AccessListID = "dwAccessListID";
        public const string COL_TTSDocument_AccessListDBID = "dwAccessListDBID";
        /// <summary>
        /// These five columns exist only in the TTS document and folder groups; as in HistoryEntry,
        /// dwUserID here has no DBID partner.
        /// </summary>
        public const string COL_TTSDocument_IPAddress = "szIPAddress";
        public const string COL_TTSDocument_TimeStamp = "decTimeStamp";
        public const string COL_TTSDocument_ProcessID = "dwProcessID";
        public const string COL_TTSDocument_UserID = "dwUserID";
        public const string COL_TTSDocument_Path = "szPath";

        public const string COL_TTSFolder_DocID = "dwDocID";
        public const string COL_TTSFolder_DocDBID = "dwDocDBID";
        public const string COL_TTSFolder_ParentID = "dwParentID";
        public const string COL_TTSFolder_ParentDBID = "dwParentDBID";
        public const string COL_TTSFolder_ObjectTypeID = "dwObjectTypeID";
        public const string COL_TTSFolder_ObjectTypeDBID = "dwObjectTypeDBID";
        public const string COL_TTSFolder_CatalogID = "dwCatalogID";
        public const string COL_TTSFolder_CreatorID = "dwCreatorID";
        public const string COL_TTSFolder_CreatorName = "szCreatorName";
        public const string COL_TTSFolder_VersionNumber = "dwVersionNumber";
        public const string COL_TTSFolder_VersionID = "dwVersionID";
        public const string COL_TTSFolder_LongName = "szLongName";
        public const string COL_TTSFolder_UpperLongName = "szUpperLongName";
        public const string COL_TTSFolder_ShortName = "szShortName";
        public const string COL_TTSFolder_UpperShortName = "szUpperShortName";
        public const string COL_TTSFolder_Size = "dwSize";
        public const string COL_TTSFolder_CreationTime = "decCreationTime";
        public const string COL_TTSFolder_AccessTime = "decAccessTime";
        public const string COL_TTSFolder_ChangedTime = "decChangedTime";
        public const string COL_TTSFolder_ChangeCount = "dwChangeCount";
        public const string COL_TTSFolder_FSFlags = "dwFSFlags";
        public const string COL_TTSFolder_Flags = "dwFlags";
        public const string COL_TTSFolder_OwnerID = "dwOwnerID";
        public const string COL_TTSFolder_OwnerDBID = "dwOwnerDBID";
        public const string COL_TTSFolder_WorkLockUserID = "dwWorkLockUserID";
        public const string COL_TTSFolder_WorkLockUserDBID = "dwWorkLockUserDBID";
        public const string COL_TTSFolder_Flags2 = "dwFlags2";
        public const string COL_TTSFolder_UserFlags = "dwUserFlags";
        public const string COL_TTSFolder_EditDate = "dwEditDate";
        public const string COL_TTSFolder_ArchiveDate = "dwArchiveDate";
        public const string COL_TTSFolder_Reference = "szReference";
        public const string COL_TTSFolder_EditPeriod = "dwEditPeriod";
        public const string COL_TTSFolder_ArchivePeriod = "dwArchivePeriod";
        public const string COL_TTSFolder_CreationDate = "dwCreationDate";
        public const string COL_TTSFolder_ChangeDate = "dwChangeDate";
        public const string COL_TTSFolder_TypeAssignDate = "dwTypeAssignDate";
        public const string COL_TTSFolder_AccessListID = "dwAccessListID";
        public const string COL_TTSFolder_AccessListDBID = "dwAccessListDBID";
        public const string COL_TTSFolder_IPAddress = "szIPAddress";
        public const string COL_TTSFolder_TimeStamp = "decTimeStamp";
        public const string COL_TTSFolder_ProcessID = "dwProcessID";
        public const string COL_TTSFolder_UserID = "dwUserID";
        public const string COL_TTSFolder_Path = "szPath";

        /// <summary>
        /// TTSFulltext matches Fulltext column for column but has no SCORE entry, so the score
        /// expression is named only for the main full-text group.
        /// </summary>
        public const string COL_TTSFulltext_DocID = "dwDocID";
        public const string COL_TTSFulltext_DocDBID = "dwDocDBID";
        public const string COL_TTSFulltext_FullTextID = "dwFullTextID";
        public const string COL_TTSFulltext_CatalogID = "dwCatalogID";
        public const string COL_TTSFulltext_ChangeCount = "dwChangeCount";
        public const string COL_TTSFulltext_Flags = "dwFlags";
        public const string COL_TTSFulltext_Text = "Text";
        public const string COL_TTSFulltext_TimeStamp = "TimeStamp";
        public const string COL_TTSFulltext_TextSize = "dwTextSize";
        public const string COL_TTSFulltext_FullTextDBID = "dwFullTextDBID";
        public const string COL_TTSFulltext_Name = "szName";
        public const string COL_TTSFulltext_AttrID = "dwAttrID";
        public const string COL_TTSFulltext_AttrDBID = "dwAttrDBID";

        /// <summary>
        /// TTSHistoryEntry repeats the eleven HistoryEntry columns with identical values.
        /// </summary>
        public const string COL_TTSHistoryEntry_HistoryEntryID = "dwHistoryEntryID";
        public const string COL_TTSHistoryEntry_HistoryEntryDBID = "dwHistoryEntryDBID";
        public const string COL_TTSHistoryEntry_DocID = "dwDocID";
        public const string COL_TTSHistoryEntry_DocDBID = "dwDocDBID";
        public const string COL_TTSHistoryEntry_CatalogID = "dwCatalogID";
        public const string COL_TTSHistoryEntry_ChangeCount = "dwChangeCount";
        public const string COL_TTSHistoryEntry_UserID = "dwUserID";
        public const string COL_TTSHistoryEntry_Action = "szAction";
        public const string COL_TTSHistoryEntry_Comment = "szComment";
        public const string COL_TTSHistoryEntry_TimeStamp = "decTimeStamp";
        public const string COL_TTSHistoryEntry_UserName = "szUserName";

        /// <summary>
        /// Attribute rows record a name, a type and an internal type, a size, flags, the table and
        /// column names, a format string, a reference catalog id and two limits; the flags column
        /// is dwAttrFlags rather than the shared dwFlags.
        /// </summary>
        public const string COL_Attribute_AttrID = "dwAttrID";
        public const string COL_Attribute_AttrDBID = "dwAttrDBID";
        public const string COL_Attribute_CatalogID = "dwCatalogID";
        public const string COL_Attribute_ChangeCount = "dwChangeCount";
        public const string COL_Attribute_AttrName = "szAttrName";
        public const string COL_Attribute_AttrType = "dwAttrType";
        public const string COL_Attribute_TableName = "szTableName";
        public const string COL_Attribute_InternalType = "dwInternalType";
        public const string COL_Attribute_AttrSize = "dwAttrSize";
        public const string COL_Attribute_AttrFlags = "dwAttrFlags";
        /// <summary>
        /// szTableName here is the same string as COL_Global_TableName, COL_Catalog_TableName and
        /// COL_ObjectType_TableName.
        /// </summary>
        public const string COL_Attribute_ColumnName = "szColumnName";
        public const string COL_Attribute_FormatString = "szFormatString";
        public const string COL_Attribute_ReferenceCatalogID = "dwReferenceCatalogID";
        public const string COL_Attribute_Limit = "dwLimit";
        public const string COL_Attribute_ColLimit = "dwColLimit";

        /// <summary>
        /// ChoiceListItem has two name sets over one row: the first block (ID, list key, value,
        /// ValueOrdNr, flags) and a second block in vector-cell terms. COL_ChoiceListItem_Value and
        /// StrValue both resolve to "szValue", and Row and ValueOrdNr both to "dwValueOrdNr".
        /// </summary>
        public const string COL_ChoiceListItem_ChoiceListItemID = "dwChoiceListItemID";
        public const string COL_ChoiceListItem_ChoiceListItemDBID = "dwChoiceListItemDBID";
        public const string COL_ChoiceListItem_ChoiceListID = "dwChoiceListID";
        public const string COL_ChoiceListItem_ChoiceListDBID = "dwChoiceListDBID";
        public const string COL_ChoiceListItem_CatalogID = "dwCatalogID";
        public const string COL_ChoiceListItem_ChangeCount = "dwChangeCount";
        public const string COL_ChoiceListItem_Value = "szValue";
        public const string COL_ChoiceListItem_ValueOrdNr = "dwValueOrdNr";
        public const string COL_ChoiceListItem_Flags = "dwFlags";

        /// <summary>
        /// Because Row is "dwValueOrdNr", reading choice-list items with the generic cell names
        /// needs this constant rather than COL_GlobalVector_Row, which is "dwRow".
        /// </summary>
        public const string COL_ChoiceListItem_Row = "dwValueOrdNr";
        public const string COL_ChoiceListItem_Column = "dwColumn";
        public const string COL_ChoiceListItem_StrValue = "szValue";
        public const string COL_ChoiceListItem_IntValue = "dwValue";
        public const string COL_ChoiceListItem_DecValue = "decValue";
        public const string COL_ChoiceListItem_BoolValue = "blValue";
        public const string COL_ChoiceListItem_FloatValue = "lfValue";

        /// <summary>
        /// ChoiceList rows hold a list name and the type, size and format of their items, plus a
        /// vItems column, while the items also exist as ChoiceListItem rows linked by the
        /// dwChoiceListID pair.
        /// </summary>
        public const string COL_ChoiceList_ChoiceListID = "dwChoiceListID";
        public const string COL_ChoiceList_ChoiceListDBID = "dwChoiceListDBID";
        public const string COL_ChoiceList_CatalogID = "dwCatalogID";
        public const string COL_ChoiceList_ListName = "szListName";
        public const string COL_ChoiceList_ChangeCount = "dwChangeCount";
        public const string COL_ChoiceList_ItemType = "dwItemType";
        public const string COL_ChoiceList_ItemSize = "dwItemSize";
        public const string COL_ChoiceList_ItemFormat = "szItemFormat";
        public const string COL_ChoiceList_Items = "vItems";

        /// <summary>
        /// TabPage rows belong to an object type through the dwObjectTypeID pair and carry
        /// dwTabOrderNumber and szTabName; AttributeViewInfo rows name a tab page through the
        /// dwTabPageID pair.
        /// </summary>
        public const string COL_TabPage_TabPageID = "dwTabPageID";
        public const string COL_TabPage_TabPageDBID = "dwTabPageDBID";
        public const string COL_TabPage_ObjectTypeID = "dwObjectTypeID";
        public const string COL_TabPage_ObjectTypeDBID = "dwObjectTypeDBID";
        public const string COL_TabPage_CatalogID = "dwCatalogID";
        public const string COL_TabPage_TabOrderNumber = "dwTabOrderNumber";
        public const string COL_TabPage_TabName = "szTabName";
        public const string COL_TabPage_ChangeCount = "dwChangeCount";

        /// <summary>
        /// Besides the object-type and attribute pairs, ObjectTypeAttribute holds a script pair and
        /// script text, flags, a default view configuration and two default value columns,
        /// szDynDefaultValue and szDefaultValue.
        /// </summary>
        public const string COL_ObjectTypeAttribute_ObjectTypeAttrID = "dwObjectTypeAttrID";
        public const string COL_ObjectTypeAttribute_ObjectTypeAttrDBID = "dwObjectTypeAttrDBID";
        public const string COL_ObjectTypeAttribute_ObjectTypeID = "dwObjectTypeID";
        public const string COL_ObjectTypeAttribute_ObjectTypeDBID = "dwObjectTypeDBID";
        public const string COL_ObjectTypeAttribute_AttrID = "dwAttrID";
        public const string COL_ObjectTypeAttribute_AttrDBID = "dwAttrDBID";
        public const string COL_ObjectTypeAttribute_CatalogID = "dwCatalogID";
        public const string COL_ObjectTypeAttribute_ScriptID = "dwScriptID";
        public const string COL_ObjectTypeAttribute_ScriptDBID = "dwScriptDBID";
        public const string COL_ObjectTypeAttribute_Script = "szScript";
        public const string COL_ObjectTypeAttribute_ChangeCount = "dwChangeCount";
        public const string COL_ObjectTypeAttribute_Flags = "dwFlags";
        public const string COL_ObjectTypeAttribute_DefaultViewConfig = "dwDefaultViewConfig";
        public const string COL_ObjectTypeAttribute_DynDefaultValue = "szDynDefaultValue";
        public const string COL_ObjectTypeAttribute_DefaultValue = "szDefaultValue";

        /// <summary>
        /// These six repeat ScriptID, ScriptDBID, Script, ChangeCount, Flags and DefaultViewConfig
        /// from the block above under prefix-keeping identifiers; each resolves to the same string
        /// as its twin.
        /// </summary>
        public const string COL_ObjectTypeAttribute_dwScriptID = "dwScriptID";
        public const string COL_ObjectTypeAttribute_dwScriptDBID = "dwScriptDBID";
        public const string COL_ObjectTypeAttribute_szScript = "szScript";
        public const string COL_ObjectTypeAttribute_dwChangeCount = "dwChangeCount";
        public const string COL_ObjectTypeAttribute_dwFlags = "dwFlags";
        public const string COL_ObjectTypeAttribute_dwDefaultViewConfig = "dwDefaultViewConfig";

        /// <summary>
        /// AttributeViewInfo carries three key pairs (choice list, object-type attribute, tab
        /// page), position and size columns, style and extended style, a tabbing order, a pane
        /// name, a class, a default value, a choice-list text column and five integer plus five
        /// string data slots.
        /// </summary>
        public const string COL_AttributeViewInfo_AttrViewInfoID = "dwAttrViewInfoID";
        public const string COL_AttributeViewInfo_AttrViewInfoDBID = "dwAttrViewInfoDBID";
        public const string COL_AttributeViewInfo_ChoiceListID = "dwChoiceListID";
        public const string COL_AttributeViewInfo_ChoiceListDBID = "dwChoiceListDBID";
        public const string COL_AttributeViewInfo_ObjectTypeAttrID = "dwObjectTypeAttrID";
        public const string COL_AttributeViewInfo_ObjectTypeAttrDBID = "dwObjectTypeAttrDBID";
        public const string COL_AttributeViewInfo_TabPageID = "dwTabPageID";
        public const string COL_AttributeViewInfo_TabPageDBID = "dwTabPageDBID";
        public const string COL_AttributeViewInfo_CatalogID = "dwCatalogID";
        public const string COL_AttributeViewInfo_ScriptID = "dwScriptID";
        public const string COL_AttributeViewInfo_ScriptDBID = "dwScriptDBID";
        public const string COL_AttributeViewInfo_Script = "szScript";
        public const string COL_AttributeViewInfo_ChangeCount = "dwChangeCount";
        /// <summary>
        /// dwViewConfigID here and dwDefaultViewConfig on ObjectTypeAttribute share the
        /// "ViewConfig" stem but are different column names.
        /// </summary>
        public const string COL_AttributeViewInfo_ViewConfigID = "dwViewConfigID";
        public const string COL_AttributeViewInfo_PosX = "dwPosX";
        public const string COL_AttributeViewInfo_PosY = "dwPosY";
        public const string COL_AttributeViewInfo_SizeX = "dwSizeX";
        public const string COL_AttributeViewInfo_SizeY = "dwSizeY";
        public const string COL_AttributeViewInfo_Style = "dwStyle";
        public const string COL_AttributeViewInfo_ExtendedStyle = "dwExtendedStyle";
        public const string COL_AttributeViewInfo_TabbingOrder = "dwTabbingOrder";
        public const string COL_AttributeViewInfo_PaneName = "szPaneName";
        public const string COL_AttributeViewInfo_DefaultValue = "szDefaultValue";
        public const string COL_AttributeViewInfo_ChoiceList = "szChoiceList";
        public const string COL_AttributeViewInfo_Class = "dwClass";
        public const string COL_AttributeViewInfo_Flags = "dwFlags";
        public const string COL_AttributeViewInfo_IntData00 = "dwData00";
        public const string COL_AttributeViewInfo_IntData01 = "dwData01";
        public const string COL_AttributeViewInfo_IntData02 = "dwData02";
        public const string COL_AttributeViewInfo_IntData03 = "dwData03";
        public const string COL_AttributeViewInfo_IntData04 = "dwData04";
        public const string COL_AttributeViewInfo_StrData00 = "szData00";
        public const string COL_AttributeViewInfo_StrData01 = "szData01";
        public const string COL_AttributeViewInfo_StrData02 = "szData02";
        public const string COL_AttributeViewInfo_StrData03 = "szData03";
        public const string COL_AttributeViewInfo_StrData04 = "szData04";

        /// <summary>
        /// ObjectType rows have a parent pair, a script pair, the type name in szDocTypeName, a
        /// table name, edit and archive pool and period columns, a reference catalog id and two
        /// rights columns numbered 00 and 01.
        /// </summary>
        public const string COL_ObjectType_ObjectTypeID = "dwObjectTypeID";
        public const string COL_ObjectType_ObjectTypeDBID = "dwObjectTypeDBID";
        public const string COL_ObjectType_CatalogID = "dwCatalogID";
        public const string COL_ObjectType_ParentID = "dwParentID";
        public const string COL_ObjectType_ParentDBID = "dwParentDBID";
        public const string COL_ObjectType_ScriptID = "dwScriptID";
        public const string COL_ObjectType_ScriptDBID = "dwScriptDBID";
        public const string COL_ObjectType_Script = "szScript";
        public const string COL_ObjectType_ChangeCount = "dwChangeCount";
        public const string COL_ObjectType_DocTypeName = "szDocTypeName";
        public const string COL_ObjectType_Flags = "dwFlags";
        public const string COL_ObjectType_TableName = "szTableName";
        public const string COL_ObjectType_EditPool = "szEditPool";
        public const string COL_ObjectType_ArchivePool = "szArchivePool";
        public const string COL_ObjectType_EditPeriod = "dwEditPeriod";
        public const string COL_ObjectType_ArchivePeriod = "dwArchivePeriod";
        public const string COL_ObjectType_ReferenceCatalogID = "dwReferenceCatalogID";
        public const string COL_ObjectType_RightsAdmin00 = "dwRightsAdmin00";
        public const string COL_ObjectType_RightsAdmin01 = "dwRightsAdmin01";

        /// <summary>
        /// Setting rows are keyed by a dwSettingID pair and carry a user pair; the value sits in
        /// dwValue and szTextValue, and each row also has szIPAddress and decTimeStamp.
        /// </summary>
        public const string COL_Settings_SettingID = "dwSettingID";
        public const string COL_Settings_SettingDBID = "dwSettingDBID";
        public const string COL_Settings_CatalogID = "dwCatalogID";
        public const string COL_Settings_UserID = "dwUserID";
        public const string COL_Settings_UserDBID = "dwUserDBID";
        public const string COL_Settings_ChangeCount = "dwChangeCount";
        public const string COL_Settings_Key = "szKey";
        public const string COL_Settings_Value = "dwValue";
        public const string COL_Settings_TextValue = "szTextValue";
        public const string COL_Settings_IPAddress = "szIPAddress";
        public const string COL_Settings_TimeStamp = "decTimeStamp";

        /// <summary>
        /// UserInfo has exactly two group-bit columns, suffixed 00 and 01, while GroupInfo and the
        /// Groups alias carry dwBitNumber and dwColumnNumber.
        /// </summary>
        public const string COL_User_UserID = "dwUserID";
        public const string COL_User_UserDBID = "dwUserDBID";
        public const string COL_User_CatalogID = "dwCatalogID";
        public const string COL_User_ChangeCount = "dwChangeCount";
        public const string COL_User_UserName = "szUserName";
        public const string COL_User_Password = "szPassword";
        public const string COL_User_UserFullName = "szUserFullName";
        public const string COL_User_GroupBits00 = "dwGroupBits00";
        public const string COL_User_GroupBits01 = "dwGroupBits01";
        /// <summary>
        /// szNTDomain is the domain column name in UserInfo, GroupInfo, UserOrGroup and the Global
        /// set alike; the NT id column differs per table (dwNTUserID, dwNTGroupID, dwNTID).
        /// </summary>
        public const string COL_User_NTUserID = "dwNTUserID";
        public const string COL_User_NTDomain = "szNTDomain";
        public const string COL_User_Flags = "dwFlags";
        public const string COL_User_MailAddress = "szMailAddress";

        /// <summary>
        /// LockInfo rows tie a lock to a document pair and a user pair and record the lock type,
        /// lock time, expiry and user name, plus four data slots; the GETVALUES_LockInfo* tokens
        /// name four of these fields: user name, first string slot, lock type and lock time.
        /// </summary>
        public const string COL_LockInfo_LockInfoID = "dwLockInfoID";
        public const string COL_LockInfo_LockInfoDBID = "dwLockInfoDBID";
        public const string COL_LockInfo_CatalogID = "dwCatalogID";
        public const string COL_LockInfo_ChangeCount = "dwChangeCount";
        public const string COL_LockInfo_DocID = "dwDocID";
        public const string COL_LockInfo_DocDBID = "dwDocDBID";
        public const string COL_LockInfo_Flags = "dwFlags";
        public const string COL_LockInfo_LockType = "dwLockType";
        public const string COL_LockInfo_UserID = "dwUserID";
        public const string COL_LockInfo_UserDBID = "dwUserDBID";
        public const string COL_LockInfo_UserName = "szUserName";
        public const string COL_LockInfo_LockTime = "decLockTime";
        public const string COL_LockInfo_LockExpiration = "decLockExpiration";
        public const string COL_LockInfo_StrData00 = "szData00";
        public const string COL_LockInfo_StrData01 = "szData01";
        public const string COL_LockInfo_IntData00 = "dwData00";
        public const string COL_LockInfo_IntData01 = "dwData01";

        /// <summary>
        /// ObjectStore rows carry an alias, a definition, a comment, a server name and port, a pool
        /// name, a path name, a hierarchy depth, a sync timestamp and an info-file count.
        /// </summary>
        public const string COL_ObjectStore_ObjectStoreID = "dwObjectStoreID";
        public const string COL_ObjectStore_ObjectStoreDBID = "dwObjectStoreDBID";
        public const string COL_ObjectStore_CatalogID = "dwCatalogID";
        public const string COL_ObjectStore_ChangeCount = "dwChangeCount";
        public const string COL_ObjectStore_Flags = "dwFlags";
        public const string COL_ObjectStore_Alias = "szAlias";
        public const string COL_ObjectStore_Definition = "szDefinition";
        public const string COL_ObjectStore_Comment = "szComment";
        public const string COL_ObjectStore_ServerName = "szServerName";
        public const string COL_ObjectStore_Port = "dwPort";
        public const string COL_ObjectStore_PoolName = "szPoolName";
        public const string COL_ObjectStore_PathName = "szPathName";
        public const string COL_ObjectStore_HierarchyDepth = "dwHierarchyDepth";
        public const string COL_ObjectStore_SyncTimeStamp = "decSyncTimeStamp";
        public const string COL_ObjectStore_InfoFileCount = "dwInfoFileCount";

        /// <summary>
        /// UserGroup holds only its two link pairs beyond the shared columns; the relation names
        /// REL_UserGroup_GroupInfo and REL_UserGroup_UserOrGroup follow those two ends.
        /// </summary>
        public const string COL_UserGroup_UserGroupID = "dwUserGroupID";
        public const string COL_UserGroup_UserGroupDBID = "dwUserGroupDBID";
        public const string COL_UserGroup_CatalogID = "dwCatalogID";
        public const string COL_UserGroup_ChangeCount = "dwChangeCount";
        public const string COL_UserGroup_Flags = "dwFlags";
        public const string COL_UserGroup_UserOrGroupID = "dwUserOrGroupID";
        public const string COL_UserGroup_UserOrGroupDBID = "dwUserOrGroupDBID";
        public const string COL_UserGroup_GroupID = "dwGroupID";
        public const string COL_UserGroup_GroupDBID = "dwGroupDBID";

        public const string COL_GroupInfo_GroupID = "dwGroupID";
        public const string COL_GroupInfo_GroupDBID = "dwGroupDBID";
        public const string COL_GroupInfo_CatalogID = "dwCatalogID";
        public const string COL_GroupInfo_ChangeCount = "dwChangeCount";
        public const string COL_GroupInfo_GroupName = "szGroupName";
        public const string COL_GroupInfo_NTGroupID = "dwNTGroupID";
        public const string COL_GroupInfo_NTDomain = "szNTDomain";
        public const string COL_GroupInfo_Flags = "dwFlags";
        public const string COL_GroupInfo_BitNumber = "dwBitNumber";
        public const string COL_GroupInfo_ColumnNumber = "dwColumnNumber";
        public const string COL_GroupInfo_MailAddress = "szMailAddress";

        /// <summary>
        /// UserOrGroup is the only group whose own key columns have no entity stem: they are the
        /// bare "dwID" and "dwDBID", so the stemmed dwUserOrGroupID used by other tables is not a
        /// column of this table itself.
        /// </summary>
        public const string COL_UserOrGroup_ID = "dwID";
        public const string COL_UserOrGroup_DBID = "dwDBID";
        public const string COL_UserOrGroup_CatalogID = "dwCatalogID";
        public const string COL_UserOrGroup_ChangeCount = "dwChangeCount";
        public const string COL_UserOrGroup_Name = "szName";
        public const string COL_UserOrGroup_FullName = "szFullName";
        public const string COL_UserOrGroup_NTID = "dwNTID";
        public const string COL_UserOrGroup_NTDomain = "szNTDomain";
        public const string COL_UserOrGroup_Flags = "dwFlags";

        //TABLE_Groups
        public const string TABLE_Groups = "GroupInfo";
        /// <summary>
        /// Each of the eight Groups values equals its GroupInfo twin, though the order inside the
        /// group differs.
        /// </summary>
        public const string COL_Groups_GroupID = "dwGroupID";
        public const string COL_Groups_GroupDBID = "dwGroupDBID";
        public const string COL_Groups_CatalogID = "dwCatalogID";
        public const string COL_Groups_BitNumber = "dwBitNumber";
        public const string COL_Groups_ColumnNumber = "dwColumnNumber";
        public const string COL_Groups_ChangeCount = "dwChangeCount";
        public const string COL_Groups_GroupName = "szGroupName";
        public const string COL_Groups_Flags = "dwFlags";

        /// <summary>
        /// TTSAccessRight below repeats all eleven AccessRight columns with identical values.
        /// </summary>
        public const string COL_AccessRight_AccessRightID = "dwAccessRightID";
        public const string COL_AccessRight_AccessRightDBID = "dwAccessRightDBID";
        public const string COL_AccessRight_CatalogID = "dwCatalogID";
        public const string COL_AccessRight_ChangeCount = "dwChangeCount";
        public const string COL_AccessRight_Flags = "dwFlags";
        public const string COL_AccessRight_ReferenceCatalogID = "dwReferenceCatalogID";
        public const string COL_AccessRight_AccessRight = "dwAccessRight";
        public const string COL_AccessRight_ObjectID = "dwObjectID";
        public const string COL_AccessRight_ObjectDBID = "dwObjectDBID";
        public const string COL_AccessRight_UserOrGroupID = "dwUserOrGroupID";
        public const string COL_AccessRight_UserOrGroupDBID = "dwUserOrGroupDBID";

        public const string COL_TTSAccessRight_AccessRightID = "dwAccessRightID";
        public const string COL_TTSAccessRight_AccessRightDBID = "dwAccessRightDBID";
        public const string COL_TTSAccessRight_CatalogID = "dwCatalogID";
        public const string COL_TTSAccessRight_ChangeCount = "dwChangeCount";
        public const string COL_TTSAccessRight_Flags = "dwFlags";
        public const string COL_TTSAccessRight_ReferenceCatalogID = "dwReferenceCatalogID";
        public const string COL_TTSAccessRight_AccessRight = "dwAccessRight";
        public const string COL_TTSAccessRight_ObjectID = "dwObjectID";
        public const string COL_TTSAccessRight_ObjectDBID = "dwObjectDBID";
        public const string COL_TTSAccessRight_UserOrGroupID = "dwUserOrGroupID";
        public const string COL_TTSAccessRight_UserOrGroupDBID = "dwUserOrGroupDBID";

        /// <summary>
        /// AccessListItem rows carry only the list pair and a user-or-group pair beyond the shared
        /// columns; there is no dwAccessRight column among them.
        /// </summary>
        public const string COL_AccessListItem_AccessListItemID = "dwAccessListItemID";
        public const string COL_AccessListItem_AccessListItemDBID = "dwAccessListItemDBID";
        public const string COL_AccessListItem_CatalogID = "dwCatalogID";
        public const string COL_AccessListItem_ChangeCount = "dwChangeCount";
        public const string COL_AccessListItem_Flags = "dwFlags";
        public const string COL_AccessListItem_AccessListID = "dwAccessListID";
        public const string COL_AccessListItem_AccessListDBID = "dwAccessListDBID";
        public const string COL_AccessListItem_UserOrGroupID = "dwUserOrGroupID";
        public const string COL_AccessListItem_UserOrGroupDBID = "dwUserOrGroupDBID";

        /// <summary>
        /// AccessList rows add just a name and a comment to the shared columns.
        /// </summary>
        public const string COL_AccessList_AccessListID = "dwAccessListID";
        public const string COL_AccessList_AccessListDBID = "dwAccessListDBID";
        public const string COL_AccessList_CatalogID = "dwCatalogID";
        public const string COL_AccessList_ChangeCount = "dwChangeCount";
        public const string COL_AccessList_Flags = "dwFlags";
        public const string COL_AccessList_Name = "szName";
        public const string COL_AccessList_Comment = "szComment";

        /// <summary>
        /// UserProperty has two user references: the owning dwUserID pair and the dwDelegateUserID
        /// pair; the relations REL_User_UserProperty and REL_DelegateUser_UserProperty carry the
        /// same two roles in their names.
        /// </summary>
        public const string COL_UserProperty_UserPropertyID = "dwUserPropertyID";
        public const string COL_UserProperty_UserPropertyDBID = "dwUserPropertyDBID";
        public const string COL_UserProperty_CatalogID = "dwCatalogID";
        public const string COL_UserProperty_ChangeCount = "dwChangeCount";
        public const string COL_UserProperty_Flags = "dwFlags";
        public const string COL_UserProperty_UserID = "dwUserID";
        public const string COL_UserProperty_UserDBID = "dwUserDBID";
        public const string COL_UserProperty_Key = "szKey";
        public const string COL_UserProperty_IntValue = "dwValue";
        public const string COL_UserProperty_StrValue = "szValue";
        public const string COL_UserProperty_Fulltext = "ftValue";
        public const string COL_UserProperty_TimeStamp = "decTimeStamp";
        public const string COL_UserProperty_DelegateUserID = "dwDelegateUserID";
        public const string COL_UserProperty_DelegateUserDBID = "dwDelegateUserDBID";

        public const string COL_Vector_VectorID = "dwVectorID";
        public const string COL_Vector_VectorDBID = "dwVectorDBID";
        public const string COL_Vector_CatalogID = "dwCatalogID";
        public const string COL_Vector_ChangeCount = "dwChangeCount";
        public const string COL_Vector_Flags = "dwFlags";
        public const string COL_Vector_DocID = "dwDocID";
        public const string COL_Vector_DocDBID = "dwDocDBID";
        public const string COL_Vector_AttrID = "dwAttrID";
        public const string COL_Vector_AttrDBID = "dwAttrDBID";
        public const string COL_Vector_Column = "dwColumn";
        public const string COL_Vector_Row = "dwRow";
        public const string COL_Vector_StrValue = "szValue";
        public const string COL_Vector_IntValue = "dwValue";
        public const string COL_Vector_DecValue = "decValue";
        public const string COL_Vector_BoolValue = "blValue";
        public const string COL_Vector_FloatValue = "lfValue";

        /// <summary>
        /// TTSVector repeats all sixteen Vector column values one for one.
        /// </summary>
        public const string COL_TTSVector_VectorID = "dwVectorID";
        public const string COL_TTSVector_VectorDBID = "dwVectorDBID";
        public const string COL_TTSVector_CatalogID = "dwCatalogID";
        public const string COL_TTSVector_ChangeCount = "dwChangeCount";
        public const string COL_TTSVector_Flags = "dwFlags";
        public const string COL_TTSVector_DocID = "dwDocID";
        public const string COL_TTSVector_DocDBID = "dwDocDBID";
        public const string COL_TTSVector_AttrID = "dwAttrID";
        public const string COL_TTSVector_AttrDBID = "dwAttrDBID";
        public const string COL_TTSVector_Column = "dwColumn";
        public const string COL_TTSVector_Row = "dwRow";
        public const string COL_TTSVector_StrValue = "szValue";
        public const string COL_TTSVector_IntValue = "dwValue";
        public const string COL_TTSVector_DecValue = "decValue";
        public const string COL_TTSVector_BoolValue = "blValue";
        public const string COL_TTSVector_FloatValue = "lfValue";

        /// <summary>
        /// The identifiers say AttrDefaultInfoID/DBID, but the values are "dwAttributeDefaultID"
        /// and "dwAttributeDefaultDBID"; the value is the column name callers get, so go by it when
        /// matching columns.
        /// </summary>
        public const string COL_AttributeDefaultInfo_AttrDefaultInfoID = "dwAttributeDefaultID";
        public const string COL_AttributeDefaultInfo_AttrDefaultInfoDBID = "dwAttributeDefaultDBID";
        public const string COL_AttributeDefaultInfo_CatalogID = "dwCatalogID";
        public const string COL_AttributeDefaultInfo_ChangeCount = "dwChangeCount";
        public const string COL_AttributeDefaultInfo_Flags = "dwFlags";
        public const string COL_AttributeDefaultInfo_ObjectTypeAttrID = "dwObjectTypeAttrID";
        public const string COL_AttributeDefaultInfo_ObjectTypeAttrDBID = "dwObjectTypeAttrDBID";
        public const string COL_AttributeDefaultInfo_Column = "dwColumn";
        public const string COL_AttributeDefaultInfo_Row = "dwRow";
        public const string COL_AttributeDefaultInfo_StrValue = "szValue";
        public const string COL_AttributeDefaultInfo_IntValue = "dwValue";
        public const string COL_AttributeDefaultInfo_DecValue = "decValue";
        public const string COL_AttributeDefaultInfo_BoolValue = "blValue";
        public const string COL_AttributeDefaultInfo_FloatValue = "lfValue";

        /// <summary>
        /// DomainInfo is the smallest group: its key pair, catalog id, change count, a domain name
        /// and flags.
        /// </summary>
        public const string COL_DomainInfo_DomainID = "dwDomainID";
        public const string COL_DomainInfo_DomainDBID = "dwDomainDBID";
        public const string COL_DomainInfo_CatalogID = "dwCatalogID";
        public const string COL_DomainInfo_ChangeCount = "dwChangeCount";
        public const string COL_DomainInfo_DomainName = "szDomainName";
        public const string COL_DomainInfo_Flags = "dwFlags";

        /// <summary>
        /// Language rows carry dwWinLangID and szLanguageName; SETTING_DefaultLangID and
        /// SYSINFO_DefaultLanguageID are spelled differently, so each key works only with its own
        /// lookup.
        /// </summary>
        public const string COL_Language_LanguageID = "dwLanguageID";
        public const string COL_Language_LanguageDBID = "dwLanguageDBID";
        public const string COL_Language_CatalogID = "dwCatalogID";
        public const string COL_Language_ChangeCount = "dwChangeCount";
        public const string COL_Language_Flags = "dwFlags";
        public const string COL_Language_WinLangID = "dwWinLangID";
        public const string COL_Language_LanguageName = "szLanguageName";
        public const string COL_Language_Comment = "szComment";

        /// <summary>
        /// Translation rows key a text by szKeyName, a language pair and dwReferenceCatalogID, and
        /// hold szTranslation plus a comment; the WMDESC_TRANSLATION positions list language id,
        /// language name and translation.
        /// </summary>
        public const string COL_Translation_TranslationID = "dwTranslationID";
        public const string COL_Translation_TranslationDBID = "dwTranslationDBID";
        public const string COL_Translation_CatalogID = "dwCatalogID";
        public const string COL_Translation_ChangeCount = "dwChangeCount";
        public const string COL_Translation_Flags = "dwFlags";
        public const string COL_Translation_LanguageID = "dwLanguageID";
        public const string COL_Translation_LanguageDBID = "dwLanguageDBID";
        public const string COL_Translation_ReferenceCatalogID = "dwReferenceCatalogID";
        public const string COL_Translation_KeyName = "szKeyName";
        public const string COL_Translation_Translation = "szTranslation";
        public const string COL_Translation_Comment = "szComment";

        public const string COL_CustomData_CustomDataID = "dwCustomDataID";
        public const string COL_CustomData_CustomDataDBID = "dwCustomDataDBID";
        public const string COL_CustomData_CatalogID = "dwCatalogID";
        public const string COL_CustomData_ChangeCount = "dwChangeCount";
        public const string COL_CustomData_Flags = "dwFlags";
        public const string COL_CustomData_CustomerID = "dwCustomerID";
        public const string COL_CustomData_Key = "szKey";
        public const string COL_CustomData_IntValue1 = "dwValue1";
        public const string COL_CustomData_IntValue2 = "dwValue2";
        public const string COL_CustomData_IntValue3 = "dwValue3";
        public const string COL_CustomData_IntValue4 = "dwValue4";
        public const string COL_CustomData_IntValue5 = "dwValue5";
        public const string COL_CustomData_IntValue6 = "dwValue6";
        public const string COL_CustomData_IntValue7 = "dwValue7";
        public const string COL_CustomData_IntValue8 = "dwValue8";
        public const string COL_CustomData_IntValue9 = "dwValue9";
        public const string COL_CustomData_StrValue1 = "szValue1";
        public const string COL_CustomData_StrValue2 = "szValue2";
        public const string COL_CustomData_StrValue3 = "szValue3";
        public const string COL_CustomData_StrValue4 = "szValue4";
        public const string COL_CustomData_StrValue5 = "szValue5";
        public const string COL_CustomData_StrValue6 = "szValue6";
        public const string COL_CustomData_StrValue7 = "szValue7";
        public const string COL_CustomData_StrValue8 = "szValue8";
        public const string COL_CustomData_StrValue9 = "szValue9";
        /// <summary>
        /// The date slots are dwDate1 to dwDate5 and the boolean slots blBool1 to blBool5, stopping
        /// at five where the integer and string slots go to nine; numbering here starts at 1,
        /// whereas the Data slots of LockInfo and AttributeViewInfo start at 00.
        /// </summary>
        public const string COL_CustomData_DateValue1 = "dwDate1";
        public const string COL_CustomData_DateValue2 = "dwDate2";
        public const string COL_CustomData_DateValue3 = "dwDate3";
        public const string COL_CustomData_DateValue4 = "dwDate4";
        public const string COL_CustomData_DateValue5 = "dwDate5";
        public const string COL_CustomData_BoolValue1 = "blBool1";
        public const string COL_CustomData_BoolValue2 = "blBool2";
        public const string COL_CustomData_BoolValue3 = "blBool3";
        public const string COL_CustomData_BoolValue4 = "blBool4";
        public const string COL_CustomData_BoolValue5 = "blBool5";
        public const string COL_CustomData_Fulltext = "ftValue";
        public const string COL_CustomData_TimeStamp = "decTimeStamp";

        public const string COL_CopyAccessRight_CopyAccessRightID = "dwCopyAccessRightID";
        public const string COL_CopyAccessRight_CopyAccessRightDBID = "dwCopyAccessRightDBID";
        public const string COL_CopyAccessRight_CatalogID = "dwCatalogID";
        public const string COL_CopyAccessRight_ChangeCount = "dwChangeCount";
        public const string COL_CopyAccessRight_Flags = "dwFlags";
        public const string COL_CopyAccessRight_ReferenceCatalogID = "dwReferenceCatalogID";
        public const string COL_CopyAccessRight_AccessRight = "dwAccessRight";
        public const string COL_CopyAccessRight_ObjectID = "dwObjectTypeID";
        public const string COL_CopyAccessRight_ObjectDBID = "dwObjectTypeDBID";
        public const string COL_CopyAccessRight_UserOrGroupID = "dwUserOrGroupID";
        public const string COL_CopyAccessRight_UserOrGroupDBID = "dwUserOrGroupDBID";

        public const string COL_AdminAccessRight_AdminAccessRightID = "dwAdminAccessRightID";
        public const string COL_AdminAccessRight_AdminAccessRightDBID = "dwAdminAccessRightDBID";
        public const string COL_AdminAccessRight_CatalogID = "dwCatalogID";
        public const string COL_AdminAccessRight_ChangeCount = "dwChangeCount";
        public const string COL_AdminAccessRight_Flags = "dwFlags";
        public const string COL_AdminAccessRight_ReferenceCatalogID = "dwReferenceCatalogID";
        public const string COL_AdminAccessRight_AccessRight = "dwAccessRight";
        public const string COL_AdminAccessRight_ObjectID = "dwObjectTypeID";
        public const string COL_AdminAccessRight_ObjectDBID = "dwObjectTypeDBID";
        public const string COL_AdminAccessRight_UserOrGroupID = "dwUserOrGroupID";
        public const string COL_AdminAccessRight_UserOrGroupDBID = "dwUserOrGroupDBID";

        // manager process
        public const string COL_Event_EventID = "dwWMEventID";
        /// <summary>
        /// Event rows add only a name, a description and a comment to the shared columns.
        /// </summary>
        public const string COL_Event_EventDBID = "dwWMEventDBID";
        public const string COL_Event_CatalogID = "dwCatalogID";
        public const string COL_Event_ChangeCount = "dwChangeCount";
        public const string COL_Event_Flags = "dwFlags";
        public const string COL_Event_Name = "szName";
        public const string COL_Event_Description = "szDescription";
        public const string COL_Event_Comment = "szComment";

        /// <summary>
        /// EventLog rows also record priority, status, a user pair, IP address, timestamp, process,
        /// info text and the object's version id and number.
        /// </summary>
        public const string COL_EventLog_EventLogID = "dwEventLogID";
        public const string COL_EventLog_EventLogDBID = "dwEventLogDBID";
        public const string COL_EventLog_CatalogID = "dwCatalogID";
        public const string COL_EventLog_ChangeCount = "dwChangeCount";
        public const string COL_EventLog_Flags = "dwFlags";
        public const string COL_EventLog_ReferenceCatalogID = "dwReferenceCatalogID";
        public const string COL_EventLog_ObjectID = "dwObjectTypeID";
        public const string COL_EventLog_ObjectDBID = "dwObjectTypeDBID";
        public const string COL_EventLog_Path = "szPath";
        public const string COL_EventLog_EventID = "dwWMEventID";
        public const string COL_EventLog_EventDBID = "dwWMEventDBID";
        public const string COL_EventLog_Priority = "dwPriority";
        public const string COL_EventLog_Status = "dwStatus";
        public const string COL_EventLog_UserID = "dwUserID";
        public const string COL_EventLog_UserDBID = "dwUserDBID";
        public const string COL_EventLog_IPAddress = "szIPAddress";
        public const string COL_EventLog_TimeStamp = "decTimeStamp";
        public const string COL_EventLog_Process = "szProcess";
        public const string COL_EventLog_Info = "szInfo";
        public const string COL_EventLog_VersionID = "dwVersionID";
        public const string COL_EventLog_VersionNumber = "dwVersionNumber";

        /// <summary>
        /// Filter rows hold dwSource and szSearchText; they reach rules only through RuleFilter
        /// rows.
        /// </summary>
        public const string COL_Filter_FilterID = "dwFilterID";
        public const string COL_Filter_FilterDBID = "dwFilterDBID";
        public const string COL_Filter_CatalogID = "dwCatalogID";
        public const string COL_Filter_ChangeCount = "dwChangeCount";
        public const string COL_Filter_Flags = "dwFlags";
        public const string COL_Filter_Source = "dwSource";
        public const string COL_Filter_SearchText = "szSearchText";

        /// <summary>
        /// Job rows carry a server DN, a user name and display name, a domain user or group, an
        /// item path and a type.
        /// </summary>
        public const string COL_Job_JobID = "dwJobID";
        public const string COL_Job_JobDBID = "dwJobDBID";
        public const string COL_Job_CatalogID = "dwCatalogID";
        public const string COL_Job_ChangeCount = "dwChangeCount";
        public const string COL_Job_Flags = "dwFlags";
        public const string COL_Job_ServerDN = "szServerDN";
        public const string COL_Job_UserName = "szUserName";
        public const string COL_Job_UserDisplayName = "szUserDisplayName";
        public const string COL_Job_DomainUserOrGroup = "szDomainUserOrGroup";
        public const string COL_Job_ItemPath = "szItemPath";
        public const string COL_Job_Type = "dwType";

        /// <summary>
        /// Rule is the widest group here, with thirty-five constants covering message age, size and
        /// format, path and naming formats, access-right mode, server connection and timeout
        /// columns, mailbox size, pre- and post-processing scripts, worker thread count and a rule
        /// type.
        /// </summary>
        public const string COL_Rule_RuleID = "dwRuleID";
        public const string COL_Rule_RuleDBID = "dwRuleDBID";
        public const string COL_Rule_CatalogID = "dwCatalogID";
        public const string COL_Rule_ChangeCount = "dwChangeCount";
        public const string COL_Rule_Flags = "dwFlags";
        public const string COL_Rule_MsgAge = "dwMsgAge";
        public const string COL_Rule_MsgSize = "dwMsgSize";
        public const string COL_Rule_Format = "dwFormat";
        public const string COL_Rule_WDPath = "szWDPath";
        public const string COL_Rule_RuleName = "szRuleName";
        public const string COL_Rule_FolderDateFormat = "szFolderDateFormat";
        public const string COL_Rule_IndexName = "szIndexName";
        public const string COL_Rule_AccessRightMode = "dwAccessRightMode";
        public const string COL_Rule_AdminUser = "szAdminUser";
        public const string COL_Rule_ExtractAttachmentDays = "dwExtractAttachmentDays";
        public const string COL_Rule_MarkArchivedDays = "dwMarkArchivedDays";
        public const string COL_Rule_NoOfSubjChars = "dwNoOfSubjChars";
        public const string COL_Rule_ApplyPathRules = "dwApplyPathRules";
        public const string COL_Rule_DateFormat = "szDateFormat";
        public const string COL_Rule_TimeFormat = "szTimeFormat";
        public const string COL_Rule_ProcessWindreamMsg = "dwProcessWindreamMsg";
        public const string COL_Rule_IndexWindreamMsg = "dwIndexWindreamMsg";
        public const string COL_Rule_AddRecCCBCCType = "dwAddRecCCBCCType";
        public const string COL_Rule_WindreamServer = "szWindreamServer";
        public const string COL_Rule_WindreamUser = "szWindreamUser";
        public const string COL_Rule_WindreamUserPassword = "szWindreamUserPassword";
        public const string COL_Rule_WindreamUserDomain = "szWindreamUserDomain";
        public const string COL_Rule_WindreamTimeout = "dwWindreamTimeout";
        public const string COL_Rule_ChangeWindreamServerName = "szChangeWindreamServerName";
        public const string COL_Rule_MailBoxSizeMB = "dwMailBoxSizeMB";
        public const string COL_Rule_MsgAgeType = "dwMsgAgeType";
        public const string COL_Rule_PreProcessingScript = "szPreProcessingScript";
        public const string COL_Rule_PostProcessingScript = "szPostProcessingScript";
        public const string COL_Rule_MailWorkerThreads = "dwMailWorkerThreads";
        public const string COL_Rule_RuleType = "dwRuleType";

        public const string COL_RuleFilter_RuleFilterID = "dwWMExRuleFilterID";
        public const string COL_RuleFilter_RuleFilterDBID = "dwWMExRuleFilterDBID";
        public const string COL_RuleFilter_CatalogID = "dwCatalogID";
        public const string COL_RuleFilter_ChangeCount = "dwChangeCount";
        public const string COL_RuleFilter_Flags = "dwFlags";
        public const string COL_RuleFilter_RuleID = "dwRuleID";
        public const string COL_RuleFilter_RuleDBID = "dwRuleDBID";
        public const string COL_RuleFilter_FilterID = "dwFilterID";
        public const string COL_RuleFilter_FilterDBID = "dwFilterDBID";
        public const string COL_RuleFilter_Operator = "dwOperator";

        public const string COL_Subscription_SubscriptionID = "dwSubscriptionID";
        public const string COL_Subscription_SubscriptionDBID = "dwSubscriptionDBID";
        public const string COL_Subscription_CatalogID = "dwCatalogID";
        public const string COL_Subscription_ChangeCount = "dwChangeCount";
        public const string COL_Subscription_Flags = "dwFlags";
        public const string COL_Subscription_ReferenceCatalogID = "dwReferenceCatalogID";
        public const string COL_Subscription_ObjectID = "dwObjectTypeID";
        public const string COL_Subscription_ObjectDBID = "dwObjectTypeDBID";
        public const string COL_Subscription_Path = "szPath";
        public const string COL_Subscription_EventID = "dwWMEventID";
        public const string COL_Subscription_EventDBID = "dwWMEventDBID";
        public const string COL_Subscription_UserOrGroupID = "dwUserOrGroupID";
        public const string COL_Subscription_UserOrGroupDBID = "dwUserOrGroupDBID";

        /// <summary>
        /// Task rows point to one job and one rule by key pairs and add a source type, szExPath, a
        /// task name and a default folder column.
        /// </summary>
        public const string COL_Task_TaskID = "dwWMExTaskID";
        public const string COL_Task_TaskDBID = "dwWMExTaskDBID";
        public const string COL_Task_CatalogID = "dwCatalogID";
        public const string COL_Task_ChangeCount = "dwChangeCount";
        public const string COL_Task_Flags = "dwFlags";
        public const string COL_Task_JobID = "dwJobID";
        public const string COL_Task_JobDBID = "dwJobDBID";
        public const string COL_Task_RuleID = "dwRuleID";
        public const string COL_Task_RuleDBID = "dwRuleDBID";
        public const string COL_Task_SourceType = "dwSourceType";
        public const string COL_Task_ExPath = "szExPath";
        public const string COL_Task_TaskName = "szTaskName";
        public const string COL_Task_DefaultFolder = "dwDefaultFolder";

        /// <summary>
        /// Apart from its own dwBasePropertyID pair, BaseProperty repeats Vector's columns one for
        /// one, and TTSBaseProperty repeats BaseProperty's sixteen values again.
        /// </summary>
        public const string COL_BaseProperty_BasePropertyID = "dwBasePropertyID";
        public const string COL_BaseProperty_BasePropertyDBID = "dwBasePropertyDBID";
        public const string COL_BaseProperty_CatalogID = "dwCatalogID";
        public const string COL_BaseProperty_ChangeCount = "dwChangeCount";
        public const string COL_BaseProperty_Flags = "dwFlags";
        public const string COL_BaseProperty_DocID = "dwDocID";
        public const string COL_BaseProperty_DocDBID = "dwDocDBID";
        public const string COL_BaseProperty_AttrID = "dwAttrID";
        public const string COL_BaseProperty_AttrDBID = "dwAttrDBID";
        public const string COL_BaseProperty_Column = "dwColumn";
        public const string COL_BaseProperty_Row = "dwRow";
        public const string COL_BaseProperty_StrValue = "szValue";
        public const string COL_BaseProperty_IntValue = "dwValue";
        public const string COL_BaseProperty_DecValue = "decValue";
        public const string COL_BaseProperty_BoolValue = "blValue";
        public const string COL_BaseProperty_FloatValue = "lfValue";

        /// <summary>
        /// Signature rows tie a document pair to a user pair with a user name, timestamp, reason
        /// and ftSignature; TTSSignature repeats all thirteen values.
        /// </summary>
        public const string COL_Signature_SignatureID = "dwSignatureID";
        public const string COL_Signature_SignatureDBID = "dwSignatureDBID";
        public const string COL_Signature_CatalogID = "dwCatalogID";
        public const string COL_Signature_ChangeCount = "dwChangeCount";
        public const string COL_Signature_Flags = "dwFlags";
        public const string COL_Signature_DocID = "dwDocID";
        public const string COL_Signature_DocDBID = "dwDocDBID";
        public const string COL_Signature_UserID = "dwUserID";
        public const string COL_Signature_UserDBID = "dwUserDBID";
        public const string COL_Signature_UserName = "szUserName";
        public const string COL_Signature_TimeStamp = "decTimeStamp";
        public const string COL_Signature_Reason = "szReason";
        public const string COL_Signature_Signature = "ftSignature";

        public const string COL_TTSBaseProperty_BasePropertyID = "dwBasePropertyID";
        public const string COL_TTSBaseProperty_BasePropertyDBID = "dwBasePropertyDBID";
        public const string COL_TTSBaseProperty_CatalogID = "dwCatalogID";
        public const string COL_TTSBaseProperty_ChangeCount = "dwChangeCount";
        public const string COL_TTSBaseProperty_Flags = "dwFlags";
        public const string COL_TTSBaseProperty_DocID = "dwDocID";
        public const string COL_TTSBaseProperty_DocDBID = "dwDocDBID";
        public const string COL_TTSBaseProperty_AttrID = "dwAttrID";
        public const string COL_TTSBaseProperty_AttrDBID = "dwAttrDBID";
        public const string COL_TTSBaseProperty_Column = "dwColumn";
        public const string COL_TTSBaseProperty_Row = "dwRow";
        public const string COL_TTSBaseProperty_StrValue = "szValue";
        public const string COL_TTSBaseProperty_IntValue = "dwValue";
        public const string COL_TTSBaseProperty_DecValue = "decValue";
        public const string COL_TTSBaseProperty_BoolValue = "blValue";
        public const string COL_TTSBaseProperty_FloatValue = "lfValue";

        public const string COL_TTSSignature_SignatureID = "dwSignatureID";
        public const string COL_TTSSignature_SignatureDBID = "dwSignatureDBID";
        public const string COL_TTSSignature_CatalogID = "dwCatalogID";
        public const string COL_TTSSignature_ChangeCount = "dwChangeCount";
        public const string COL_TTSSignature_Flags = "dwFlags";
        public const string COL_TTSSignature_DocID = "dwDocID";
        public const string COL_TTSSignature_DocDBID = "dwDocDBID";
        public const string COL_TTSSignature_UserID = "dwUserID";
        public const string COL_TTSSignature_UserDBID = "dwUserDBID";
        public const string COL_TTSSignature_UserName = "szUserName";
        public const string COL_TTSSignature_TimeStamp = "decTimeStamp";
        public const string COL_TTSSignature_Reason = "szReason";
        public const string COL_TTSSignature_Signature = "ftSignature";

        /// <summary>
        /// MenuItem rows have a name, a script, show-status and show-not-status columns, an edit
        /// mode, dwValueOrdNr and szExtension; SubMenu repeats each MenuItem value except
        /// szExtension.
        /// </summary>
        public const string COL_MenuItem_WMMenuID = "dwWMMenuID";
        public const string COL_MenuItem_WMMenuDBID = "dwWMMenuDBID";
        public const string COL_MenuItem_CatalogID = "dwCatalogID";
        public const string COL_MenuItem_ChangeCount = "dwChangeCount";
        public const string COL_MenuItem_Flags = "dwFlags";
        public const string COL_MenuItem_ParentID = "dwParentID";
        public const string COL_MenuItem_ParentDBID = "dwParentDBID";
        public const string COL_MenuItem_ReferenceCatalogID = "dwReferenceCatalogID";
        public const string COL_MenuItem_Name = "szName";
        public const string COL_MenuItem_Script = "szScript";
        public const string COL_MenuItem_ShowStatus = "dwShowStatus";
        public const string COL_MenuItem_ShowNotStatus = "dwShowNotStatus";
        public const string COL_MenuItem_EditMode = "dwEditMode";
        public const string COL_MenuItem_ValueOrdNr = "dwValueOrdNr";
        public const string COL_MenuItem_Extension = "szExtension";

        public const string COL_SubMenu_WMMenuID = "dwWMMenuID";
        public const string COL_SubMenu_WMMenuDBID = "dwWMMenuDBID";
        public const string COL_SubMenu_CatalogID = "dwCatalogID";
        public const string COL_SubMenu_ChangeCount = "dwChangeCount";
        public const string COL_SubMenu_Flags = "dwFlags";
        public const string COL_SubMenu_ParentID = "dwParentID";
        public const string COL_SubMenu_ParentDBID = "dwParentDBID";
        public const string COL_SubMenu_ReferenceCatalogID = "dwReferenceCatalogID";
        public const string COL_SubMenu_Name = "szName";
        public const string COL_SubMenu_Script = "szScript";
        public const string COL_SubMenu_ShowStatus = "dwShowStatus";
        public const string COL_SubMenu_ShowNotStatus = "dwShowNotStatus";
        public const string COL_SubMenu_EditMode = "dwEditMode";
        public const string COL_SubMenu_ValueOrdNr = "dwValueOrdNr";

        public const string COL_WMServer_WMServerID = "dwWMServerID";
        public const string COL_WMServer_WMServerDBID = "dwWMServerDBID";
        public const string COL_WMServer_CatalogID = "dwCatalogID";
        public const string COL_WMServer_ChangeCount = "dwChangeCount";
        public const string COL_WMServer_Flags = "dwFlags";
        public const string COL_WMServer_Name = "szName";
        public const string COL_WMServer_DMSService = "szDMSService";
        public const string COL_WMServer_UNCPrefix = "szUNCPrefix";
        public const string COL_WMServer_TCPService = "szTCPService";
        public const string COL_WMServer_TCPPort = "dwTCPPort";
        public const string COL_WMServer_DriveLetter = "szDriveLetter";
        public const string COL_WMServer_Modules = "dwModules";
        public const string COL_WMServer_MappedSubDir = "szMappedSubDir";
        public const string COL_WMServer_LicenseKey = "szLicenseKey";
        public const string COL_WMServer_Comment = "szComment";

        /// <summary>
        /// COL_StatisticalSemantics stands alone, outside any table group; SYSINFO_SupportSemantics
        /// and GETVALUES_SemanticPhrases share its word.
        /// </summary>
        public const string COL_StatisticalSemantics = "StatisticalSemantics";
        #endregion


        #region Relations
        /// <summary>
        /// Relation names are not unique on their own: "Parent", "AccessRight" and
        /// "RightsUsersAndGroups" recur for many source entities, so only the pair of source entity
        /// and name tells them apart. The TTS relation constants reuse the values of the main ones.
        /// </summary>
        public const string REL_Document_RightsUsersAndGroups = "RightsUsersAndGroups";
        public const string REL_Document_Fulltext = "Fulltext";
        public const string REL_Document_AccessRight = "AccessRight";
        public const string REL_Document_HistoryEntry = "History";
        public const string REL_Document_ObjectType = "ObjectType";
        public const string REL_Document_Parent = "Parent";
        /// <summary>
        /// Some relations put "WM" before a common word ("WMUser", "WMSignature") while others do
        /// not ("Owner", "Parent"); copy the constant rather than guessing the prefix.
        /// </summary>
        public const string REL_Document_User = "WMUser";
        public const string REL_Document_LockInfo = "LockInfo";
        public const string REL_Document_Owner = "Owner";
        public const string REL_Document_WorkLockUser = "WorkLockUser";
        public const string REL_Document_Signature = "WMSignature";
        public const string REL_Document_ACL = "ACL";
        public const string REL_Document_VectorItem = "VectorItem";
        /// <summary>
        /// VectorItem and VectorMatrix are separate relations on Document and Folder; the TTS
        /// document and folder sets list VectorItem but neither VectorMatrix nor LockInfo, and add
        /// BaseProperty instead.
        /// </summary>
        public const string REL_Document_VectorMatrix = "VectorMatrix";

        public const string REL_Folder_RightsUsersAndGroups = "RightsUsersAndGroups";
        public const string REL_Folder_Fulltext = "Fulltext";
        public const string REL_Folder_AccessRight = "AccessRight";
        public const string REL_Folder_HistoryEntry = "History";
        public const string REL_Folder_ObjectType = "ObjectType";
        public const string REL_Folder_Parent = "Parent";
        public const string REL_Folder_User = "WMUser";
        public const string REL_Folder_LockInfo = "LockInfo";
        public const string REL_Folder_Owner = "Owner";
        public const string REL_Folder_WorkLockUser = "WorkLockUser";
        public const string REL_Folder_Signature = "WMSignature";
        public const string REL_Folder_CopyRight = "CopyRight";
        public const string REL_Folder_ACL = "ACL";
        public const string REL_Folder_VectorItem = "VectorItem";
        public const string REL_Folder_SubObjects = "SubObjects";
        public const string REL_Folder_VectorMatrix = "VectorMatrix";
        public const string REL_Folder_CopyRightsUsersAndGroups = "CopyRightsUsersAndGroups";

        /// <summary>
        /// History, Fulltext, LockInfo and Signature each name their owner relation "Parent" and,
        /// where they have one, their user relation "WMUser".
        /// </summary>
        public const string REL_History_User = "WMUser";
        public const string REL_History_Parent = "Parent";

        public const string REL_Fulltext_Attribute = "Attribute";
        public const string REL_Fulltext_Parent = "Parent";

        public const string REL_LockInfo_User = "WMUser";
        public const string REL_LockInfo_Parent = "Parent";

        public const string REL_VectorItem_Attribute = "Attribute";

        public const string REL_BaseProperty_Attribute = "Attribute";

        public const string REL_Signature_User = "WMUser";
        public const string REL_Signature_Parent = "Parent";

        public const string REL_TTSDocument_RightsUsersAndGroups = "RightsUsersAndGroups";
        public const string REL_TTSDocument_TTSFulltext = "Fulltext";
        public const string REL_TTSDocument_TTSAccessRight = "AccessRight";
        public const string REL_TTSDocument_TTSHistoryEntry = "History";
        public const string REL_TTSDocument_ObjectType = "ObjectType";
        public const string REL_TTSDocument_Parent = "Parent";
        public const string REL_TTSDocument_User = "WMUser";
        public const string REL_TTSDocument_Owner = "Owner";
        public const string REL_TTSDocument_WorkLockUser = "WorkLockUser";
        public const string REL_TTSDocument_TTSSignature = "WMSignature";
        public const string REL_TTSDocument_ACL = "ACL";
        public const string REL_TTSDocument_TTSVectorItem = "VectorItem";
        public const string REL_TTSDocument_TTSBaseProperty = "BaseProperty";

        public const string REL_TTSFolder_RightsUsersAndGroups = "RightsUsersAndGroups";
        public const string REL_TTSFolder_TTSFulltext = "Fulltext";
        public const string REL_TTSFolder_TTSAccessRight = "AccessRight";
        public const string REL_TTSFolder_TTSHistoryEntry = "History";
        public const string REL_TTSFolder_ObjectType = "ObjectType";
        public const string REL_TTSFolder_Parent = "Parent";
        public const string REL_TTSFolder_User = "WMUser";
        public const string REL_TTSFolder_Owner = "Owner";
        public const string REL_TTSFolder_WorkLockUser = "WorkLockUser";
        public const string REL_TTSFolder_TTSSignature = "WMSignature";
        public const string REL_TTSFolder_ACL = "ACL";
        public const string REL_TTSFolder_TTSVectorItem = "VectorItem";
        public const string REL_TTSFolder_TTSBaseProperty = "BaseProperty";

        public const string REL_TTSHistory_User = "WMUser";

        public const string REL_TTSFulltext_Attribute = "Attribute";

        public const string REL_Attribute_AccessRight = "AccessRight";
        public const string REL_Attribute_RightsUsersAndGroups = "RightsUsersAndGroups";

        /// <summary>
        /// ObjectType relations include two object-store links, ArchiveObjectStore and
        /// EditObjectStore, beside TabPages and TypeAttributes.
        /// </summary>
        public const string REL_ObjectType_ArchiveObjectStore = "ArchiveObjectStore";
        public const string REL_ObjectType_EditObjectStore = "EditObjectStore";
        public const string REL_ObjectType_TabPage = "TabPages";
        public const string REL_ObjectType_ObjectTypeAttribute = "TypeAttributes";
        public const string REL_ObjectType_AccessRight = "AccessRight";
        public const string REL_ObjectType_RightsUsersAndGroups = "RightsUsersAndGroups";

        public const string REL_ObjectTypeAttribute_Attribute = "Attribute";
        public const string REL_ObjectTypeAttribute_AttributeDefaultInfo = "AttributeDefaultInfo";
        public const string REL_ObjectTypeAttribute_AttributeViewInfo = "AttributeViewInfo";

        /// <summary>
        /// From a tab page the view infos are reached by the plural "ViewInfos", while from an
        /// object-type attribute the same kind of row is reached by "AttributeViewInfo"; back from
        /// AttributeViewInfo the names are "Attribute", "ChoiceList" and "TabPage".
        /// </summary>
        public const string REL_TabPage_AttributeViewInfo = "ViewInfos";
        public const string REL_AttributeViewInfo_ObjectTypeAttribute = "Attribute";
        public const string REL_AttributeViewInfo_ChoiceList = "ChoiceList";
        public const string REL_AttributeViewInfo_TabPage = "TabPage";
        public const string REL_ChoiceList_ChoiceListItem = "ChoiceListItems";
        public const string REL_ChoiceList_AccessRight = "AccessRight";
        public const string REL_ChoiceList_RightsUsersAndGroups = "RightsUsersAndGroups";

        public const string REL_ObjectStore_AccessRight = "AccessRight";
        public const string REL_ObjectStore_RightsUsersAndGroups = "RightsUsersAndGroups";

        /// <summary>
        /// REL_TTSAccessRight_UserOrGroup has the same value as REL_AccessRight_UserOrGroup,
        /// "AccessRightUserOrGroup", while the reverse names from UserOrGroup, User and GroupInfo
        /// do keep TTS apart, for example "UserOrGroupTTSAccessRight".
        /// </summary>
        public const string REL_AccessRight_UserOrGroup = "AccessRightUserOrGroup";
        public const string REL_CopyAccessRight_UserOrGroup = "CopyAccessRightUserOrGroup";
        public const string REL_AdminAccessRight_UserOrGroup = "AdminAccessRightUserOrGroup";
        public const string REL_TTSAccessRight_UserOrGroup = "AccessRightUserOrGroup";

        public const string REL_UserOrGroup_AccessRight = "UserOrGroupAccessRight";
        public const string REL_UserOrGroup_TTSAccessRight = "UserOrGroupTTSAccessRight";
        public const string REL_UserOrGroup_AdminAccessRight = "UserOrGroupAdminAccessRight";
        public const string REL_UserGroup_GroupInfo = "UserGroupGroupInfo";
        public const string REL_UserGroup_UserOrGroup = "UserGroupUserOrGroup";

        /// <summary>
        /// AccessList reaches its items by "AccessListItems" and its members by "UsersAndGroups";
        /// REL_GroupInfo_UsersAndGroups has that same value.
        /// </summary>
        public const string REL_AccessList_AccessListItem = "AccessListItems";
        public const string REL_AccessList_UsersAndGroups = "UsersAndGroups";
        public const string REL_AccessListItem_UserOrGroup = "AccessListItemUserOrGroup";
        public const string REL_UserOrGroup_AccessListItem = "UserOrGroupAccessListItem";

        public const string REL_User_AccessRight = "UserAccessRight";
        public const string REL_User_TTSAccessRight = "UserTTSAccessRight";
        public const string REL_User_UserGroup = "UserUserGroups";
        public const string REL_User_Groups = "Groups";
        public const string REL_User_UserProperty = "UserProperty";
        public const string REL_DelegateUser_UserProperty = "DelegateUserProperty";

        /// <summary>
        /// These relations reuse plural names: "Rules" comes from Filter, Job, RuleFilter and Task;
        /// "Jobs" from Rule and Task; "Tasks" from Job and Rule; "Filters" from Rule and
        /// RuleFilter; "RuleFilter" from Filter and Rule.
        /// </summary>
        public const string REL_Filter_RuleFilter = "RuleFilter";
        public const string REL_Filter_Rule = "Rules";

        public const string REL_Job_Rule = "Rules";
        public const string REL_Job_Task = "Tasks";

        public const string REL_Rule_Job = "Jobs";
        public const string REL_Rule_Task = "Tasks";
        public const string REL_Rule_RuleFilter = "RuleFilter";
        public const string REL_Rule_Filter = "Filters";

        public const string REL_RuleFilter_Rule = "Rules";
        public const string REL_RuleFilter_Filter = "Filters";

        public const string REL_Task_Job = "Jobs";
        public const string REL_Task_Rule = "Rules";

        /// <summary>
        /// UserProperty's owner relation is "Parent" and its delegate relation "DelegateUser"; from
        /// the user side these are "UserProperty" and "DelegateUserProperty".
        /// </summary>
        public const string REL_UserProperty_Parent = "Parent";
        public const string REL_UserProperty_DelegateUser = "DelegateUser";

        public const string REL_GroupInfo_AccessRight = "GroupInfoAccessRight";
        public const string REL_GroupInfo_CopyAccessRight = "GroupInfoCopyAccessRight";
        public const string REL_GroupInfo_AdminAccessRight = "GroupInfoAdminAccessRight";
        public const string REL_GroupInfo_TTSAccessRight = "GroupInfoTTSAccessRight";
        public const string REL_GroupInfo_UserGroup = "GroupInfoUserGroup";
        public const string REL_GroupInfo_UsersAndGroups = "UsersAndGroups";

        public const string REL_UserOrGroup_UserGroup = "UserOrGroupUserGroup";
        public const string REL_SubGroups_UserGroup = "SubGroupsUserGroup";

        /// <summary>
        /// Language reaches its translations by "LanguageTranslations", and a translation reaches
        /// back by "Parent".
        /// </summary>
        public const string REL_Language_Translation = "LanguageTranslations";
        public const string REL_Translation_Parent = "Parent";

        /// <summary>
        /// Subscription's user and event relations carry the entity in their names, while its
        /// rights relations reuse the shared "AccessRight" and "RightsUsersAndGroups".
        /// </summary>
        public const string REL_Subscription_UserOrGroup = "SubscriptionUserOrGroup";
        public const string REL_Subscription_Event = "SubscriptionEvent";
        public const string REL_Subscription_AccessRight = "AccessRight";
        public const string REL_Subscription_RightsUsersAndGroups = "RightsUsersAndGroups";

        public const string REL_MenuItem_Parent = "Parent";
        public const string REL_MenuItem_AccessRight = "AccessRight";
        public const string REL_MenuItem_RightsUsersAndGroups = "RightsUsersAndGroups";

        public const string REL_SubMenu_Parent = "Parent";
        public const string REL_SubMenu_AccessRight = "AccessRight";
        public const string REL_SubMenu_RightsUsersAndGroups = "RightsUsersAndGroups";
        public const string REL_SubMenu_SubObjects = "SubObjects";

        public const string REL_WMServer_AccessRight = "AccessRight";
        public const string REL_WMServer_RightsUsersAndGroups = "RightsUsersAndGroups";
        #endregion


        #region Settings
        // DMSGetSetting
        public const string SETTING_DBID = "DBID";
        /// <summary>
        /// Three setting keys, DBID, RootFolderID and DefaultObjectTypeID, have SYSINFO_ twins with
        /// identical values; SETTING_AllUsersID resolves to "AllUsersGroup", not to a name ending
        /// in ID.
        /// </summary>
        public const string SETTING_RootFolderID = "RootFolderID";
        public const string SETTING_DefaultObjectTypeID = "DefaultObjectTypeID";
        public const string SETTING_MainUserACLID = "MainUserACLID";
        public const string SETTING_AllUsersACLID = "AllUsersACLID";
        public const string SETTING_AllUsersID = "AllUsersGroup";
        public const string SETTING_DefaultLangID = "DefaultLangID";
        public const string SETTING_AdminUserGroup = "AdminUserGroup";
        public const string SETTING_WindreamMenuID = "windreamMenuID";
        public const string SETTING_WindreamNTGroupID = "windreamNTGroupID";
        #endregion
        #endregion  Columns, Relations, Settings




        #region History, Event, Sysinfo

        #region history
        /// <summary>
        /// Each HISTORY_* value is its identifier with the "HISTORY_" prefix and every underscore
        /// removed, e.g. HISTORY_Undo_CheckOut becomes "UndoCheckOut" and HISTORY_HSM_Binary_Moved
        /// becomes "HSMBinaryMoved"; keep to that rule when adding entries.
        /// </summary>
        public const string HISTORY_New_Version = "NewVersion";
        public const string HISTORY_New = "New";
        public const string HISTORY_New_From_Version = "NewFromVersion";
        public const string HISTORY_Copy_From_Original = "CopyFromOriginal";
        public const string HISTORY_Check_Out = "CheckOut";
        public const string HISTORY_Check_In = "CheckIn";
        public const string HISTORY_Undo_CheckOut = "UndoCheckOut";
        /// <summary>
        /// Undoing a check-out and undoing a work lock each come in a plain and an "Admin" form:
        /// UndoCheckOut/AdminUndoCheckOut and UndoWorkLock/AdminUndoWorkLock.
        /// </summary>
        public const string HISTORY_Admin_UndoCheckOut = "AdminUndoCheckOut";
        public const string HISTORY_Type_Assigned = "TypeAssigned";
        public const string HISTORY_Fulltext_Assigned = "FulltextAssigned";
        public const string HISTORY_Manual_Fulltext_Assigned = "ManualFulltextAssigned";
        public const string HISTORY_Rights_Assigned = "RightsAssigned";
        public const string HISTORY_Owner_Assigned = "OwnerAssigned";
        public const string HISTORY_Rename = "Rename";
        public const string HISTORY_Recover = "Recover";
        public const string HISTORY_Restored = "Restored";
        public const string HISTORY_Deleted = "Deleted";
        public const string HISTORY_Archive_Permanent = "ArchivePermanent";
        public const string HISTORY_Manual_Archive_Permanent = "ManualArchivePermanent";
        public const string HISTORY_Archive_Deleted = "ArchiveDeleted";
        public const string HISTORY_User_Defined = "UserDefined";
        public const string HISTORY_Update = "Update";
        public const string HISTORY_UpdateBinary = "UpdateBinary";
        public const string HISTORY_Edit_LifeCycle_RuleChanged = "EditLifeCycleRuleChanged";
        public const string HISTORY_Archive_LifeCycle_RuleChanged = "ArchiveLifeCycleRuleChanged";
        public const string HISTORY_Move = "Move";
        public const string HISTORY_ExternalReference_Archived = "ExternalReferenceArchived";
        public const string HISTORY_WorkLock_Set = "WorkLockSet";
        public const string HISTORY_Undo_WorkLock = "UndoWorkLock";
        public const string HISTORY_Admin_UndoWorkLock = "AdminUndoWorkLock";
        public const string HISTORY_Signature = "Signature";
        /// <summary>
        /// HistoryImportStart and HistoryImportEnd form a Start/End pair by name.
        /// </summary>
        public const string HISTORY_HistoryImportStart = "HistoryImportStart";
        public const string HISTORY_HistoryImportEnd = "HistoryImportEnd";
        public const string HISTORY_HSM_Binary_Moved = "HSMBinaryMoved";
        public const string HISTORY_ArchiveChanged = "ArchiveChanged";
        public const string HISTORY_HashValueChanged = "HashValueChanged";
        /// <summary>
        /// The three Inheritable…Changed values differ only in the middle word: none, Document or
        /// Folder.
        /// </summary>
        public const string HISTORY_InheritableRightsChanged = "InheritableRightsChanged";
        public const string HISTORY_InheritableDocumentRightsChanged = "InheritableDocumentRightsChanged";
        public const string HISTORY_InheritableFolderRightsChanged = "InheritableFolderRightsChanged";
        #endregion


        #region event
        /// <summary>
        /// EVENT_* values are lower camel case, unlike the PascalCase HISTORY_* values, so "new"
        /// and "New" are different strings and an ordinal comparison between the two sets will not
        /// match them.
        /// </summary>
        public const string EVENT_CHANGED_CONTENTS = "changedContents";
        public const string EVENT_CHANGED_INDEX = "changedIndex";
        public const string EVENT_CHANGED_RIGHTS = "changedRights";
        public const string EVENT_CHANGED_OWNER = "changedOwner";
        public const string EVENT_CHANGED_FULLTEXT = "changedFulltext";
        public const string EVENT_MOVED = "moved";
        public const string EVENT_SIGNED = "signed";
        public const string EVENT_ARCHIVED = "archived";
        public const string EVENT_VERSION = "version";
        public const string EVENT_NEW = "new";
        #endregion


        #region Sysinfo
        // GetSysInfo
        public const string SYSINFO_Used_Capacity = "UsedCapacity";
        /// <summary>
        /// SYSINFO_* values do not always follow their identifiers: SYSINFO_SecureLogin is
        /// "UseSecureLogin", and the licence keys keep the spelling "Licence".
        /// </summary>
        public const string SYSINFO_Free_Capacity = "FreeCapacity";
        public const string SYSINFO_Capacity = "Capacity";
        public const string SYSINFO_ServerName = "ServerName";
        public const string SYSINFO_ArchiveServer = "ArchiveServer";
        public const string SYSINFO_ArchivePort = "ArchivePort";
        public const string SYSINFO_LicenceKey = "LicenceKey";
        public const string SYSINFO_LicenceName = "LicenceName";
        public const string SYSINFO_LicenceCompany = "LicenceCompany";
        public const string SYSINFO_LicenceDepartment = "LicenceDepartment";
        public const string SYSINFO_AdminGroupName = "AdminGroupName";
        public const string SYSINFO_AllUsersGroupName = "AllUsersGroupName";
        public const string SYSINFO_WindreamVersion = "WindreamVersion";
        /// <summary>
        /// These three keys have the same values as the SETTING_ keys of the same name.
        /// </summary>
        public const string SYSINFO_DBID = "DBID";
        public const string SYSINFO_DefaultObjectTypeID = "DefaultObjectTypeID";
        public const string SYSINFO_RootFolderID = "RootFolderID";
        public const string SYSINFO_Database = "Database";
        public const string SYSINFO_ModuleID = "ModuleID";
        public const string SYSINFO_GlobalScriptDir = "GlobalScriptDir";
        public const string SYSINFO_DefaultLanguageID = "DefaultLanguageID";
        public const string SYSINFO_CurrentLanguageID = "CurrentLanguageID";
        public const string SYSINFO_UsedLanguageID = "UsedLanguageID";
        public const string SYSINFO_SecureLogin = "UseSecureLogin";
        public const string SYSINFO_ExtendedSearch = "ExtendedSearch";
        public const string SYSINFO_SearchTimeOut = "SearchTimeOut";
        public const string SYSINFO_WMSysDLL = "WMSysDLL";
        public const string SYSINFO_SetupVersion = "SetupVersion";
        public const string SYSINFO_MailAddressChanged = "MailAddressChanged";
        public const string SYSINFO_LocalHostName = "LocalHostName";
        public const string SYSINFO_SupportSemantics = "SupportSemantics";
        /// <summary>
        /// The last four SYSINFO constants hold short uppercase codes instead of descriptive words;
        /// "BE" is a prefix of "BE35", so a prefix or contains test on "BE" would match both.
        /// </summary>
        public const string SYSINFO_WindreamVersionSBX = "SBX";
        public const string SYSINFO_WindreamVersionSBE = "SBE";
        public const string SYSINFO_WindreamVersionBE = "BE";
        public const string SYSINFO_WindreamVersionBE35 = "BE35";

        /// <summary>
        /// Four PDOBJINFO words, CurrentObjectStoreName, FreeDiskSpace, TotalDiskSpace and
        /// NameTranslation, also appear wrapped in ## among the GETVALUES_ tokens.
        /// </summary>
        public const string PDOBJINFO_ShortObjectPath = "ShortObjectPath";
        public const string PDOBJINFO_CurrentObjectStoreName = "CurrentObjectStoreName";
        public const string PDOBJINFO_FreeDiskSpace = "FreeDiskSpace";
        public const string PDOBJINFO_TotalDiskSpace = "TotalDiskSpace";
        public const string PDOBJINFO_ObjectStoreReference = "ObjectStoreReference";
        public const string PDOBJINFO_NameTranslation = "NameTranslation";
        public const string PDOBJINFO_KeyNameForTranslation = "KeyNameForTranslation";
        public const string PDOBJINFO_HashMD5 = "HashMD5";
        public const string PDOBJINFO_HashSHA = "HashSHA";
        public const string PDOBJINFO_OpenStreamList = "OpenStreamList";
        #endregion
        #endregion




        #region GetValues
        // PDGetValues()
        public const string GETVALUES_ObjectTypeName = "##ObjectTypeName##";
        /// <summary>
        /// A token is a word wrapped in ## on both sides; each GETVALUES_ and SETVALUES_ token has
        /// both delimiters, so keep both when adding one.
        /// </summary>
        public const string GETVALUES_ObjectPath = "##ObjectPath##";
        public const string GETVALUES_UserName = "##UserName##";
        public const string GETVALUES_UserLoginName = "##UserLoginName##";
        /// <summary>
        /// These four LockInfo tokens match LockInfo columns: szUserName, szData00, dwLockType and
        /// decLockTime.
        /// </summary>
        public const string GETVALUES_LockInfoUserName = "##LockInfoUserName##";
        public const string GETVALUES_LockInfoStrData00 = "##LockInfoStrData00##";
        public const string GETVALUES_LockInfoLockType = "##LockInfoLockType##";
        public const string GETVALUES_LockInfoLockTime = "##LockInfoLockTime##";
        public const string GETVALUES_HasFSSubObjects = "##HasFSSubObjects##";
        public const string GETVALUES_HasFolderSubObjects = "##HasFolderSubObjects##";
        public const string GETVALUES_ObjectStatus = "##ObjectStatus##";
        public const string GETVALUES_CurrentObjectStoreName = "##CurrentObjectStoreName##";
        public const string GETVALUES_ParentName = "##ParentName##";
        public const string GETVALUES_WorkLockUserName = "##WorkLockUserName##";
        public const string GETVALUES_OwnerName = "##OwnerName##";
        public const string GETVALUES_NameTranslation = "##NameTranslation##";
        public const string GETVALUES_FullTextID = "##FullTextID##";        //Return ##FullTextID# for a ftBinaryObject or other fulltext attribute set attribute; if attributetype is PD_Boolean, PD_Date, PD_Decimal, PD_Double, PD_Float, PD_Integer or PD_Long, it will return ##AttrValue##
        public const string GETVALUES_SemanticPhrases = "##SemanticPhrases##";
        public const string GETVALUES_AttributeName = "##AttributeName##";
        public const string GETVALUES_AttributeNameTranslation = "##AttributeNameTranslation##";
        public const string GETVALUES_AttributeType = "##AttributeType##";
        public const string GETVALUES_AttributeSize = "##AttributeSize##";
        public const string GETVALUES_AttributeColumnName = "##AttributeColumnName##";
        public const string GETVALUES_FreeDiskSpace = "##FreeDiskSpace##";
        public const string GETVALUES_TotalDiskSpace = "##TotalDiskSpace##";
        public const string GETVALUES_ObjectName = "##ObjectName##";
        public const string GETVALUES_ObjectID = "##ObjectID##";
        public const string GETVALUES_ObjectDBID = "##ObjectDBID##";
        public const string GETVALUES_ObjectEntity = "##ObjectEntity##";
        public const string GETVALUES_FileSystemData = "##FileSystemData##";
        public const string GETVALUES_WMMenuData = "##WMMenuData##";// 3.0 menu

        // PDSetValues()
        public const string SETVALUES_ObjectTypeID = "##ObjectTypeID##";
        public const string SETVALUES_ObjectTypeDBID = "##ObjectTypeDBID##";
        /// <summary>
        /// "##ObjectPath##" is both GETVALUES_ObjectPath and SETVALUES_ObjectPath, so one token
        /// names the path for reading and writing; none of the other SETVALUES tokens has a
        /// GETVALUES twin.
        /// </summary>
        public const string SETVALUES_ObjectPath = "##ObjectPath##";
        public const string SETVALUES_Fulltext = "##Fulltext##";
        public const string SETVALUES_History = "##History##";
        #endregion


        #region REL_to_GETVALUES....
        // ##..##  nicht in globalscript_func definiert wegen Parameterprüfung im Add inFunktion
        public const string GETVALUES_REL_ObjectType_TabPage = "##TabPages##";
        /// <summary>
        /// Each token here is a relation name from the REL_ region wrapped in ##, e.g. "TabPages"
        /// becomes "##TabPages##"; two of them, for ObjectTypeAttribute to Attribute and
        /// AttributeViewInfo to ObjectTypeAttribute, are both "##Attribute##", so the token alone
        /// does not say which relation is meant.
        /// </summary>
        public const string GETVALUES_REL_ObjectType_ObjectTypeAttribute = "##TypeAttributes##";
        public const string GETVALUES_REL_ObjectTypeAttribute_Attribute = "##Attribute##";
        public const string GETVALUES_REL_TabPage_AttributeViewInfo = "##ViewInfos##";
        public const string GETVALUES_REL_AttributeViewInfo_ObjectTypeAttribute = "##Attribute##";
        public const string GETVALUES_REL_AttributeViewInfo_ChoiceList = "##ChoiceList##";
        public const string GETVALUES_REL_SubMenu_SubObjects = "##SubObjects##";
        #endregion REL_to_GETVALUES....

        #region stream

        /// <summary>
        /// "BinaryObject" is the stream name, and ATTR_COL_FT_BINARY_OBJECT is the same word with
        /// the "ft" lead shared by ftValue and ftSignature.
        /// </summary>
        public const string STREAM_BinaryObject = "BinaryObject";

        public const string ATTR_COL_FT_BINARY_OBJECT = "ftBinaryObject";
        public const string ATTR_COL_FT_STRING_ATTRIBUTES = "ftStringAttributes";
        public const string ATTR_COL_FT_MANUAL_FULLTEXT = "ftManualFulltext";
        #endregion



        #region PDCtrl

        #region PDCtrl Domaine
        /// <summary>
        /// Command values generally join "WM", the category word and the action, e.g.
        /// WMDOMAIN_Administration is "WMDomainAdministration"; exceptions are noted where they
        /// occur.
        /// </summary>
        public const string WMDOMAIN_Administration = "WMDomainAdministration";
        #endregion

        #region PDCtrl Group
        public const string WMGROUP_Administration = "WMGroupAdministration";
        #endregion

        #region PDCtrl Object
        /// <summary>
        /// The two object-type commands spell "Objecttype" with a lowercase t, unlike "ObjectType"
        /// elsewhere, so an ordinal comparison must use the value exactly as written.
        /// </summary>
        public const string WMOBJECTTYPE_BulkDescription = "WMObjecttypeBulkDescription";
        public const string WMOBJECTTYPE_ChoiceListItems = "WMObjecttypeChoiceListItems";
        public const string WMOBJECT_RebuildFulltextFromStrAttr = "WMObjectRebuildFulltextFromStrAttr";
        public const string WMOBJECT_ArchiveExternalReference = "WMObjectArchiveExternalReference";
        public const string WMLANGUAGE_InitTranslation = "WMLanguageInitTranslation";
        public const string WMLANGUAGE_MakeDefault = "WMLanguageMakeDefault";
        public const string WMOBJECT_AddTranslation = "WMObjectAddTranslation";
        public const string WMOBJECT_CopyFromLanguage = "WMObjectCopyFromLanguage";
        public const string WMOBJECT_AddCustomHistoryEntry = "WMObjectAddCustomHistoryEntry";
        public const string WMOBJECT_CheckAccessRight = "WMObjectCheckAccessRight";
        public const string WMOBJECT_HSMMoveBinary = "WMObjectHSMMoveBinary";
        public const string WMOBJECT_ExArchiveMoveBinary = "WMObjectExArchiveMoveBinary";
        public const string WMOBJECT_BuildHashValue = "WMObjectBuildHashValue";
        public const string WMOBJECT_CustomizeDBIndex = "WMObjectCustomizeDBIndex";
        #endregion

        #region PDCtrl Menu
        public const string WMMENU_SetSorting = "WMMenuSetSorting";
        #endregion

        #region PDCtrl IAdministration
        /// <summary>
        /// WMMAINTENANCE_Reorg breaks the pattern: its value is "WMAdministrationReorg"; the
        /// commands in the next region drop their category word, e.g.
        /// WMADMINISTRATION_ResetPathNameCache is "WMResetPathNameCache" and
        /// WMSESSION_SetLanguageID is "WMSetLanguageID".
        /// </summary>
        public const string WMMAINTENANCE_Reorg = "WMAdministrationReorg";
        public const string WMUSERGROUP_Administration = "WMUserGroupAdministration";
        #endregion

        #region PDCtrl IAdministration
        public const string WMADMINISTRATION_ResetPathNameCache = "WMResetPathNameCache";
        public const string WMSESSION_SetLanguageID = "WMSetLanguageID";
        public const string WMSESSION_EventTypePolicy = "WMEventTypePolicy";
        public const string WMSESSION_SpellSuggestions = "WMSpellSuggestions";
        /// <summary>
        /// SwitchReadOnlyMode and IsReadOnlyMode form a switch and a query over one mode by name.
        /// </summary>
        public const string WMADMINISTRATION_SwitchReadOnlyMode = "WMSwitchReadOnlyMode";
        public const string WMADMINISTRATION_IsReadOnlyMode = "WMIsReadOnlyMode";
        public const string WMADMINISTRATION_LockedObjects = "WMLockedObjects";
        public const string WMADMINISTRATION_ResetDBConnections = "WMResetDBConnections";
        #endregion

        #region PDCtrl BulkDescription
        /// <summary>
        /// WMMENU_BulkDescription differs from WMOBJECTTYPE_BulkDescription only in its middle word
        /// and in the casing of that word.
        /// </summary>
        public const string WMMENU_BulkDescription = "WMMenuBulkDescription";
        #endregion

        #region PDCtrl User
        public const string WMUSER_Administration = "WMUserAdministration";
        public const string WMUSER_SessionInfo = "WMUserSessionInfo";
        #endregion

        #endregion
        /// <summary>
        /// USER_PROPERTY_DelegateKey uses the ## form of the GETVALUES tokens, though it sits
        /// outside that region and shares "Delegate" with the UserProperty delegate pair.
        /// </summary>
        public const string USER_PROPERTY_DelegateKey = "##DelegateUser##";
        #region get structure / describe structure
        #region wmdesc.h: PDWMDESC

        /// <summary>
        /// In each WMDESC_* set, COUNT equals the number of positions and the positions run from 0
        /// to COUNT − 1 without gaps: here 16 properties, 0 through 15. Adding a field means taking
        /// the next number and raising COUNT by one, e.g. a seventeenth property would be 16 with
        /// COUNT 17.
        /// </summary>
        public const int WMDESC_PROPERTY_COUNT = 16;
        public const int WMDESC_PROPERTY_VTTYPE = 0;
        public const int WMDESC_PROPERTY_SIZE = 1;
        public const int WMDESC_PROPERTY_TYPEATTRFLAGS = 2;
        public const int WMDESC_PROPERTY_USEREDITABLE = 3;
        /// <summary>
        /// NAME is position 4 here, whereas it is 0 for SEARCHTERMITEM and RELATION and 1 for
        /// ENTITY, so code reading names from several layouts cannot use one fixed index.
        /// </summary>
        public const int WMDESC_PROPERTY_NAME = 4;
        public const int WMDESC_PROPERTY_TYPED = 5;
        public const int WMDESC_PROPERTY_PDTYPE = 6;
        public const int WMDESC_PROPERTY_COLUMNNAME = 7;
        public const int WMDESC_PROPERTY_FORMAT = 8;
        public const int WMDESC_PROPERTY_USERSEARCHABLE = 9;
        public const int WMDESC_PROPERTY_FLAGCOLUMN = 10;
        public const int WMDESC_PROPERTY_EMPTYVALUE = 11;
        public const int WMDESC_PROPERTY_EXATTRFLAGS = 12;
        public const int WMDESC_PROPERTY_RELVARLIMIT = 13;
        public const int WMDESC_PROPERTY_RELVARCOLLIMIT = 14;
        public const int WMDESC_PROPERTY_NAMETRANSLATION = 15;

        /// <summary>
        /// Search-term items have 10 positions, 0 through 9; NAMETRANSLATION is last, as it is in
        /// PROPERTY (15), RELATION (20) and ENTITY (10).
        /// </summary>
        public const int WMDESC_SEARCHTERMITEM_COUNT = 10;
        public const int WMDESC_SEARCHTERMITEM_NAME = 0;
        public const int WMDESC_SEARCHTERMITEM_PDTYPE = 1;
        public const int WMDESC_SEARCHTERMITEM_VTTYPE = 2;
        public const int WMDESC_SEARCHTERMITEM_RELATIONTYPE = 3;
        public const int WMDESC_SEARCHTERMITEM_TYPED = 4;
        public const int WMDESC_SEARCHTERMITEM_SEARCHVALUETYPE = 5;
        public const int WMDESC_SEARCHTERMITEM_COLUMNNAME = 6;
        public const int WMDESC_SEARCHTERMITEM_OPERATORLIST = 7;
        public const int WMDESC_SEARCHTERMITEM_CHOICELIST = 8;
        public const int WMDESC_SEARCHTERMITEM_NAMETRANSLATION = 9;

        /// <summary>
        /// Relations have 21 positions, 0 through 20; identifiers are kept as spelled, including
        /// SOURCEENTIY, so search for that spelling when looking for uses.
        /// </summary>
        public const int WMDESC_RELATION_COUNT = 21;
        public const int WMDESC_RELATION_NAME = 0;
        public const int WMDESC_RELATION_TYPE = 1;
        public const int WMDESC_RELATION_SOURCEENTIY = 2;
        public const int WMDESC_RELATION_TARGETENTITY = 3;
        public const int WMDESC_RELATION_REFCOLUMN = 4;
        public const int WMDESC_RELATION_REFDBCOLUMN = 5;
        public const int WMDESC_RELATION_MINCARDINALITY = 6;
        public const int WMDESC_RELATION_MAXCARDINALITY = 7;
        public const int WMDESC_RELATION_USEREDITABLE = 8;
        public const int WMDESC_RELATION_USERSEARCHABLE = 9;
        public const int WMDESC_RELATION_CANLOCK = 10;
        public const int WMDESC_RELATION_SEARCHONLY = 11;
        public const int WMDESC_RELATION_SHAREDTARGET = 12;
        public const int WMDESC_RELATION_RELATIONENTITY = 13;
        public const int WMDESC_RELATION_DEFINITIONONLY = 14;
        public const int WMDESC_RELATION_REFERENCEENTITY = 15;
        public const int WMDESC_RELATION_REFERENCEFLAGS = 16;
        public const int WMDESC_RELATION_SOURCERELNAME = 17;
        public const int WMDESC_RELATION_TARGETRELNAME = 18;
        public const int WMDESC_RELATION_RELATIONRELNAME = 19;
        public const int WMDESC_RELATION_NAMETRANSLATION = 20;

        /// <summary>
        /// Entities have 11 positions, 0 through 10; the words NAME, IDCOLUMN, DBIDCOLUMN,
        /// NAMECOLUMN and UNIQUENAME match the Catalog column names.
        /// </summary>
        public const int WMDESC_ENTITY_COUNT = 11;
        public const int WMDESC_ENTITY_ENUM = 0;
        public const int WMDESC_ENTITY_NAME = 1;
        public const int WMDESC_ENTITY_IDCOLUMN = 2;
        public const int WMDESC_ENTITY_EXTERNALEDIT = 3;
        public const int WMDESC_ENTITY_EXTERNALSEARCH = 4;
        public const int WMDESC_ENTITY_EXTERNALNEW = 5;
        public const int WMDESC_ENTITY_UNIQUENAME = 6;
        public const int WMDESC_ENTITY_PDPARTS = 7;
        public const int WMDESC_ENTITY_DBIDCOLUMN = 8;
        public const int WMDESC_ENTITY_NAMECOLUMN = 9;
        public const int WMDESC_ENTITY_NAMETRANSLATION = 10;

        /// <summary>
        /// History records have 5 positions, 0 through 4, with the user name last after the
        /// timestamp.
        /// </summary>
        public const int WMDESC_HISTORY_COUNT = 5;
        public const int WMDESC_HISTORY_USERID = 0;
        public const int WMDESC_HISTORY_ACTION = 1;
        public const int WMDESC_HISTORY_COMMENT = 2;
        public const int WMDESC_HISTORY_TIMESTAMP = 3;
        public const int WMDESC_HISTORY_USERNAME = 4;

        /// <summary>
        /// Translations have 3 positions, 0 through 2.
        /// </summary>
        public const int WMDESC_TRANSLATION_COUNT = 3;
        public const int WMDESC_TRANSLATION_LANGID = 0;
        public const int WMDESC_TRANSLATION_LANGNAME = 1;
        public const int WMDESC_TRANSLATION_TRANSLATION = 2;

        #endregion
        #region  fsdata.h:WDFSDATA_CTRL/WDFSDATA_CTRLEX
        /// <summary>
        /// These seven positions name the same file-system values as Document columns, but in
        /// another order: FSFLAGS is position 3 here, while dwFSFlags follows the three time
        /// columns in the Document group, so column order cannot stand in for these indices.
        /// </summary>
        public const int WMFSDATA_COUNT = 7;
        public const int WMFSDATA_LONGNAME = 0;
        public const int WMFSDATA_SHORTNAME = 1;
        public const int WMFSDATA_SIZE = 2;
        public const int WMFSDATA_FSFLAGS = 3;
        public const int WMFSDATA_CREATIONTIME = 4;
        public const int WMFSDATA_ACCESSTIME = 5;
        public const int WMFSDATA_CHANGEDTIME = 6;
        #endregion
        #region sessionmanager.h:PDSESSIONCACHE
        /// <summary>
        /// Session cache records have 7 positions, 0 through 6, with two IP address positions at 0
        /// and 1.
        /// </summary>
        public const int WMSESSIONCACHE_COUNT = 7;
        public const int WMSESSIONCACHE_SZIPADDRESS = 0;
        public const int WMSESSIONCACHE_ULONGIPADDRESS = 1;
        public const int WMSESSIONCACHE_MODULENAME = 2;
        public const int WMSESSIONCACHE_SESSIONID = 3;
        public const int WMSESSIONCACHE_USERNAME = 4;
        public const int WMSESSIONCACHE_LOGIN = 5;
        public const int WMSESSIONCACHE_LOGINTIME = 6;
        #endregion
        #region doccachectrl.h:WDOC_CTRL

        /// <summary>
        /// Object cache records have 8 positions, 0 through 7; SZREFERENCE shares its word with the
        /// szReference column of documents and folders.
        /// </summary>
        public const int WMOBJECTCACHE_COUNT = 8;
        public const int WMOBJECTCACHE_NAME = 0;
        public const int WMOBJECTCACHE_OBJTYPEID = 1;
        public const int WMOBJECTCACHE_STATUS = 2;
        public const int WMOBJECTCACHE_EDITMODE = 3;
        public const int WMOBJECTCACHE_REFCOUNT = 4;
        public const int WMOBJECTCACHE_SZREFERENCE = 5;
        public const int WMOBJECTCACHE_LOCKEDBY = 6;
        public const int WMOBJECTCACHE_STREAMS = 7;
        #endregion
        #region doccachectrl.h: PDENTITYCACHE
        /// <summary>
        /// Entity cache records have 4 positions, 0 through 3; CACHEPOLICY and CACHEDELAY match the
        /// Catalog columns dwCachePolicy and dwCacheDelay.
        /// </summary>
        public const int WMENTITYCACHE_COUNT = 4;
        public const int WMENTITYCACHE_NAME = 0;
        public const int WMENTITYCACHE_CACHEPOLICY = 1;
        public const int WMENTITYCACHE_CACHEDELAY = 2;
        public const int WMENTITYCACHE_OBJCOUNT = 3;
        // PDOC_STREAMCACHE
        public const int WMSTREAMINFO_COUNT = 4;
        /// <summary>
        /// With WMSTREAMINFO_COUNT at 4, these run 0 through 3: process, access mode, share mode
        /// and session.
        /// </summary>
        public const int WMSTREAMINFO_PROCESS = 0;
        public const int WMSTREAMINFO_ACCESSMODE = 1;
        public const int WMSTREAMINFO_SHAREMODE = 2;
        public const int WMSTREAMINFO_SESSION = 3;
        #endregion
        #endregion get structure / describe structure
    }
}
