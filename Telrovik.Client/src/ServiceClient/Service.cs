using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using Telrovik.BusinessObjects;
using Telrovik.Client.Settings;

namespace Telrovik.Client.ServiceClient
{
    /// <summary>
    /// The client's connection to the telroVik server: a channel factory for
    /// <see cref="ITelrovikServiceAsync"/> built from the address and login of the client's
    /// settings. Every request runs on a channel of its own, closed after the call and aborted when
    /// it faulted or on cancellation (under Mono an abort ends the factory too).
    /// </summary>
    internal sealed class Service
    {
        public const string ServiceFileName = "TelrovikService.svc";

        private static readonly Lazy<Service> instance = new Lazy<Service>(() => new Service());
        private readonly object factoryLock = new object();
        private ChannelFactory<ITelrovikServiceAsync> channelFactory;

        private Service()
        {
        }

        public static Service Instance => instance.Value;

        /// <summary>
        /// The typed calls of the service.
        /// </summary>
        public TelrovikServiceWrapper Client { get; } = new TelrovikServiceWrapper();

        /// <summary>
        /// The address the requests go to.
        /// </summary>
        public EndpointAddress Endpoint => ChannelFactory.Endpoint.Address;

        private ChannelFactory<ITelrovikServiceAsync> ChannelFactory
        {
            get
            {
                lock (factoryLock)
                {
                    return channelFactory ?? (channelFactory = CreateChannelFactory(AuthenticationProvider.Instance.Data));
                }
            }
        }

        /// <summary>
        /// Connects to the server given by the authentication data; later requests use it.
        /// </summary>
        public void Connect(AuthenticationData data)
        {
            lock (factoryLock)
            {
                channelFactory?.Abort();
                channelFactory = CreateChannelFactory(data);
            }
        }

        /// <summary>
        /// The address of the service for a server address: a base address ending in "/" gets
        /// the service file appended, a bare host also the "telrovik/" application path.
        /// </summary>
        public static string GetServiceUrl(string baseUrl)
        {
            var uri = new Uri(baseUrl);
            if (!uri.Segments[uri.Segments.Length - 1].EndsWith("/"))
                return baseUrl;
            string path = uri.Segments.Length == 1 ? "telrovik/" + ServiceFileName : ServiceFileName;
            return baseUrl.EndsWith("/") ? baseUrl + path : baseUrl + "/" + path;
        }

        public static ChannelFactory<ITelrovikServiceAsync> CreateChannelFactory(AuthenticationData data)
        {
            string url = GetServiceUrl(data.URL);
            bool userName = data.Mode == AuthenticationMode.UserAuthentication;
            bool windows = data.Mode == AuthenticationMode.WindowsAuthentication;
            Binding binding;
            if (url.StartsWith("net.tcp://", StringComparison.OrdinalIgnoreCase))
            {
                var tcpBinding = new NetTcpBinding(userName ? SecurityMode.TransportWithMessageCredential : windows ? SecurityMode.Transport : SecurityMode.None);
                tcpBinding.MaxReceivedMessageSize = int.MaxValue;
                tcpBinding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                if (userName)
                    tcpBinding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
                else if (windows)
                    tcpBinding.Security.Transport.ClientCredentialType = TcpClientCredentialType.Windows;
                binding = tcpBinding;
            }
            else
            {
                // The server's client endpoint (web.config of the service layer) is a
                // wsHttpBinding with message security and the Windows account as credential, over
                // http or https alike. A user name needs TLS; anonymous access has no security.
                bool tls = url.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
                WSHttpBinding httpBinding;
                if (windows)
                {
                    httpBinding = new WSHttpBinding(SecurityMode.Message);
                    httpBinding.Security.Message.ClientCredentialType = MessageCredentialType.Windows;
                }
                else if (userName)
                {
                    httpBinding = new WSHttpBinding(tls ? SecurityMode.TransportWithMessageCredential : SecurityMode.Message);
                    httpBinding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
                }
                else
                {
                    httpBinding = new WSHttpBinding(tls ? SecurityMode.Transport : SecurityMode.None);
                    if (tls)
                        httpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
                }
                httpBinding.MaxReceivedMessageSize = int.MaxValue;
                httpBinding.ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max;
                binding = httpBinding;
            }

            var factory = new ChannelFactory<ITelrovikServiceAsync>(binding, new EndpointAddress(url));
            if (userName)
            {
                factory.Credentials.UserName.UserName = data.User;
                factory.Credentials.UserName.Password = ToPlainText(data.Password);
            }
            return factory;
        }

        public T ExecuteRequest<T>(string name, Func<ITelrovikServiceAsync, T> request)
        {
            ITelrovikServiceAsync channel = ChannelFactory.CreateChannel();
            var communicationObject = (ICommunicationObject)channel;
            Stopwatch stopwatch = Stopwatch.StartNew();
            try
            {
                T result = request(channel);
                communicationObject.Close();
                return result;
            }
            catch
            {
                CloseOrAbort(communicationObject);
                throw;
            }
            finally
            {
                Trace.WriteLine($"{name}: {stopwatch.ElapsedMilliseconds} ms", nameof(Service));
            }
        }

        private static void CloseOrAbort(ICommunicationObject communicationObject)
        {
            if (communicationObject.State == CommunicationState.Faulted)
                communicationObject.Abort();
            else
                communicationObject.Close();
        }

        public void ExecuteRequest(string name, Action<ITelrovikServiceAsync> request)
        {
            ExecuteRequest<object>(name, client =>
            {
                request(client);
                return null;
            });
        }

        /// <summary>
        /// Runs an asynchronous request; cancelling the token aborts its channel and ends the
        /// task with an <see cref="OperationCanceledException"/>.
        /// </summary>
        public async Task<T> ExecuteRequestAsync<T>(string name, Func<ITelrovikServiceAsync, Task<T>> request, CancellationToken? cancellationToken = null)
        {
            CancellationToken token = cancellationToken ?? CancellationToken.None;
            token.ThrowIfCancellationRequested();
            ITelrovikServiceAsync channel = ChannelFactory.CreateChannel();
            var communicationObject = (ICommunicationObject)channel;
            Stopwatch stopwatch = Stopwatch.StartNew();
            var cancelled = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            using (token.Register(() =>
            {
                cancelled.TrySetResult(true);
                communicationObject.Abort();
            }))
            {
                try
                {
                    // Started off the caller's thread: Mono's WCF runs a Task-returning operation
                    // synchronously, and an abort that comes before its HTTP request is sent does
                    // not end it, so the wait below could only begin with the server's answer.
                    Task<T> requestTask = Task.Run(() => request(channel));
                    // The cancellation ends the wait at once, even where the aborted channel is
                    // slow to fail its task; that task's late error is observed and dropped.
                    if (token.CanBeCanceled && await Task.WhenAny(requestTask, cancelled.Task).ConfigureAwait(true) != requestTask)
                    {
                        requestTask.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted);
                        throw new OperationCanceledException(token);
                    }
                    T result = await requestTask.ConfigureAwait(true);
                    communicationObject.Close();
                    return result;
                }
                catch (Exception) when (token.IsCancellationRequested)
                {
                    communicationObject.Abort();
                    throw new OperationCanceledException(token);
                }
                catch
                {
                    CloseOrAbort(communicationObject);
                    throw;
                }
                finally
                {
                    Trace.WriteLine($"{name}: {stopwatch.ElapsedMilliseconds} ms", nameof(Service));
                }
            }
        }

        public Task ExecuteRequestAsync(string name, Func<ITelrovikServiceAsync, Task> request, CancellationToken? cancellationToken = null)
        {
            return ExecuteRequestAsync<object>(name, async client =>
            {
                await request(client).ConfigureAwait(true);
                return null;
            }, cancellationToken);
        }

        private static string ToPlainText(SecureString secureString)
        {
            if (secureString == null)
                return string.Empty;
            IntPtr pointer = Marshal.SecureStringToGlobalAllocUnicode(secureString);
            try
            {
                return Marshal.PtrToStringUni(pointer);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }
    }
}
