// Stand-in for an Entity Framework 6 provider for PostgreSQL (in place of SQL Server's EntityFramework.SqlServer):
// the provider manifest, mapping EDM types to PostgreSQL store types and back.
using System;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Xml;

namespace EntityFramework6.PostgreSql
{
    public class PostgreSqlProviderManifest : DbXmlEnabledProviderManifest
    {
        public const string Token = "PostgreSQL";

        private const string ManifestXml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<ProviderManifest Namespace=""PostgreSql"" xmlns=""http://schemas.microsoft.com/ado/2006/04/edm/providermanifest"">
  <Types>
    <Type Name=""bool"" PrimitiveTypeKind=""Boolean"" />
    <Type Name=""int2"" PrimitiveTypeKind=""Int16"" />
    <Type Name=""int4"" PrimitiveTypeKind=""Int32"" />
    <Type Name=""int8"" PrimitiveTypeKind=""Int64"" />
    <Type Name=""float4"" PrimitiveTypeKind=""Single"" />
    <Type Name=""float8"" PrimitiveTypeKind=""Double"" />
    <Type Name=""numeric"" PrimitiveTypeKind=""Decimal"">
      <FacetDescriptions>
        <Precision Minimum=""1"" Maximum=""255"" DefaultValue=""18"" Constant=""false"" />
        <Scale Minimum=""0"" Maximum=""255"" DefaultValue=""2"" Constant=""false"" />
      </FacetDescriptions>
    </Type>
    <Type Name=""text"" PrimitiveTypeKind=""String"">
      <FacetDescriptions>
        <MaxLength DefaultValue=""1073741823"" Constant=""true"" />
        <Unicode DefaultValue=""true"" Constant=""true"" />
        <FixedLength DefaultValue=""false"" Constant=""true"" />
      </FacetDescriptions>
    </Type>
    <Type Name=""varchar"" PrimitiveTypeKind=""String"">
      <FacetDescriptions>
        <MaxLength Minimum=""1"" Maximum=""10485760"" DefaultValue=""10485760"" Constant=""false"" />
        <Unicode DefaultValue=""true"" Constant=""true"" />
        <FixedLength DefaultValue=""false"" Constant=""true"" />
      </FacetDescriptions>
    </Type>
    <Type Name=""bpchar"" PrimitiveTypeKind=""String"">
      <FacetDescriptions>
        <MaxLength Minimum=""1"" Maximum=""10485760"" DefaultValue=""1"" Constant=""false"" />
        <Unicode DefaultValue=""true"" Constant=""true"" />
        <FixedLength DefaultValue=""true"" Constant=""true"" />
      </FacetDescriptions>
    </Type>
    <Type Name=""bytea"" PrimitiveTypeKind=""Binary"">
      <FacetDescriptions>
        <MaxLength DefaultValue=""1073741823"" Constant=""true"" />
        <FixedLength DefaultValue=""false"" Constant=""true"" />
      </FacetDescriptions>
    </Type>
    <Type Name=""timestamp"" PrimitiveTypeKind=""DateTime"">
      <FacetDescriptions>
        <Precision Minimum=""0"" Maximum=""6"" DefaultValue=""6"" Constant=""false"" />
      </FacetDescriptions>
    </Type>
    <Type Name=""date"" PrimitiveTypeKind=""DateTime"">
      <FacetDescriptions>
        <Precision Minimum=""0"" Maximum=""0"" DefaultValue=""0"" Constant=""true"" />
      </FacetDescriptions>
    </Type>
    <Type Name=""timestamptz"" PrimitiveTypeKind=""DateTimeOffset"">
      <FacetDescriptions>
        <Precision Minimum=""0"" Maximum=""6"" DefaultValue=""6"" Constant=""false"" />
      </FacetDescriptions>
    </Type>
    <Type Name=""interval"" PrimitiveTypeKind=""Time"">
      <FacetDescriptions>
        <Precision Minimum=""0"" Maximum=""6"" DefaultValue=""6"" Constant=""false"" />
      </FacetDescriptions>
    </Type>
    <Type Name=""uuid"" PrimitiveTypeKind=""Guid"" />
  </Types>
</ProviderManifest>";

        public PostgreSqlProviderManifest()
            : base(XmlReader.Create(new StringReader(ManifestXml)))
        {
        }

        public override string NamespaceName => "PostgreSql";

        protected override XmlReader GetDbInformation(string informationType)
        {
            // Every information type throws here, including the store schema definition and
            // mapping XML. SQL Server's manifest returns that XML instead. Any Entity Framework
            // feature that asks the manifest for it, such as reading the schema of an existing
            // database, therefore fails with ProviderIncompatibleException under this stub.
            throw new ProviderIncompatibleException("The PostgreSQL provider does not supply " + informationType + ".");
        }

        public override bool SupportsInExpression() => true;

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var name = storeType.EdmType.Name.ToLowerInvariant();
            var edm = PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind);
            switch (name)
            {
                case "text":
                    return TypeUsage.CreateStringTypeUsage(edm, true, false);
                case "varchar":
                case "bpchar":
                    return TryGetInt(storeType, "MaxLength", out var length)
                        ? TypeUsage.CreateStringTypeUsage(edm, true, name == "bpchar", length)
                        : TypeUsage.CreateStringTypeUsage(edm, true, name == "bpchar");
                case "bytea":
                    return TypeUsage.CreateBinaryTypeUsage(edm, false);
                case "numeric":
                    return TryGetByte(storeType, "Precision", out var precision) && TryGetByte(storeType, "Scale", out var scale)
                        ? TypeUsage.CreateDecimalTypeUsage(edm, precision, scale)
                        : TypeUsage.CreateDecimalTypeUsage(edm);
                case "timestamp":
                case "date":
                    return TypeUsage.CreateDateTimeTypeUsage(edm, null);
                case "timestamptz":
                    return TypeUsage.CreateDateTimeOffsetTypeUsage(edm, null);
                case "interval":
                    return TypeUsage.CreateTimeTypeUsage(edm, null);
                default:
                    return TypeUsage.CreateDefaultTypeUsage(edm);
            }
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var primitive = edmType.EdmType as PrimitiveType
                ?? throw new ArgumentException("The PostgreSQL provider maps primitive types only, not " + edmType.EdmType.FullName + ".");
            switch (primitive.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean: return Store("bool");
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16: return Store("int2");
                case PrimitiveTypeKind.Int32: return Store("int4");
                case PrimitiveTypeKind.Int64: return Store("int8");
                case PrimitiveTypeKind.Single: return Store("float4");
                case PrimitiveTypeKind.Double: return Store("float8");
                case PrimitiveTypeKind.Guid: return Store("uuid");
                case PrimitiveTypeKind.DateTime: return TypeUsage.CreateDateTimeTypeUsage(StoreTypeNameToStorePrimitiveType["timestamp"], null);
                case PrimitiveTypeKind.DateTimeOffset: return TypeUsage.CreateDateTimeOffsetTypeUsage(StoreTypeNameToStorePrimitiveType["timestamptz"], null);
                case PrimitiveTypeKind.Time: return TypeUsage.CreateTimeTypeUsage(StoreTypeNameToStorePrimitiveType["interval"], null);
                case PrimitiveTypeKind.Decimal:
                    var precision = TryGetByte(edmType, "Precision", out var p) ? p : (byte)18;
                    var scale = TryGetByte(edmType, "Scale", out var s) ? s : (byte)2;
                    return TypeUsage.CreateDecimalTypeUsage(StoreTypeNameToStorePrimitiveType["numeric"], precision, scale);
                case PrimitiveTypeKind.Binary:
                    return TypeUsage.CreateBinaryTypeUsage(StoreTypeNameToStorePrimitiveType["bytea"], false);
                case PrimitiveTypeKind.String:
                    var isFixed = edmType.Facets.TryGetValue("FixedLength", false, out var fixedFacet) && fixedFacet.Value is bool f && f;
                    if (TryGetInt(edmType, "MaxLength", out var maxLength))
                        return TypeUsage.CreateStringTypeUsage(StoreTypeNameToStorePrimitiveType[isFixed ? "bpchar" : "varchar"], true, isFixed, maxLength);
                    return TypeUsage.CreateStringTypeUsage(StoreTypeNameToStorePrimitiveType["text"], true, false);
                default:
                    throw new NotSupportedException("The PostgreSQL provider has no store type for " + primitive.PrimitiveTypeKind + ".");
            }
        }

        private TypeUsage Store(string name) => TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType[name]);

        private static bool TryGetInt(TypeUsage type, string facetName, out int value)
        {
            value = 0;
            if (!type.Facets.TryGetValue(facetName, false, out var facet) || facet.IsUnbounded || facet.Value == null)
                return false;
            value = Convert.ToInt32(facet.Value);
            return true;
        }

        private static bool TryGetByte(TypeUsage type, string facetName, out byte value)
        {
            var found = TryGetInt(type, facetName, out var i);
            value = (byte)i;
            return found;
        }
    }
}
