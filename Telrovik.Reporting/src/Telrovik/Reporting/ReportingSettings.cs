/*
 * Reporting settings; Kammername defaults to "Kammer" and fills each report's metadata row.
 */
using System;
using Telrovik.Utils.Settings;

namespace Telrovik.Reporting
{
    [Serializable]
    public class ReportingSettings : SettingsProvider<ReportingSettings>
    {
        public string InformationalName { get; set; }
        public string Kammername { get; set; } = "Kammer";
    }
}
