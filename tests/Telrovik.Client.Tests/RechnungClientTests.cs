// Client tests (Telrovik.Client): what a confirmed Prüfung dialog records at the server.
// PrüfungRecorder has no WPF type, so these run under Mono too.
using System;
using System.Collections.Generic;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Business.Rechnung;
using Xunit;

namespace Telrovik.Tests.Client
{
    /// <summary>
    /// Checks what PrüfungRecorder.Record sends to the server. The Create delegate logs each call
    /// into calls, which is fresh for every test because xUnit makes a new instance per test. The
    /// last delegate supplies a new time stamp; each test makes it throw for any call it must not
    /// receive.
    /// </summary>
    public class RechnungClientTests
    {
        private static readonly PrüfungInfo Prüfung = new PrüfungInfo { Id = 7, Name = "Sachlich", Type = PrüfungType.Aufteilung };
        private static readonly DateTime Loaded = new DateTime(2024, 5, 1, 12, 0, 0);

        private readonly List<(int PrüfungId, int RechnungId, int? AufteilungId, DateTime ModifiedAt, PrüfungsergebnisResult Result, string Comment)> calls =
            new List<(int, int, int?, DateTime, PrüfungsergebnisResult, string)>();

        private void Create(int prüfungId, int rechnungId, int? aufteilungId, DateTime modifiedAt, PrüfungsergebnisResult result, string comment) =>
            calls.Add((prüfungId, rechnungId, aufteilungId, modifiedAt, result, comment));

        /// <summary>
        /// With checkedIn given, the Aufteilung already holds one Richtig result of that Prüfung,
        /// with Id 100 plus its own id.
        /// </summary>
        private static AufteilungDto Aufteilung(int id, bool canAudit, bool isDeleted = false, PrüfungInfo checkedIn = null) => new AufteilungDto
        {
            Id = id,
            CanAudit = canAudit,
            IsDeleted = isDeleted,
            Prüfungsergebnisse = checkedIn == null ? null : new[] { new PrüfungsergebnisDto { Id = 100 + id, Prüfung = checkedIn, Result = PrüfungsergebnisResult.Richtig } }
        };

        [Fact]
        public void FalseResultOfTheInvoiceIsRecordedAsFalschWithTheLoadedTimeStamp()
        {
            var rechnung = new RechnungPreviewDto { Id = 3, Prüfung = Prüfung, ModifiedAt = Loaded };

            // The time-stamp delegate throws, so this case must record without asking for a new
            // stamp.
            PrüfungRecorder.Record(rechnung, null, false, PrüfungResult.False, "Betrag falsch", Create, _ => throw new InvalidOperationException());

            // There is exactly one call with no Aufteilung id and the ModifiedAt as loaded.
            // PrüfungResult.False becomes Falsch, and the comment passes through unchanged.
            Assert.Equal(new[] { (7, 3, (int?)null, Loaded, PrüfungsergebnisResult.Falsch, "Betrag falsch") }, calls);
        }

        [Fact]
        public void AllAufteilungenRecordsOnlyTheOpenAuditableOnesEachWithAFreshTimeStamp()
        {
            var later = Loaded.AddSeconds(5);
            var rechnung = new RechnungPreviewDto
            {
                Id = 3,
                Prüfung = Prüfung,
                ModifiedAt = Loaded,
                Aufteilungen = new[]
                {
                    Aufteilung(1, true),
                    Aufteilung(2, false),
                    Aufteilung(3, true, isDeleted: true),
                    Aufteilung(4, true, checkedIn: new PrüfungInfo { Id = 7 }),
                    Aufteilung(5, true, checkedIn: new PrüfungInfo { Id = 6 }),
                }
            };

            // The time-stamp delegate returns later only for 3, the Id the invoice has, and throws
            // for any other id.
            PrüfungRecorder.Record(rechnung, null, true, PrüfungResult.True, null, Create, id => id == 3 ? later : throw new ArgumentException());

            // Aufteilung 2 cannot be audited, 3 is deleted and 4 already holds a result of Prüfung
            // 7, so they are skipped. Aufteilung 5 holds only a result of Prüfung 6 and is
            // recorded. The first record uses the loaded stamp and the second uses the fresh one.
            Assert.Equal(new[]
            {
                (7, 3, (int?)1, Loaded, PrüfungsergebnisResult.Richtig, (string)null),
                (7, 3, (int?)5, later, PrüfungsergebnisResult.Richtig, (string)null),
            }, calls);
        }
    }
}
