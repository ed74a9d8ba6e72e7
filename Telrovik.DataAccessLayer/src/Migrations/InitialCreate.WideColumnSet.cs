/*
 * Builds the column definitions for a migration table from an Entity Framework ColumnBuilder and
 * packs them into one generic bb value with 44 ColumnModel type arguments. The nested factory
 * holds no state, and BuildWideColumnSet makes a fresh set of ColumnModel objects on each call.
 * The column types, nullability, lengths and store types are fixed in code, so changing the
 * table's shape means editing this method.
 */
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Resources;

namespace Telrovik.DataAccessLayer.Migrations
{
    public sealed partial class InitialCreate : DbMigration, IMigrationMetadata
    {
        private sealed partial class ColumnSetFactory
        {
            /// <summary>
            /// Takes a ColumnBuilder and returns its 44 column definitions as the type arguments of
            /// bb, in the same order as the constructor arguments below. Adding or removing a
            /// column means changing this return type, the constructor's type list and the argument
            /// list together, or the code will not compile.
            /// </summary>
            internal bb<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel,
                ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel,
                ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel,
                ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel,
                ColumnModel, ColumnModel, ColumnModel, ColumnModel> BuildWideColumnSet(ColumnBuilder c)
            {
                // Arguments map to bb's type parameters by position, so reordering them reorders
                // the columns. The first column is a non-null identity integer. The datetime2
                // columns use precision 7, and one column stores only a date. The only length
                // limits are 16 on one required string and 128 on the last required string. Any
                // argument left out keeps the builder's default.
                return new bb<ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel,
                    ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel,
                    ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel,
                    ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel, ColumnModel,
                    ColumnModel, ColumnModel, ColumnModel, ColumnModel>(
                    c.Int(nullable: false, identity: true),
                    c.String(),
                    c.Int(nullable: false),
                    c.Int(),
                    c.Int(),
                    c.String(nullable: false),
                    c.String(nullable: false, maxLength: 16),
                    c.String(),
                    c.Int(),
                    c.DateTime(precision: 7, storeType: "datetime2"),
                    c.Int(),
                    c.Int(),
                    c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    c.Int(),
                    c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    c.Int(),
                    c.String(),
                    c.Boolean(),
                    c.Int(),
                    c.String(),
                    c.Boolean(),
                    c.Boolean(),
                    c.Boolean(),
                    c.String(),
                    c.Int(),
                    c.String(),
                    c.Int(),
                    c.String(),
                    c.String(),
                    c.String(),
                    c.Int(),
                    c.DateTime(storeType: "date"),
                    c.String(),
                    c.Boolean(),
                    c.String(),
                    c.String(),
                    c.String(),
                    c.Int(),
                    c.Int(),
                    c.String(),
                    c.String(),
                    c.String(),
                    c.String(),
                    c.String(nullable: false, maxLength: 128));
            }
        }
    }
}
