/*
 * Configuration for the file-writing client: a target folder that defaults to a FiBu subfolder of
 * the application data directory, with equality and hash code based on that path alone.
 */
using Telrovik.Finance.Common;
using Telrovik.Utils;
using System.Collections.Generic;
using System.IO;

namespace Telrovik.Finance.DummyClient
{
	public class FiBuDummyConfiguration : FiBuConfiguration
	{
		public string FolderPath { get; set; } = Path.Combine(PathUtils.AppDataDirectory, "FiBu");

		public override bool Equals(object obj)
		{
			return obj is FiBuDummyConfiguration configuration &&
				   FolderPath == configuration.FolderPath;
		}

		public override int GetHashCode()
		{
			return 697599054 + EqualityComparer<string>.Default.GetHashCode(FolderPath);
		}
	}
}
