// Client tests (Telrovik.Client): what the booking lists of the controlling overview do with a
// booking (editing, the actions on a booking of a Planstand).
// Buchungsaktionen has no WPF type, so these run under Mono too.
using System;
using System.Collections.Generic;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.Client.Business.Controlling.Finanzcontrolling;
using Xunit;

namespace Telrovik.Tests.Client
{
    /// <summary>
    /// Checks Buchungsaktionen on a booking frozen in a Planstand. It tests which bookings count as
    /// frozen or shown only, whether CopyAsNew returns a fresh writable booking of the same
    /// concrete type with its content kept, and in which order Apply calls its save and storno
    /// delegates. Frozen builds a new booking on every call, so one test cannot see another's
    /// changes.
    /// </summary>
    public class BuchungsaktionenTests
    {
        /// <summary>
        /// Each field that CopyAsNew should reset (Id, PlanstandDatum, StorniertId, Flags) holds a
        /// non-default value here, so the copy test can see each one cleared.
        /// </summary>
        private static ArtikelplanbuchungDto Frozen() => new ArtikelplanbuchungDto
        {
            Id = 5, Betrag = 240m, Text = "Laptops", Menge = 2, Kostenart = new KostenartListDto { Id = 4000 },
            PlanstandDatum = new DateTime(2024, 3, 31), StorniertId = 3, Flags = BuchungFlags.Plandeckung
        };

        [Fact]
        public void BookingOfPlanstand_IsCopiedAsNewBookingOfItsKind()
        {
            var frozen = Frozen();
            Assert.True(Buchungsaktionen.IsFrozen(frozen));
            Assert.False(Buchungsaktionen.IsFrozen(new PlanbuchungDto { Id = 6 }));
            Assert.False(Buchungsaktionen.IsFrozen(new IstbuchungDto { Id = 7 }));
            // What the server writes itself is only shown.
            Assert.True(Buchungsaktionen.IsShownOnly(new PlanbuchungDto { Id = 8, Flags = BuchungFlags.Jahresergebnis }));
            Assert.True(Buchungsaktionen.IsShownOnly(new ForecastbuchungDto { Id = -547656833 }));
            Assert.False(Buchungsaktionen.IsShownOnly(frozen));

            var copy = Buchungsaktionen.CopyAsNew(frozen);

            Assert.IsType<ArtikelplanbuchungDto>(copy);
            // The identity and the Planstand link are gone: Id is 0, PlanstandDatum and
            // StorniertId are null, the Plandeckung flag drops to None, and the copy is writable.
            Assert.Equal((0, (DateTime?)null, (int?)null, BuchungFlags.None, true), (copy.Id, copy.PlanstandDatum, copy.StorniertId, copy.Flags, copy.IsWritable));
            // The content stays; Menge exists only on the Artikel subtype, hence the cast.
            Assert.Equal((240m, "Laptops", 2, 4000), (copy.Betrag, copy.Text, ((ArtikelplanbuchungDto)copy).Menge, copy.Kostenart.Id));
            // The source booking still has Id 5 and StorniertId 3, so CopyAsNew leaves it
            // unchanged.
            Assert.Equal((5, (int?)3), (frozen.Id, frozen.StorniertId));
        }

        [Theory]
        [InlineData(BuchungEditorDialogAction.Duplicate, "save")]
        [InlineData(BuchungEditorDialogAction.Replace, "save", "storno 5 Irrtum")]
        [InlineData(BuchungEditorDialogAction.Storno, "storno 5 Irrtum")]
        public void ActionOnBookingOfPlanstand_SavesNewBookingBeforeCancellingTheOld(BuchungEditorDialogAction action, params string[] expected)
        {
            var calls = new List<string>();
            var frozen = Frozen();
            var neu = Buchungsaktionen.CopyAsNew(frozen);

            // Save logs "save" and returns 42 as the new Id. Storno logs the Id it was given, so
            // "storno 5 Irrtum" shows that the old booking (Id 5) is cancelled, not the copy.
            Buchungsaktionen.Apply<PlanbuchungDto>(action, frozen, neu, "Irrtum", b => { calls.Add("save"); return 42; }, (b, beschreibung) => calls.Add($"storno {b.Id} {beschreibung}"));

            Assert.Equal(expected, calls);
            // The Id that save returns is written onto the new booking. With Storno alone nothing
            // is saved, so the booking keeps the 0 it got from CopyAsNew.
            Assert.Equal(action == BuchungEditorDialogAction.Storno ? 0 : 42, neu.Id);
        }
    }
}
