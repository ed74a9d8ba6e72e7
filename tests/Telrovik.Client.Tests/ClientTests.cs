// Client tests (Telrovik.Client): service channel, CSV export, report terms.
// Test project (xunit 2.9.3, net48, AssemblyName Telrovik.Tests) must reference:
//   ProjectReference Telrovik.Client/Telrovik.Client.csproj (internals: InternalsVisibleTo Telrovik.Tests),
//   Telrovik.BusinessObjects, Telrovik.Utils; System.ServiceModel, System.Runtime.Serialization
//   (both in Directory.Build.props); packages xunit 2.9.3, xunit.runner.visualstudio, Microsoft.NET.Test.Sdk.
//   No WPF type is touched, so they run under Mono too.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Extensions;
using Telrovik.Client.Reporting;
using Telrovik.Client.ServiceClient;
using Telrovik.Client.Settings;
using Xunit;

// Mono's loader once crashed when test collections loaded assemblies side by side: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telrovik.Tests.Client
{
    /// <summary>The part of the server's contract these tests answer; same name and namespace as ITelrovikService.</summary>
    [ServiceContract(Name = "ITelrovikService")]
    public interface IFakeTelrovikService
    {
        [OperationContract]
        ServerInfo GetServerInfo();

        [OperationContract]
        LoginPersonDto GetCurrentPerson();

        // Mono's WCF client keeps the "Async" suffix in the action of a Task-returning operation
        // (and never completes such a call's task); these two answer it there. On .NET Framework
        // the client calls the two above.
        [OperationContract(Name = "GetServerInfoAsync")]
        ServerInfo GetServerInfoMono();

        [OperationContract(Name = "GetCurrentPersonAsync")]
        LoginPersonDto GetCurrentPersonMono();
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public sealed class FakeTelrovikService : IFakeTelrovikService
    {
        public int Calls;
        public readonly ManualResetEventSlim Release = new ManualResetEventSlim();
        public readonly TaskCompletionSource<bool> Entered = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        public volatile bool Answered;

        public ServerInfo GetServerInfo()
        {
            Interlocked.Increment(ref Calls);
            return new ServerInfo { Name = "Testserver", VFileVersion = new Version(1, 2, 3, 4) };
        }

        // Held until the test ends: the client cancels it; the test releases it before closing the host.
        public LoginPersonDto GetCurrentPerson()
        {
            Entered.TrySetResult(true);
            Release.Wait(TimeSpan.FromMinutes(1));
            Answered = true;
            return new LoginPersonDto { UserName = "late" };
        }

        public ServerInfo GetServerInfoMono() => GetServerInfo();

        public LoginPersonDto GetCurrentPersonMono() => GetCurrentPerson();
    }

    public sealed class ServiceTests : IDisposable
    {
        private readonly ServiceHost host;
        private readonly FakeTelrovikService fake = new FakeTelrovikService();
        private readonly string baseUrl;

        public ServiceTests()
        {
            int port = FreePort();
            baseUrl = $"http://127.0.0.1:{port}/";
            host = new ServiceHost(fake);
            // The address the client makes of a bare server address.
            host.AddServiceEndpoint(typeof(IFakeTelrovikService), new WSHttpBinding(SecurityMode.None), baseUrl + "telrovik/TelrovikService.svc");
            host.Open();
            Service.Instance.Connect(new AuthenticationData { URL = baseUrl, Mode = AuthenticationMode.Anonymous });
        }

        public void Dispose()
        {
            // A reply sent after the host is gone kills the process under Mono: let the slow
            // operation answer first.
            fake.Release.Set();
            if (fake.Entered.Task.IsCompleted)
                SpinWait.SpinUntil(() => fake.Answered, TimeSpan.FromMinutes(1));
            Thread.Sleep(500);
            try { host.Close(TimeSpan.FromSeconds(5)); } catch (CommunicationException) { host.Abort(); } catch (TimeoutException) { host.Abort(); }
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void WrapperCallsTheServerThroughTheChannel()
        {
            Assert.Equal(baseUrl + "telrovik/TelrovikService.svc", Service.Instance.Endpoint.Uri.ToString());

            ServerInfo first = Service.Instance.Client.GetServerInfo();
            ServerInfo second = Service.Instance.Client.GetServerInfo(); // a new channel per request

            Assert.Equal("Testserver", first.Name);
            Assert.Equal(new Version(1, 2, 3, 4), second.VFileVersion);
            Assert.Equal(2, fake.Calls);
        }

        /// <summary>
        /// Cancelled once the server holds the call, which it answers only when the test ends: the call
        /// has to end before that answer.
        /// </summary>
        [Fact]
        public async Task CancellingARequestEndsItAtOnce()
        {
            using (var cts = new CancellationTokenSource())
            {
                Task<LoginPersonDto> call = Service.Instance.Client.GetCurrentPersonAsync(cts.Token);
                await Task.WhenAny(call, fake.Entered.Task);
                cts.Cancel();

                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => call);
                Assert.False(fake.Answered, "The call ended only with the server's answer.");
            }
        }
    }

    public class ServiceAddressTests
    {
        [Theory]
        [InlineData("https://localhost/", "https://localhost/telrovik/TelrovikService.svc")]
        [InlineData("https://server.example/telrovik/", "https://server.example/telrovik/TelrovikService.svc")]
        [InlineData("http://127.0.0.1:8080/x/TelrovikService.svc", "http://127.0.0.1:8080/x/TelrovikService.svc")]
        public void ServiceUrlIsMadeFromTheServerAddress(string setting, string expected)
        {
            Assert.Equal(expected, Service.GetServiceUrl(setting));
        }
    }

    public class CsvAndTermTests
    {
        [Fact]
        public void AsCsvSeparatesAndQuotes()
        {
            CultureInfo previous = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // list separator ";"
                var rows = new[]
                {
                    new[] { "Konto", "Betrag" },
                    new[] { "4711; Miete", "1.234,50" },
                    new[] { "Zitat \"x\"", null },
                };
                Assert.Equal(
                    "Konto;Betrag" + Environment.NewLine + "\"4711; Miete\";1.234,50" + Environment.NewLine + "\"Zitat \"\"x\"\"\";",
                    rows.AsCSV());
            }
            finally
            {
                CultureInfo.CurrentCulture = previous;
            }
        }

        [Fact]
        public void TermStaysInOneYearAndInOrder()
        {
            Assert.Equal(new DateTime(2024, 12, 31), TermAdjuster.AdjustTermUntilEnsureSameYear(new DateTime(2024, 3, 1), new DateTime(2025, 2, 1)));
            Assert.Equal(new DateTime(2024, 3, 1), TermAdjuster.AdjustTermUntilEnsureSameYear(new DateTime(2024, 3, 1), new DateTime(2024, 1, 1)));
            Assert.Equal(new DateTime(2024, 1, 1), TermAdjuster.AdjustTermFromEnsureSameYear(new DateTime(2023, 11, 1), new DateTime(2024, 2, 1)));
        }
    }
}
