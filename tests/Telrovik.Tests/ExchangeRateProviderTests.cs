using System;
using System.IO;
using System.Security;
using Telrovik.Finance;
using Xunit;

namespace Telrovik.Tests
{
	public class ExchangeRateProviderTests : IDisposable
	{
		private readonly string folder = Path.Combine(Path.GetTempPath(), "telrovik-eurofxref-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}

		/// <summary>Runs in the application domain whose configuration names the file; leaves the results in its data.</summary>
		private static void GetRates()
		{
			var domain = AppDomain.CurrentDomain;
			domain.SetData("USD", ExchangeRateProvider.TryGetExchangeRate("usd", out var rate) ? (object)rate : null);
			domain.SetData("GBP", ExchangeRateProvider.TryGetExchangeRate("GBP", out _));
		}

		[Fact]
		public void TryGetExchangeRate_ReadsRateFromConfiguredFile()
		{
			Directory.CreateDirectory(folder);
			var file = Path.Combine(folder, "eurofxref-daily.xml");
			File.WriteAllText(file, @"<?xml version=""1.0"" encoding=""UTF-8""?>
<gesmes:Envelope xmlns:gesmes=""http://www.gesmes.org/xml/2002-08-01"" xmlns=""http://www.ecb.int/vocabulary/2002-08-01/eurofxref"">
	<gesmes:subject>Reference rates</gesmes:subject>
	<Cube>
		<Cube time=""2024-03-15"">
			<Cube currency=""USD"" rate=""1.0887""/>
			<Cube currency=""CHF"" rate=""0.9611""/>
		</Cube>
	</Cube>
</gesmes:Envelope>");
			// Mono reads a process's appSettings once, so the setting comes as the server gets it (stubs/IisHost):
			// from the configuration file of an application domain.
			var config = Path.Combine(folder, "web.config");
			File.WriteAllText(config, $@"<configuration><appSettings><add key=""ExchangeRateUrl"" value=""{SecurityElement.Escape(new Uri(file).AbsoluteUri)}"" /></appSettings></configuration>");
			var domain = AppDomain.CreateDomain("rates", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = config });
			try
			{
				domain.DoCallBack(GetRates);

				Assert.Equal(1.0887m, domain.GetData("USD"));
				Assert.Equal(false, domain.GetData("GBP"));
			}
			finally
			{
				AppDomain.Unload(domain);
			}
		}
	}
}
