/*
 * Reads and wipes a fixed 4096-byte block of a memory-mapped file that holds one setting per text
 * line, and upgrades application settings when no per-user configuration file exists yet.
 * ReadConfiguration passes each well-formed line to a caller's handler, and Clear zeroes the same
 * block so that a later read finds no matching lines.
 */
using System;
using System.Configuration;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace Telrovik.Agents.Utils
{
    public static class ConfigurationUtils
    {
        const Int32 Length = 4096; // 4k of memory. Shoud be enough to fit all our settings.

        public delegate void ConfigurationItemHandlerDelegate(Char key, String value);

        public static void ReadConfiguration(MemoryMappedFile mmf, ConfigurationItemHandlerDelegate configurationItemHandler)
        {
            using (MemoryMappedViewStream stream = mmf.CreateViewStream(0, Length))
            {
                stream.Seek(0, SeekOrigin.Begin);

                using (StreamReader sr = new StreamReader(stream))
                {
                    while (!sr.EndOfStream)
                    {
                        String line = sr.ReadLine();
                        // A line counts only if its second character is a colon: "a: foo " gives
                        // key 'a' and value "foo", "a:" gives an empty value, and shorter lines
                        // are skipped.
                        if (line.Length >= 2 && line[1] == ':')
                        {
                            String value = line.Substring(2).Trim();
                            configurationItemHandler(line[0], value);
                        }
                    }
                }
            }
        }

        public static void Clear(MemoryMappedFile mmf)
        {
            using (MemoryMappedViewStream stream = mmf.CreateViewStream(0, Length))
            {
                stream.Seek(0, SeekOrigin.Begin);

                // All 4096 bytes become NUL, so the next read sees no colon at index 1.
                for (int i = 0; i < Length; ++i)
                    stream.WriteByte(0);
            }
        }

        /// <summary>
        /// A fix for the Upgrade issue with installers / developer mode.
        /// </summary>
        /// <param name="settings">The settings instance that may need to be upgraded.</param>
        public static void UpgradeIfRequired(this ApplicationSettingsBase settings)
        {
            // Upgrade brings in values from an earlier version; once the roaming-and-local user
            // config file exists, it is not called again.
            if (!ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).HasFile)
            {
                settings.Upgrade();
            }
        }


    }
}
