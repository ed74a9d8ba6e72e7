/*
 * Entity Framework convention that gives a property a SQL Date column type when its
 * DataTypeAttribute specifies DataType.Date.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace Telrovik.DataAccessLayer.Conventions
{
    class DataTypeDatePropertyAttributeConvention : PrimitivePropertyAttributeConfigurationConvention<DataTypeAttribute>
    {
        public override void Apply(ConventionPrimitivePropertyConfiguration configuration, DataTypeAttribute attribute)
        {
            // Other DataType values, such as DateTime, keep the column type chosen elsewhere.
            if (attribute.DataType == DataType.Date)
                configuration.HasColumnType("Date");
        }
    }
}
