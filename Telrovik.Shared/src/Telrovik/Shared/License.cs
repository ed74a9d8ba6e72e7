namespace Telrovik.Shared
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Represents the validate License info.
    /// </summary>
    [Serializable]
    public class License
    {
        /// <summary>
        /// Gets or sets the Hash-Value of the License.
        /// </summary>
        /// <value>
        /// The hash.
        /// </value>
        [XmlAttribute("Hash")]
        public string Hash { get; set; }

        /// <summary>
        /// Gets or sets the licensed modules.
        /// </summary>
        /// <value>
        /// The licensed modules.
        /// </value>
        [XmlIgnore]
        public LicenseModule LicensedModules { get; set; }

        /// <summary>
        /// XmlSerializer writes enums by member name. This public proxy stores the module value as
        /// a plain number instead, while the enum property itself is ignored. Both accessors are
        /// needed for it to be serialised.
        /// </summary>
        [XmlAttribute("LicensedModules")]
        public uint LicensedModulesConverter
        {
            get => (uint)this.LicensedModules;
            set => this.LicensedModules = (LicenseModule)value;
        }

        /// <summary>
        /// Gets or sets the limited licensed modules.
        /// </summary>
        /// <value>
        /// The limited licensed modules.
        /// </value>
        [XmlIgnore]
        public LicenseModule LimitedLicensedModules { get; set; }

        /// <summary>
        /// Same numeric proxy for LimitedLicensedModules.
        /// </summary>
        [XmlAttribute("LimitedLicensedModules")]
        public uint LimitedLicensedModulesConverter
        {
            get => (uint)this.LimitedLicensedModules;
            set => this.LimitedLicensedModules = (LicenseModule)value;
        }

        /// <summary>
        /// Gets or sets the date until current utilisation license available.
        /// </summary>
        /// <value>
        /// The licensed until.
        /// </value>
        [XmlAttribute("LicensedUntil")]
        public DateTime LicensedUntil { get; set; }
    }
}
