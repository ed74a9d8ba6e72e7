/*
 * Opens documents by filling the voucher number and year into a configured URL pattern. Only
 * GetData works; every other operation throws NotImplementedException.
 */
using System;
using System.Collections.Generic;
using Telrovik.Archives.Common;
using Telrovik.BusinessObjects.Archive;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Rechnung;

namespace Telrovik.Archives.Url
{
    public class UrlArchive : ArchiveClient<UrlArchiveConfiguration>
    {
        private readonly string urlPattern;

        public UrlArchive(UrlArchiveConfiguration configuration) : base(configuration)
        {
            // The named placeholders become positional ones for string.Format, so
            // "Beleg-{Beleg}.pdf" becomes "Beleg-{0}.pdf" and then "Beleg-17.pdf" for voucher 17.
            // {Jahr} is optional, and any other brace left in the pattern is read as format
            // syntax.
            urlPattern = Configuration.UrlPattern.Replace("{Beleg}", "{0}").Replace("{Jahr}", "{1}");
        }

        public override ArchiveData Deserialize(object value)
        {
            throw new NotImplementedException();
        }

        public override ArchiveData GetData(Istbuchung buchung)
        {
            var url = string.Format(urlPattern, buchung.Belegnummer, buchung.Periode.Year);
            // OpenInternal is passed through unchanged from the configuration.
            return new PathArchiveData { Path = url, OpenInternal = Configuration.OpenInternal };
        }

        public override IEnumerable<ImportRechnung> GetRechnungen(DateTime since)
        {
            throw new NotImplementedException();
        }

        public override void ImportRechnungslauf(Rechnung rechnung, string path)
        {
            throw new NotImplementedException();
        }

        public override void Freeze(ArchiveData data, string comment)
        {
            throw new NotImplementedException();
        }

        public override void SetData(Rechnung rechnung)
        {
            throw new NotImplementedException();
        }
    }
}
