namespace Telrovik.DataAccessLayer.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class _43NamePerformanceFix : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(_43NamePerformanceFix));
        
        string IMigrationMetadata.Id
        {
            get { return "202204071736160_4.3-NamePerformanceFix"; }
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
