/*
 * Finds installations of the product in the local IIS configuration through
 * Microsoft.Web.Administration, and recycles their application pools. Enumeration walks every
 * application of every site and keeps those whose folder holds bin\ServiceLayer.dll with product
 * name telroVik and the same major and minor version as this tool. For each one it turns the
 * pool's account into a user name or a well-known SID. TryGetLocalInstance applies the same
 * version check to the working directory. Callers share one lazily created manager, while each
 * enumeration opens and disposes its own ServerManager.
 */
using Microsoft.Web.Administration;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;

namespace Telrovik.Umberto.IIS
{
    internal class IISManager
    {
        /// <summary>
        /// Created on first access to Instance, and Lazy's default mode makes that creation
        /// thread-safe.
        /// </summary>
        private static readonly Lazy<IISManager> instance = new Lazy<IISManager>(() => new IISManager());
        private static readonly AssemblyName ownAssembly = typeof(IISManager).Assembly.GetName();

        public static IISManager Instance => instance.Value;

        private IISManager()
        {
        }

        /// <summary>
        /// Each read gives a new lazy enumeration: nothing is cached, and IIS is read only while
        /// the result is iterated.
        /// </summary>
        public IEnumerable<AppInstance> Instances => GetInstances();

        private IEnumerable<AppInstance> GetInstances()
        {
            using (var manager = new ServerManager())
            {
                // Pools are keyed by name, and the physical path comes from the root virtual
                // directory "/". An application whose pool name is missing from this map makes the
                // lookup throw KeyNotFoundException.
                var pools = manager.ApplicationPools.ToDictionary(p => p.Name, p => (p.ProcessModel.IdentityType, p.ProcessModel.UserName));
                var instances = manager.Sites.SelectMany(s => s.Applications.Select(a => (a.ApplicationPoolName, pools[a.ApplicationPoolName].IdentityType, pools[a.ApplicationPoolName].UserName, SiteName: s.Name, PhysicalPath: a.VirtualDirectories["/"].PhysicalPath, a.VirtualDirectories, a.Path)));
                foreach (var instance in instances)
                {
                    if (!TryGetTelrovikVersion(instance.PhysicalPath, out var version))
                        continue;

                    // A named account is kept as given, and the pool identity becomes the virtual
                    // account name "IIS APPPOOL\" plus the pool name.
                    if (instance.IdentityType == ProcessModelIdentityType.SpecificUser || instance.IdentityType == ProcessModelIdentityType.ApplicationPoolIdentity)
                    {
                        var userName = instance.IdentityType == ProcessModelIdentityType.SpecificUser
                            ? instance.UserName
                            : instance.IdentityType == ProcessModelIdentityType.ApplicationPoolIdentity
                                ? @"IIS APPPOOL\" + instance.ApplicationPoolName
                                : throw new ArgumentOutOfRangeException();
                        yield return new AppInstance(instance.Path, instance.PhysicalPath, instance.ApplicationPoolName, instance.SiteName, userName, version);
                    }
                    else
                    {
                        // Built-in accounts map to their well-known SIDs. Any other identity type
                        // throws, which ends the enumeration at that application.
                        var identity = instance.IdentityType switch
                        {
                            ProcessModelIdentityType.LocalSystem => new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null),
                            ProcessModelIdentityType.LocalService => new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null),
                            ProcessModelIdentityType.NetworkService => new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null),
                            _ => throw new ArgumentOutOfRangeException()
                        };
                        yield return new AppInstance(instance.Path, instance.PhysicalPath, instance.ApplicationPoolName, instance.SiteName, identity, version);
                    }
                }
            }
        }

        private static bool TryGetTelrovikVersion(string path, out Version version)
        {
            // The version comes from this file's product version info, not from the running
            // assembly.
            const string file = @"bin\ServiceLayer.dll";
            var filePath = Path.Combine(path, file);

            if (!File.Exists(filePath))
            {
                version = null;
                return false;
            }

            var versionInfo = FileVersionInfo.GetVersionInfo(filePath);
            // Example: if this tool has version 3.2, a ServiceLayer.dll with product version 3.2.7
            // is accepted and gives Version 3.2.7, while 3.1.x or 4.2.x is skipped. The revision
            // part is dropped.
            if (versionInfo.ProductName != "telroVik" || versionInfo.ProductMajorPart != ownAssembly.Version.Major || versionInfo.ProductMinorPart != ownAssembly.Version.Minor)
            {
                version = null;
                return false;
            }

            version = new Version(versionInfo.ProductMajorPart, versionInfo.ProductMinorPart, versionInfo.ProductBuildPart);
            return true;
        }

        public static bool TryGetLocalInstance(out AppInstance instance)
        {
            // The working directory is both checked and stored, so the result depends on where the
            // process was started.
            if (TryGetTelrovikVersion(Environment.CurrentDirectory, out var version))
            {
                instance = new LocalInstance(Environment.CurrentDirectory, version);
                return true;
            }

            instance = null;
            return false;
        }
        public static void RecycleAppPool(string appPoolName)
        {
            using (var manager = new ServerManager())
            {
                // Works on the live IIS configuration, and any exception reaches the caller.
                manager.ApplicationPools[appPoolName].Recycle();
            }
        }
    }
}
