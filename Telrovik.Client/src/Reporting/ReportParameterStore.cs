/*
 * Keeps saved report parameter values per report identifier in one shared in-memory dictionary. It
 * is loaded from a per-user roaming reports.config when Instance is first read and written back as
 * XML when the application exits. Callers read, replace or remove a report's parameter list by
 * identifier, and nothing reaches disk until Save runs on exit.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace Telrovik.Client.Reporting
{
    public class ReportParameterStore
    {
        /// <summary>
        /// Instance builds the store on first access, and the exit hook requires
        /// Application.Current to exist at that point.
        /// </summary>
        private static readonly Lazy<ReportParameterStore> lazy = new Lazy<ReportParameterStore>(() => new ReportParameterStore());

        private static readonly string filePath = Client.Common.GlobalResources.GetConfigurationPath("reports.config", ConfigurationUserLevel.PerUserRoaming);

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(List<ReportInfo>));

        private readonly IDictionary<string, IEnumerable<ReportParameterInfo>> store;

        private ReportParameterStore()
        {
            // A file listing the same identifier twice makes ToDictionary throw, so construction
            // fails; a missing file gives an empty store.
            if (File.Exists(filePath))
                using (FileStream stream = new FileStream(filePath, FileMode.Open))
                    store = ((List<ReportInfo>)serializer.Deserialize(stream)).ToDictionary(i => i.Identifier, i => (IEnumerable<ReportParameterInfo>)i.ReportParameters);
            else
                store = new Dictionary<string, IEnumerable<ReportParameterInfo>>();

            Application.Current.Exit += (s, e) => Save();
        }

        public IEnumerable<ReportParameterInfo> GetInfo(string identifier)
        {
            if (!store.ContainsKey(identifier))
                return Enumerable.Empty<ReportParameterInfo>();

            return store[identifier];
        }

        public void RemoveReportParameters(string identifier)
        {
            store.Remove(identifier);
        }

        public void SaveReportParameters(string identifier, IEnumerable<ReportParameterInfo> reportParameters)
        {
            // ToArray copies the sequence now, so later changes to the caller's source do not
            // change what is saved; an existing entry is replaced, not merged.
            if (store.ContainsKey(identifier))
                store[identifier] = reportParameters.ToArray();
            else
                store.Add(identifier, reportParameters.ToArray());
        }

        private void Save()
        {
            List<ReportInfo> reportInfos = store.Select(i => new ReportInfo(i.Key, i.Value.ToList())).ToList();
            // FileMode.Create overwrites the whole file with the current dictionary, so
            // identifiers removed in memory disappear from disk too.
            using (FileStream stream = new FileStream(filePath, FileMode.Create))
                serializer.Serialize(stream, reportInfos);
        }

        public static ReportParameterStore Instance { get { return lazy.Value; } }

        public struct ReportParameterInfo
        {
            public string Name { get; set; }
            public object Object { get; set; }
        }

        public struct ReportInfo
        {
            public ReportInfo(string identifier, List<ReportParameterInfo> reportParameters)
            {
                Identifier = identifier;
                ReportParameters = reportParameters;
            }

            public string Identifier { get; set; }
            public List<ReportParameterInfo> ReportParameters { get; set; }
        }
    }
}
