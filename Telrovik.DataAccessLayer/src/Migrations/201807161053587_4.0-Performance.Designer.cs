namespace Telrovik.DataAccessLayer.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class _40Performance : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(_40Performance));
        
        string IMigrationMetadata.Id
        {
            get { return "201807161053587_4.0-Performance"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
