/*
 * Remembers, per entity type and group name, whether an expander group is open. The states live in
 * a dictionary keyed by the type's full name, which is read from an XML file in the per-user
 * configuration path when the instance is created and written back when the WPF application exits.
 * GetState returns the stored object and creates it if it is missing, so later changes to
 * IsExpanded end up in the saved file. A static instance provides shared access.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Telrovik.Client.Common;

namespace Telrovik.Client.Presentation.Editor
{
    internal class ExpanderManager
    {
        private static readonly object lockObject = new object();

        /// <summary>
        /// Resolved once per process for the per-user roaming-and-local configuration level.
        /// </summary>
        private static readonly string expanderStateFilePath =
            GlobalResources.GetConfigurationPath("expanderstate.config", ConfigurationUserLevel.PerUserRoamingAndLocal);

        /// <summary>
        /// Keyed by Type.FullName, matching ExpanderDictionaryItem.TypeName in the file.
        /// </summary>
        private Dictionary<string, List<ExpanderState>> ExpanderDictionary;

        private static volatile ExpanderManager instance;

        /// <summary>
        /// Creates an instance under the lock when the field is still null, then returns the field.
        /// </summary>
        public static ExpanderManager Instance
        {
            get
            {
                if (instance == null)
                    lock (lockObject)
                    {
                        instance = new ExpanderManager();
                    }

                return instance;
            }
        }

        /// <summary>
        /// Any load failure is swallowed and the dictionary keeps whatever was added before the
        /// failure. Saving is tied to Application.Current.Exit, so an Application must exist when
        /// the instance is created.
        /// </summary>
        public ExpanderManager()
        {
            ExpanderDictionary = new Dictionary<string, List<ExpanderState>>();
            try
            {
                LoadExpanderStates();
            }
            catch
            {
                // ignored
            }

            System.Windows.Application.Current.Exit += (s, e) => { SaveExpanderStates(); };
        }

        /// <summary>
        /// A missing file leaves the dictionary empty; a repeated TypeName makes Add throw, and the
        /// constructor swallows that exception.
        /// </summary>
        private void LoadExpanderStates()
        {
            if (File.Exists(expanderStateFilePath))
            {
                var xs = new XmlSerializer(typeof(ExpanderDictionaryItem[]));
                using (var rd = new StreamReader(expanderStateFilePath))
                {
                    foreach (var item in (ExpanderDictionaryItem[]) xs.Deserialize(rd))
                    {
                        ExpanderDictionary.Add(item.TypeName, item.ExpanderItems);
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the whole file with one item per type, in dictionary enumeration order.
        /// </summary>
        public void SaveExpanderStates()
        {
            var xs = new XmlSerializer(typeof(ExpanderDictionaryItem[]));
            using (var writer = new StreamWriter(expanderStateFilePath))
            {
                var xmlWriterSettings = new XmlWriterSettings {Indent = true};
                var xmlWriter = XmlWriter.Create(writer, xmlWriterSettings);
                xs.Serialize(xmlWriter, ExpanderDictionary
                    .Select(kv => new ExpanderDictionaryItem
                    {
                        TypeName = kv.Key,
                        ExpanderItems = kv.Value
                    })
                    .ToArray());
            }
        }

        /// <summary>
        /// SingleOrDefault throws if two stored states share a group name. A new state starts
        /// expanded and is added to the list, so it is saved even if it is never changed.
        /// </summary>
        public ExpanderState GetState(Type type, string groupName)
        {
            var expanderList = GetExpanderListForType(type);
            var expander = expanderList.SingleOrDefault(e => e.GroupName == groupName);
            if (expander == null)
            {
                expander = new ExpanderState(groupName);
                expanderList.Add(expander);
            }

            return expander;
        }

        /// <summary>
        /// Adds an empty list for an unseen type, so later additions persist.
        /// </summary>
        private List<ExpanderState> GetExpanderListForType(Type type)
        {
            if (!ExpanderDictionary.TryGetValue(type.FullName, out var list))
            {
                list = new List<ExpanderState>();
                ExpanderDictionary.Add(type.FullName, list);
            }

            return list;
        }
    }

    /// <summary>
    ///     Contains information of a expander control.
    /// </summary>
    public class ExpanderState
    {
        public ExpanderState(string groupName)
        {
            GroupName = groupName;
        }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to create instances while it
        /// deserializes.
        /// </summary>
        public ExpanderState()
        {
        }

        /// <summary>
        ///     Name of the group <see cref="GroupItem.Header" />.
        /// </summary>
        [XmlElement]
        public string GroupName { get; set; }

        /// <summary>
        ///     Whether the group is expanded.
        /// </summary>
        [XmlElement]
        public bool IsExpanded { get; set; } = true;
    }

    /// <summary>
    ///     Contains information for which Type the groups are expanded.
    /// </summary>
    [Serializable]
    [XmlRoot("expanderDictionaryItem")]
    public class ExpanderDictionaryItem
    {
        /// <summary>
        ///     The full name of the type.
        /// </summary>
        [XmlElement]
        public string TypeName { get; set; }

        /// <summary>
        ///     A list of all expander items for the current type.
        /// </summary>
        [XmlElement]
        public List<ExpanderState> ExpanderItems { get; set; }
    }
}
