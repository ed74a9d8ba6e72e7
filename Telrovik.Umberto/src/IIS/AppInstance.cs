/*
 * One web application found on the server: its virtual path, physical folder, application pool,
 * site, product version, and the account its pool runs as. The account is held either as a user
 * name or as a security identifier, depending on which public constructor is used; the other one
 * stays null. Equality and hash code use only Path, PhysicalPath and Site. Two instances at the
 * same location therefore compare equal whatever their pool or version.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace Telrovik.Umberto.IIS
{
    internal class AppInstance
    {
        /// <summary>
        /// Used for pools that run under a named account, and Identity stays null. site may be
        /// null, while the other strings and version are required.
        /// </summary>
        public AppInstance(string path, string physicalPath, string appPool, string site, string userName, Version version)
            : this(path ?? throw new ArgumentNullException(nameof(path)),
                  physicalPath ?? throw new ArgumentNullException(nameof(physicalPath)),
                  appPool ?? throw new ArgumentNullException(nameof(appPool)),
                  site,
                  version ?? throw new ArgumentNullException(nameof(version)))
        {
            UserName = userName;
        }

        /// <summary>
        /// Used for built-in accounts given as a SID, and UserName stays null.
        /// </summary>
        public AppInstance(string path, string physicalPath, string appPool, string site, SecurityIdentifier identity, Version version)
            : this(path ?? throw new ArgumentNullException(nameof(path)),
                  physicalPath ?? throw new ArgumentNullException(nameof(physicalPath)),
                  appPool ?? throw new ArgumentNullException(nameof(appPool)),
                  site,
                  version ?? throw new ArgumentNullException(nameof(version)))
        {
            Identity = identity;
        }

        protected AppInstance(string path, string physicalPath, string appPool, string site, Version version)
            : this(path ?? throw new ArgumentNullException(nameof(path)),
                  physicalPath ?? throw new ArgumentNullException(nameof(physicalPath)),
                  appPool ?? throw new ArgumentNullException(nameof(appPool)),
                  version ?? throw new ArgumentNullException(nameof(version)))
        {
            Site = site;
        }

        /// <summary>
        /// Does no null checks, which lets LocalInstance pass a null Path and AppPool; the public
        /// constructors check before they reach here.
        /// </summary>
        protected AppInstance(string path, string physicalPath, string appPool, Version version)
        {
            Path = path;
            PhysicalPath = physicalPath;
            AppPool = appPool;
            Version = version;
        }

        public string Path { get; }
        public string PhysicalPath { get; }
        public string AppPool { get; }
        public string Site { get; set; }
        public Version Version { get; }
        public string UserName { get; }
        public SecurityIdentifier Identity { get; }

        public override bool Equals(object obj)
        {
            // String == is an ordinal, case-sensitive comparison, so paths that differ only in
            // letter case count as different.
            return obj is AppInstance instance &&
                   Path == instance.Path &&
                   PhysicalPath == instance.PhysicalPath &&
                   Site == instance.Site;
        }

        public override int GetHashCode()
        {
            // Mixes in the same three fields as Equals by multiply-and-add with unchecked
            // wraparound. EqualityComparer gives 0 for null, so a null Path or Site hashes without
            // error.
            var hashCode = -1206354941;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Path);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(PhysicalPath);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Site);
            return hashCode;
        }
    }
}
