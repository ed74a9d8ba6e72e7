using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Telrovik.Agents.Utils
{
    public class ProtectedConfigurationHelper
    {
        private const String EntropyKey = "Entropy";

        private readonly Byte[] oldEntropy;
        private readonly Byte[] newEntropy;
        private readonly ApplicationSettingsBase settings;
        private readonly DataProtectionScope protectionScope;
        private readonly String[] keys;
        private readonly List<String> modifiedKeys = new List<String>();


        /// <summary>
        /// Old entropy is read once here and new random entropy is generated; keys lists the
        /// protected settings that Apply re-encrypts.
        /// </summary>
        public ProtectedConfigurationHelper(ApplicationSettingsBase settings, DataProtectionScope protectionScope, params String[] protectedKeys)
        {
            if (settings == null)
                throw new ArgumentNullException("settings");

            this.settings = settings;
            this.protectionScope = protectionScope;

            //try to load old entropy. it may not exist (if first time)
            try
            {
                // A missing Entropy setting leaves oldEntropy null, and Apply then skips
                // re-encrypting existing values.
                oldEntropy = settings[EntropyKey] as Byte[];
            }
            catch (Exception)
            {
                //means that there were no setting
            }

            // generate new entropy for next time
            newEntropy = new Byte[512];
            using (RandomNumberGenerator rngCsp = RandomNumberGenerator.Create())
            {
                rngCsp.GetBytes(newEntropy);
            }

            keys = protectedKeys;
        }


        /// <summary>
        /// The clear text of a protected setting; an unset setting gives an empty string.
        /// </summary>
        public static String GetProtectedSetting(ApplicationSettingsBase settings, DataProtectionScope protectionScope, String key)
        {
            Byte[] encryptedData = settings[key] as Byte[];
            if (encryptedData == null || encryptedData.Length == 0)
                return String.Empty;

            return Encoding.UTF8.GetString(ProtectedData.Unprotect(encryptedData, settings[EntropyKey] as Byte[], protectionScope));
        }


        public void SetNewProtectedSetting(String key, String data)
        {
            SetNewProtectedSetting(key, Encoding.UTF8.GetBytes(data));
        }


        private void SetNewProtectedSetting(String key, Byte[] data)
        {
            //protect data with new entropy. if that fails, data is in memory and may be encrypted later
            settings[key] = ProtectedData.Protect(data, newEntropy, protectionScope);

            // Keys recorded here are already under the new entropy, so Apply does not copy them
            // again.
            modifiedKeys.Add(key); // remember this, we'll need it later
        }

        private void CopySetting(String key)
        {
            // Settings that are null or not byte arrays are left untouched.
            Byte[] encryptedData = settings[key] as Byte[];

            if (encryptedData != null)
            {
                //unprotect data with old entropy
                Byte[] data = ProtectedData.Unprotect(encryptedData, oldEntropy, protectionScope);

                //protect data with new entropy. if that fails, data is in memory and may be encrypted later
                SetNewProtectedSetting(key, data);
            }
        }





        /// <summary>
        /// Nothing is saved when nothing changed, so the stored entropy keeps matching the existing
        /// ciphertexts.
        /// </summary>
        public void Apply()
        {
            //anything to apply?
            if (!modifiedKeys.Any()) //no - no changes then, nothing to update
                return;

            // we need to save old data so it can be read once again next time
            if (oldEntropy != null)
            {
                // Every protected key not set in this session is decrypted with the old entropy
                // and encrypted again with the new one; otherwise it would become unreadable once
                // the entropy is replaced.
                foreach (string key in keys.Where(k => !modifiedKeys.Contains(k)))
                {
                    CopySetting(key);
                }
            }

            //also must save new entropy _after_ old settings were read
            settings[EntropyKey] = newEntropy;
        }

    }
}
