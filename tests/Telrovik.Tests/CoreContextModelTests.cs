using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Xml;
using Telrovik.DataAccessLayer;
using Xunit;

namespace Telrovik.Tests
{
	public class CoreContextModelTests
	{
		private class SqlServer2012Token : IManifestTokenResolver
		{
			public string ResolveManifestToken(System.Data.Common.DbConnection connection) => "2012";
		}

		[Fact]
		public void Model_BuildsWithoutDatabase()
		{
			DbConfiguration.Loaded += (s, e) => e.ReplaceService<IManifestTokenResolver>((r, k) => new SqlServer2012Token());
			var edmx = new StringWriter();

			using (var context = new CoreContext())
			using (var writer = XmlWriter.Create(edmx))
			{
				EdmxWriter.WriteEdmx(context, writer);
			}

			Assert.Contains("EntityType Name=\"Rechnung\"", edmx.ToString());
			Assert.Contains("EntityType Name=\"Istbuchung\"", edmx.ToString());
		}
	}
}
