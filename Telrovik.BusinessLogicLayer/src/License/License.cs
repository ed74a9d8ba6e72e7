/*
 * XML-serializable license record: a hash, an expiry time and two LicenseModule values, each
 * written as a uint attribute.
 */
using System;
using System.Xml.Serialization;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.License
{
    [Serializable]
    public class License
    {
        [XmlAttribute("Hash")]
        public string Hash { get; set; }

        [XmlIgnore]
        public LicenseModule LicensedModules { get; set; }

        /// <summary>
        /// The enum properties are marked XmlIgnore, so these uint properties carry them in XML;
        /// the casts do not validate, so any uint read back becomes a LicenseModule even if no
        /// named value matches.
        /// </summary>
        [XmlAttribute("LicensedModules")]
        public uint LicensedModulesConverter
        {
            get => (uint) LicensedModules;
            set => LicensedModules = (LicenseModule) value;
        }

        [XmlIgnore]
        public LicenseModule LimitedLicensedModules { get; set; }

        [XmlAttribute("LimitedLicensedModules")]
        public uint LimitedLicensedModulesConverter
        {
            get => (uint)LimitedLicensedModules;
            set => LimitedLicensedModules = (LicenseModule)value;
        }

        [XmlAttribute("LicensedUntil")]
        public DateTime LicensedUntil { get; set; }
    }
}
