// Stand-in for IIS hosting a WCF web application under Mono: the services of its application
// domain's folder, over plain HTTP, each call as a given Windows user.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace IisHost
{
    /// <summary>
    /// The web application of the current application domain's folder: each service that a *.svc
    /// of the folder names runs at &lt;base url&gt;&lt;name&gt;.svc. From web.config's endpoint it
    /// takes the contract and the message limits, not the binding: Mono's WCF has no message
    /// security, so BasicHttpBinding without security. It adds what IIS and .NET's WCF would add
    /// and Mono's leaves out: the behaviour attributes of the service class and the contract's
    /// known types. Every call runs as the Windows user named (Windows authentication).
    /// </summary>
    public class WebApplication : MarshalByRefObject
    {
        private readonly List<ServiceHost> hosts = new List<ServiceHost>();

        public string[] Open(string baseUrl, string user)
        {
            var setup = AppDomain.CurrentDomain.SetupInformation;
            // As ASP.NET does at start, every assembly of bin\ is loaded: a .svc names its service
            // without the assembly.
            foreach (var file in Directory.GetFiles(Path.Combine(setup.ApplicationBase, setup.PrivateBinPath ?? ""), "*.dll"))
            {
                try { Assembly.Load(AssemblyName.GetAssemblyName(file)); }
                catch (BadImageFormatException) { } // not an assembly (native library)
            }

            var serviceModel = XDocument.Load(Path.Combine(setup.ApplicationBase, "web.config")).Root.Element("system.serviceModel");
            var principal = new GenericPrincipal(new GenericIdentity(user, "Negotiate"), new string[0]);
            foreach (var svc in Directory.GetFiles(setup.ApplicationBase, "*.svc"))
            {
                var serviceName = Regex.Match(File.ReadAllText(svc), "Service=\"([^\"]+)\"").Groups[1].Value;
                var endpoint = serviceModel.Element("services").Elements("service").Single(s => (string)s.Attribute("name") == serviceName).Element("endpoint");
                var bindingConfiguration = serviceModel.Element("bindings").Elements().Elements("binding").Single(b => (string)b.Attribute("name") == (string)endpoint.Attribute("bindingConfiguration"));
                var binding = new BasicHttpBinding();
                binding.MaxReceivedMessageSize = binding.MaxBufferSize = (int)bindingConfiguration.Attribute("maxReceivedMessageSize");
                binding.ReaderQuotas.MaxArrayLength = (int)bindingConfiguration.Element("readerQuotas").Attribute("maxArrayLength");
                binding.ReaderQuotas.MaxStringContentLength = (int)bindingConfiguration.Element("readerQuotas").Attribute("maxStringContentLength");

                var serviceType = FindType(serviceName);
                var host = new Host(serviceType);
                var contract = host.AddServiceEndpoint(FindType((string)endpoint.Attribute("contract")), binding, baseUrl + Path.GetFileName(svc)).Contract;
                foreach (var behavior in serviceType.GetCustomAttributes(true).OfType<IServiceBehavior>().Where(b => !host.Description.Behaviors.Contains(b.GetType())))
                    host.Description.Behaviors.Add(behavior);
                var knownTypes = contract.ContractType.GetCustomAttributes<ServiceKnownTypeAttribute>().SelectMany(a => a.Type != null ? new[] { a.Type }
                    : (IEnumerable<Type>)a.DeclaringType.GetMethod(a.MethodName).Invoke(null, new object[] { contract.ContractType })).ToArray();
                foreach (var operation in contract.Operations)
                {
                    operation.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                    operation.Behaviors.Add(new KnownTypesSerializerBehavior(operation, knownTypes));
                }
                // Last, so that the caller is set before the invokers of the behaviours above run.
                host.Description.Behaviors.Add(new CallerBehavior(principal));
                host.Open();
                hosts.Add(host);
            }
            return hosts.Select(h => h.Description.Endpoints[0].Address.Uri.ToString()).ToArray();
        }

        public void Close()
        {
            foreach (var host in hosts)
                host.Close();
        }

        private static Type FindType(string name) => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);

        private sealed class Host : ServiceHost
        {
            public Host(Type serviceType) : base(serviceType) { }

            /// <summary>web.config's endpoints need message security; the stand-in adds its own.</summary>
            protected override void ApplyConfiguration() { }
        }

        /// <summary>
        /// Mono's serializers of a synchronous operation know none of its known types.
        /// </summary>
        private sealed class KnownTypesSerializerBehavior : DataContractSerializerOperationBehavior
        {
            private readonly Type[] knownTypes;

            public KnownTypesSerializerBehavior(OperationDescription operation, Type[] knownTypes) : base(operation) => this.knownTypes = knownTypes;

            public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes) => base.CreateSerializer(type, name, ns, knownTypes.Concat(this.knownTypes).ToList());

            public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes) => base.CreateSerializer(type, name, ns, knownTypes.Concat(this.knownTypes).ToList());
        }

        /// <summary>
        /// Windows authentication: every operation runs with the user's principal.
        /// </summary>
        private sealed class CallerBehavior : IServiceBehavior
        {
            private readonly IPrincipal principal;

            public CallerBehavior(IPrincipal principal) => this.principal = principal;

            public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase) { }

            public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters) { }

            public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
                foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
                    foreach (EndpointDispatcher endpointDispatcher in channelDispatcher.Endpoints)
                        foreach (DispatchOperation operation in endpointDispatcher.DispatchRuntime.Operations)
                            operation.Invoker = new Invoker(operation.Invoker, principal);
            }
        }

        private sealed class Invoker : IOperationInvoker
        {
            private readonly IOperationInvoker invoker;
            private readonly IPrincipal principal;

            public Invoker(IOperationInvoker invoker, IPrincipal principal)
            {
                this.invoker = invoker;
                this.principal = principal;
            }

            public bool IsSynchronous => invoker.IsSynchronous;

            public object[] AllocateInputs() => invoker.AllocateInputs();

            public object Invoke(object instance, object[] inputs, out object[] outputs)
            {
                Thread.CurrentPrincipal = principal;
                return invoker.Invoke(instance, inputs, out outputs);
            }

            public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
            {
                Thread.CurrentPrincipal = principal;
                return invoker.InvokeBegin(instance, inputs, callback, state);
            }

            public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result) => invoker.InvokeEnd(instance, out outputs, result);
        }
    }
}
