namespace Telrovik.DataAccessLayer.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.2.0-61023")]
    public sealed partial class _40Saisonkurven : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(_40Saisonkurven));
        
        string IMigrationMetadata.Id
        {
            get { return "201808271442325_4.0-Saisonkurven"; }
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
