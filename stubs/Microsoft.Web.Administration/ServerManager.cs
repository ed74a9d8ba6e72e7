// Stand-in for Microsoft.Web.Administration's ServerManager: reads sites, applications and
// application pools from IIS's applicationHost.config and writes changed enabled protocols back.
// No IIS here: without that file the constructor throws, and recycling a pool is not possible.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public enum ProcessModelIdentityType
    {
        LocalSystem = 0,
        LocalService = 1,
        NetworkService = 2,
        SpecificUser = 3,
        ApplicationPoolIdentity = 4
    }

    public sealed class ServerManager : IDisposable
    {
        private readonly string path;
        private readonly XDocument document;
        private static readonly string DefaultPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"inetsrv\config\applicationHost.config");

        public ServerManager()
            : this(DefaultPath)
        {
        }

        public ServerManager(string applicationHostConfigurationPath)
        {
            path = applicationHostConfigurationPath;
            document = XDocument.Load(applicationHostConfigurationPath);
            var host = document.Root.Element("system.applicationHost");
            var poolDefaults = host.Element("applicationPools")?.Element("applicationPoolDefaults")?.Element("processModel");
            ApplicationPools = new ApplicationPoolCollection(host.Element("applicationPools")?.Elements("add").Select(e => new ApplicationPool(e, poolDefaults)) ?? Enumerable.Empty<ApplicationPool>());
            var applicationDefaults = host.Element("sites")?.Element("applicationDefaults");
            Sites = new SiteCollection(host.Element("sites")?.Elements("site").Select(e => new Site(e, applicationDefaults)) ?? Enumerable.Empty<Site>());
        }

        public ApplicationPoolCollection ApplicationPools { get; }

        public SiteCollection Sites { get; }

        /// <summary>
        /// Writes the changed settings back into applicationHost.config.
        /// </summary>
        public void CommitChanges()
        {
            document.Save(path);
        }

        /// <summary>
        /// Does nothing here; the library's ServerManager releases its hold on the configuration
        /// system when disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class ApplicationPoolCollection : IEnumerable<ApplicationPool>
    {
        private readonly List<ApplicationPool> pools;

        internal ApplicationPoolCollection(IEnumerable<ApplicationPool> pools)
        {
            this.pools = pools.ToList();
        }

        /// <summary>
        /// Null for an unknown name.
        /// </summary>
        public ApplicationPool this[string name] => pools.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));

        public IEnumerator<ApplicationPool> GetEnumerator() => pools.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class ApplicationPool
    {
        internal ApplicationPool(XElement element, XElement processModelDefaults)
        {
            Name = (string)element.Attribute("name");
            var processModel = element.Element("processModel");
            var identityType = (string)processModel?.Attribute("identityType") ?? (string)processModelDefaults?.Attribute("identityType");
            ProcessModel = new ApplicationPoolProcessModel
            {
                IdentityType = identityType == null ? ProcessModelIdentityType.ApplicationPoolIdentity : (ProcessModelIdentityType)Enum.Parse(typeof(ProcessModelIdentityType), identityType, true),
                UserName = (string)processModel?.Attribute("userName") ?? (string)processModelDefaults?.Attribute("userName") ?? string.Empty
            };
        }

        public string Name { get; }

        public ApplicationPoolProcessModel ProcessModel { get; }

        /// <summary>
        /// Always throws here, unlike the library, which recycles the running pool in IIS and
        /// returns its state.
        /// </summary>
        public ObjectState Recycle()
        {
            throw new PlatformNotSupportedException("Application pools can only be recycled by IIS.");
        }
    }

    public enum ObjectState
    {
        Starting = 0,
        Started = 1,
        Stopping = 2,
        Stopped = 3,
        Unknown = 4
    }

    public sealed class ApplicationPoolProcessModel
    {
        /// <summary>
        /// Read-only to callers here, and never written back by CommitChanges; in the library both
        /// IdentityType and UserName have public setters that change the pool.
        /// </summary>
        public ProcessModelIdentityType IdentityType { get; internal set; }

        public string UserName { get; internal set; }
    }

    public sealed class Site
    {
        internal Site(XElement element, XElement applicationDefaults)
        {
            Name = (string)element.Attribute("name");
            var siteDefaults = element.Element("applicationDefaults") ?? applicationDefaults;
            Applications = new ApplicationCollection(element.Elements("application").Select(e => new Application(e, siteDefaults)));
        }

        public string Name { get; }

        public ApplicationCollection Applications { get; }
    }

    public sealed class SiteCollection : IEnumerable<Site>
    {
        private readonly List<Site> sites;

        internal SiteCollection(IEnumerable<Site> sites)
        {
            this.sites = sites.ToList();
        }

        /// <summary>
        /// Null for an unknown name.
        /// </summary>
        public Site this[string name] => sites.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));

        public IEnumerator<Site> GetEnumerator() => sites.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class ApplicationCollection : IEnumerable<Application>
    {
        private readonly List<Application> applications;

        internal ApplicationCollection(IEnumerable<Application> applications)
        {
            this.applications = applications.ToList();
        }

        /// <summary>
        /// Null for an unknown path.
        /// </summary>
        public Application this[string path] => applications.FirstOrDefault(a => string.Equals(a.Path, path, StringComparison.OrdinalIgnoreCase));

        public IEnumerator<Application> GetEnumerator() => applications.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class Application
    {
        private readonly XElement element;
        private readonly XElement defaults;

        internal Application(XElement element, XElement defaults)
        {
            this.element = element;
            this.defaults = defaults;
            Path = (string)element.Attribute("path");
            ApplicationPoolName = (string)element.Attribute("applicationPool") ?? (string)defaults?.Attribute("applicationPool") ?? "DefaultAppPool";
            // Physical paths come out with environment variables expanded here; the library's
            // PhysicalPath gives the text as stored, such as one starting with %SystemDrive%.
            VirtualDirectories = new VirtualDirectoryCollection(element.Elements("virtualDirectory").Select(e => new VirtualDirectory((string)e.Attribute("path"), Environment.ExpandEnvironmentVariables((string)e.Attribute("physicalPath") ?? string.Empty))));
        }

        public string Path { get; }

        public string ApplicationPoolName { get; }

        public VirtualDirectoryCollection VirtualDirectories { get; }

        /// <summary>
        /// Comma-separated protocols the application is reached by, e.g. "http,net.tcp".
        /// </summary>
        public string EnabledProtocols
        {
            get => (string)element.Attribute("enabledProtocols") ?? (string)defaults?.Attribute("enabledProtocols") ?? "http";
            set => element.SetAttributeValue("enabledProtocols", value);
        }
    }

    public sealed class VirtualDirectoryCollection : IEnumerable<VirtualDirectory>
    {
        private readonly List<VirtualDirectory> directories;

        internal VirtualDirectoryCollection(IEnumerable<VirtualDirectory> directories)
        {
            this.directories = directories.ToList();
        }

        /// <summary>
        /// Null for an unknown path.
        /// </summary>
        public VirtualDirectory this[string path] => directories.FirstOrDefault(d => string.Equals(d.Path, path, StringComparison.OrdinalIgnoreCase));

        public IEnumerator<VirtualDirectory> GetEnumerator() => directories.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class VirtualDirectory
    {
        internal VirtualDirectory(string path, string physicalPath)
        {
            Path = path;
            PhysicalPath = physicalPath;
        }

        public string Path { get; }

        public string PhysicalPath { get; }
    }
}
