/*
 * Loads a signed license file from the binary directory, checks it, and caches the permanently
 * licensed modules, the time-limited modules and their end date in static fields that all queries
 * read. The static constructor runs CheckLicense once on first use, and CheckLicense can be called
 * again to reload. The file must carry exactly one valid XML signature checked against an embedded
 * certificate, and its hash must equal one computed from the assembly's major and minor file
 * version and a network adapter address. OnMethodEntry turns a RequiredModuleAttribute into a
 * LicenseException when its module is not licensed.
 */
using Telrovik.Shared;
using Telrovik.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Xml.Serialization;

namespace Telrovik.BusinessLogicLayer.License
{
    public static class LicenseManager
    {
        private static LicenseModule licensedModules;
        /// <summary>
        /// Granted only while the date of licensedUntil has not passed.
        /// </summary>
        private static LicenseModule limitedLicensedModules;
        private static DateTime licensedUntil;
        private static readonly string licensePath;

        /// <summary>
        /// If CheckLicense throws here, the type fails to initialize, and every later use of
        /// LicenseManager throws TypeInitializationException.
        /// </summary>
        static LicenseManager()
        {
            licensePath = Path.Combine(PathUtils.BinDirectory, "license.xml");
            CheckLicense();
        }

        public static bool IsLicensed(LicenseModule module)
        {
            // HasFlag needs every bit of module, so a combined value passes only if all its
            // modules are granted.
            if (licensedModules.HasFlag(module))
                return true;
            // Compares dates only, so limited modules stay valid for the whole last day.
            if (licensedUntil.Date >= DateTime.Now.Date)
                if (limitedLicensedModules.HasFlag(module))
                    return true;
            return false;
        }

        public static LicenseModule GetLicensedModules()
        {
            // Compares the full timestamp, so limited modules are left out once the exact time in
            // licensedUntil has passed, even on that same day.
            return licensedUntil > DateTime.Now ? licensedModules | limitedLicensedModules : licensedModules;
        }

        /// <summary>
        /// These setters overwrite the cached state without reading or verifying the file, and the
        /// next CheckLicense replaces them.
        /// </summary>
        internal static void ManipulateLicensedModules(LicenseModule licensedModules)
        {
            LicenseManager.licensedModules = licensedModules;
        }

        internal static void ManipulateLimitedLicensedModules(LicenseModule limitedLicensedModules)
        {
            LicenseManager.limitedLicensedModules = limitedLicensedModules;
        }

        internal static void ManipulateLicensedUntil(DateTime licensedUntil)
        {
            LicenseManager.licensedUntil = licensedUntil;
        }

        public static void CheckLicense()
        {
            SetLicenseInfoIfLicenseIsValid();
        }

        private static void SetLicenseInfoIfLicenseIsValid()
        {
            // A missing or empty file clears all grants and throws nothing.
            if (!File.Exists(licensePath) || new FileInfo(licensePath).Length == 0)
            {
                licensedModules = LicenseModule.None;
                limitedLicensedModules = LicenseModule.None;
                licensedUntil = DateTime.MinValue;
                return;
            }

            var serializer = new XmlSerializer(typeof(Shared.License));
            using (StreamReader reader = new StreamReader(licensePath))
            {
                // Deserialization runs before the signature check, so malformed XML fails here
                // with the serializer's exception.
                var license = (Shared.License)serializer.Deserialize(reader);
                if (!IsLicenseValid(licensePath))
                    throw new Exception("Die Lizenzdatei ist ungültig.");

                // Plain string equality, so the stored hash must match the uppercase hex from
                // GetHash exactly. If no adapter qualifies, this check fails.
                if (!GetCurrentHashes().Any(license.Hash.Equals))
                    throw new Exception("Die Lizenzdatei berechtigt den aktuellen Computer nicht, das Produkt zu nutzen.");

                // Set only after both checks pass, so a failed reload leaves the previous values
                // in place.
                licensedModules = license.LicensedModules;
                limitedLicensedModules = license.LimitedLicensedModules;
                licensedUntil = license.LicensedUntil;
            }
        }

        public static IEnumerable<string> GetCurrentHashes()
        {
            // Only Major and Minor are used below, so builds and revisions of the same major.minor
            // accept the same license.
            var version = new Version(System.Diagnostics.FileVersionInfo.GetVersionInfo(typeof(LicenseManager).Assembly.Location).FileVersion);
            // Only Ethernet and Wi-Fi adapters count. Sorting by OperationalStatus puts Up
            // adapters first, and the lazy sequence lets Any stop at the first match.
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet || nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                .OrderBy(nic => nic.OperationalStatus)
                .Select(nic => GetHash(BitConverter.GetBytes(version.Major), BitConverter.GetBytes(version.Minor), nic.GetPhysicalAddress().GetAddressBytes()));
        }

        /// <summary>
        /// Hashes the arrays joined in order. With version 3.2, the input starts with the four-byte
        /// encodings of 3 and 2, followed by the address bytes. The result is 128 uppercase hex
        /// characters.
        /// </summary>
        public static string GetHash(params byte[][] input)
        {
            using (var sha512 = SHA512.Create())
            {
                var hashBytes = sha512.ComputeHash(input.SelectMany(x => x).ToArray());

                // Convert the byte array to hexadecimal string
                var sb = new char[hashBytes.Length * 2];
                for (var i = 0; i < hashBytes.Length; i++)
                {
                    var x = hashBytes[i] >> 4;       // high nibble
                    // Branch-free hex digit: for x = 11, (x - 10) >> 31 is 0, giving 55 + 11 = 66
                    // ('B'). For x = 3, it is -1, so -7 is added, giving 51 ('3').
                    sb[i * 2] = (char)(55 + x + ((x - 10) >> 31 & -7));
                    x = hashBytes[i] & 0xF;          // low nibble
                    sb[i * 2 + 1] = (char)(55 + x + ((x - 10) >> 31 & -7));
                }
                return new string(sb);
            }
        }

        private static bool IsLicenseValid(string licensePath)
        {
            // Whitespace is covered by the signature, so without this setting a correctly signed
            // file would fail verification.
            var doc = new XmlDocument
            {
                PreserveWhitespace = true
            };
            doc.Load(licensePath);

            var assembly = Assembly.GetExecutingAssembly();
            using (var ms = new MemoryStream())
            {
                // GetManifestResourceStream returns null for an unknown resource name, so renaming
                // the embedded certificate makes this line throw.
                assembly.GetManifestResourceStream("Telrovik.BusinessLogicLayer.License.LicenseVerify.cer").CopyTo(ms);

                using (var cert = new X509Certificate2(ms.ToArray()))
                {
                    // The cast throws if the certificate's public key is not of that provider
                    // type.
                    return VerifyLicenseFile(doc, (RSACryptoServiceProvider)cert.PublicKey.Key);
                }
            }
        }

        private static bool VerifyLicenseFile(XmlDocument doc, RSA key)
        {
            if (doc == null)
                throw new ArgumentNullException("doc");
            if (key == null)
                throw new ArgumentNullException("key");

            // create a new SignedXml object and pass it
            // the XML document class
            var signedXml = new SignedXml(doc);

            // find the "Signature" node and create a new
            // XmlNodeList object
            var nodeList = doc.GetElementsByTagName("Signature");

            // throw an exception if no signature was found.
            if (nodeList.Count <= 0)
            {
                // A missing signature or a repeated one throws instead of returning false, so
                // callers see an exception rather than a plain invalid result.
                throw new CryptographicException("Die Lizenzdatei enthält keine Signatur.");
            }

            // throw an exception if multiple signatures were found.
            if (nodeList.Count >= 2)
            {
                throw new CryptographicException("Die Lizenzdatei enthält mehrere Signaturen.");
            }

            // load the first "Signature" element
            signedXml.LoadXml((XmlElement)nodeList[0]);

            // check the signature and return the result.
            return signedXml.CheckSignature(key);
        }

        /// <summary>
        /// The exception message includes the module name.
        /// </summary>
        public static void OnMethodEntry(Shared.RequiredModuleAttribute attribute)
        {
            var module = attribute.Module;
            if (!IsLicensed(module))
                throw new LicenseException(module, string.Format("Das für die aufgerufene Methode erforderliche Modul \"{0}\" ist nicht lizensiert.", module));
        }
    }
}
