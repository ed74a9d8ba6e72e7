/*
 * Seeds a newly created database with a full demo data set, in a fixed order. Seed adds two
 * persons, tax keys, four master-data hierarchies, a cash-flow position tree, five runs of 200
 * random bookings, and an invoice approval workflow with two invoices. A private BaseObjects
 * registry collects the leaf nodes of the hierarchies by Nummer. The cash-flow step, the booking
 * runs and the invoice seeding all read from that registry, so the hierarchy methods must run
 * before them. Fixed Random seeds make the booking contents repeatable for a given calendar year,
 * while person numbers and timestamps change on every run.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Telrovik.Shared;
using static Telrovik.Shared.Functions;
using static Telrovik.Shared.Functions.ControllingFunctions;
using Telrovik.DataModels.Business;
using Telrovik.DataModels.Controlling;
using Telrovik.DataModels.Controlling.Bilanz;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.DataModels.Rechnung;
using Telrovik.DataModels.Staff;

namespace Telrovik.DataAccessLayer.Helpers
{
    /// <summary>
    /// The base class drops and recreates the database when the model changes, and Seed runs only
    /// right after such a creation, not on every start.
    /// </summary>
    internal class SeedInitializer : DropCreateDatabaseIfModelChanges<CoreContext>
    {
        /// <summary>
        /// Seeds the database with base initial data
        /// </summary>
        /// <param name="context">Current database scope</param>
        protected override void Seed(CoreContext context)
        {
            // One default staff category is created with a distribution factor of 1.
            context.Add(new Personalkategorie() { Name = "Standardkategorie", Verteilung = 1m });

            // Both variables are definitely assigned after the following block: TryGetFullName
            // writes both out parameters on every path, and the fallback replaces the nulls it
            // writes on failure.
            string firstname, lastname;
            // If the account name has no space, both name parts fall back to the full account
            // name.
            if (!TryGetFullName(out firstname, out lastname))
                firstname = lastname = Environment.UserName;

            // The first person is the account that runs the seed. Its single login entry holds the
            // DOMAIN\name form from GetFullUserName, while the name parts come from
            // TryGetFullName, which strips that domain. PN takes four hex characters starting at
            // index 1 of a fresh GUID string, so it is not reproducible from the fixed booking
            // seeds and differs on every run.
            var user = context.Add(new Person()
            {
                LoginInformations = new[] { new LoginInformation { Username = GetFullUserName() } },
                Nachname = lastname, 
                PN = Guid.NewGuid().ToString().Substring(1,4), 
                Vorname =firstname                
            });
            // The seeding account receives the Administration function. In the rest of Seed it is
            // passed as the responsible person for cost centres, cost units and projects, and as
            // the responsible person of the second invoice.
            user.AddAllowedFunction(Functions.Administration);

            // The second person has a fixed username, "user", and a placeholder name. The
            // hierarchy methods receive it as the person handed to WithUser, and it appears with
            // the first person in the reviewer collection of the workflow steps.
            var planner = context.Add(new Person()
            {
                LoginInformations = new[] { new LoginAndPasswordInformation { Username = "user", } },
                Nachname = "Plan",
                PN = Guid.NewGuid().ToString().Substring(1, 4),
                Vorname = "Peter",
            });
            // The planner receives the two FinanzcontrollingFunctions entries Plan and Forecast,
            // and not the Administration function given to the seeding account.
            planner.AddAllowedFunction(FinanzcontrollingFunctions.Plan);
            planner.AddAllowedFunction(FinanzcontrollingFunctions.Forecast);

            // This array becomes the Persons collection of all three approval steps in
            // SeedRechnungseingang, so both seeded persons are reviewers for every step.
            var persons = new[] { user, planner };

            // For the first two keys the key number matches the percentage: 19 for 0.19 and 7 for
            // 0.07.
            context.Add(new Steuerschlüssel
            {
                Name = "Normalsteuersatz",
                Schlüssel = 19,
                Steuersatz = 0.19m,
                Typ = Steuertyp.Umsatzsteuer
            });

            // The reduced key and the non-taxable key below both use Typ Ausgangssteuer, while key
            // 19 above uses Umsatzsteuer.
            context.Add(new Steuerschlüssel
            {
                Name = "Ermäßigter Steuersatz",
                Schlüssel = 7,
                Steuersatz = 0.07m,
                Typ = Steuertyp.Ausgangssteuer
            });

            // Key 2 has a zero rate. Unlike the two keys above, its key number does not follow the
            // rate.
            context.Add(new Steuerschlüssel
            {
                Name = "Nicht steuerpflichtig",
                Schlüssel = 2,
                Steuersatz = 0.0m,
                Typ = Steuertyp.Ausgangssteuer
            });

            // BaseObjects is the only state shared between the helper methods. Each hierarchy
            // method registers its leaves here, and later steps read them back by Nummer or by
            // type.
            var baseObjects = new BaseObjects();

            // SeedKostenarten takes the planner as its only person. The next three methods take
            // the seeding account as the responsible person and the planner as the WithUser
            // argument. All four calls must come before SeedBuchungen, which builds its arrays
            // from what they register.
            SeedKostenarten(context, planner, baseObjects);
            SeedKostenstellen(context, user, planner, baseObjects);
            SeedKostenträger(context, user, planner, baseObjects);
            SeedProjekte(context, user, planner, baseObjects);
            // Cash-flow positions look up cost types by Nummer, so this call must follow
            // SeedKostenarten.
            SeedFinanzpositionen(context, baseObjects);

            // The five runs that follow add 200 bookings each, 1000 in total. The previous year
            // gets 200 actual bookings. The current year gets 200 actual, 200 forecast and 200
            // plan bookings, and the next year gets 200 plan bookings. The year is read once here,
            // so all five runs agree on it.
            var year = DateTime.Today.Year;

            // The fixed seeds make each run produce the same bookings for a given year, so tests
            // can rely on stable data. The year itself still follows the clock. Reordering these
            // calls or changing a seed changes every generated amount, month and assignment.
            SeedBuchungen<Istbuchung>(context, new Random(834512), year - 1, baseObjects);
            // This run and the previous-year run both create Istbuchung objects, so the
            // Buchungsdatum values of actual bookings span two consecutive calendar years.
            SeedBuchungen<Istbuchung>(context, new Random(378902), year, baseObjects);
            // Forecast and plan bookings for the same year use different seeds. They draw from the
            // same registered objects, but their months, amounts and assignments differ.
            SeedBuchungen<Forecastbuchung>(context, new Random(128921), year, baseObjects);
            SeedBuchungen<Planbuchung>(context, new Random(756201), year, baseObjects);
            // Besides the long-term Projekt 101, only this next-year run can pick Projekt 121,
            // because its dates fall entirely inside year + 1.
            SeedBuchungen<Planbuchung>(context, new Random(409162), year + 1, baseObjects);
            // The invoice objects are fetched by Nummer and must exist in the seeded hierarchies:
            // cost type 10001, cost centre 1002 and cost unit 100003.
            SeedRechnungseingang(
                context,
                user,
                persons,
                baseObjects.GetObject<Kostenart>("10001"),
                baseObjects.GetObject<Kostenstelle>("1002"),
                baseObjects.GetObject<Kostenträger>("100003"));

            // The base implementation is called last, after all entities are added to the context.
            base.Seed(context);
        }

        /// <summary>
        /// Builds the cost-type tree and passes only its root to context.Add. Nested Children
        /// arrays hold group levels 1, 11 and 111, and each Kostenart is passed through WithUser
        /// with the given person. The parameter named user receives the planner from Seed, not the
        /// seeding account.
        /// </summary>
        private static void SeedKostenarten(CoreContext context, Person user, BaseObjects baseObjects)
        {
            // This single Bilanzposition instance is shared by several cost types, so they all
            // refer to one row and all carry Soll = true.
            var bilanzposition = context.Add(new Bilanzposition
            {
                Name = "Bilanzposition 4",
                Nummer = "4",
                Gruppe = BilanzpositionBase.Bilanzgruppe.Ertrag,
                Soll = true
            });

            // Only the root group is passed to context.Add. The nested groups, all cost types and
            // the three inline Bilanzpositionen are referenced only from inside this object graph.
            // Four cost types sit directly under the root, followed by the subgroups 11 and 12,
            // which is why the array type is KostenartBase.
            var kontengruppe = context.Add(new Kontengruppe
            {
                Name = "Kontengruppe 1",
                Kurzbezeichnung = "KG-1",
                Nummer = "1",
                Children = new KostenartBase[]
                {
                    new Kostenart
                    {
                        // The first three cost types have their own Bilanzposition and are marked
                        // for incoming invoices. Only they can be assigned to invoice splits.
                        Name = "Kostenart 10001",
                        Kurzbezeichnung = "KArt-10001",
                        Nummer = "10001",
                        Kostenträgerrelevanz = Kostenträgerrelevanz.Mandatory,
                        Bilanzposition = new Bilanzposition
                        {
                            Name = "Bilanzposition 1",
                            Nummer = "1",
                            Gruppe = BilanzpositionBase.Bilanzgruppe.Neutral
                        },
                        Rechnungseingang = true
                    }.WithUser(user),
                    new Kostenart
                    {
                        Name = "Kostenart 10002",
                        Kurzbezeichnung = "KArt-10002",
                        Nummer = "10002",
                        Kostenträgerrelevanz = Kostenträgerrelevanz.Mandatory,
                        Bilanzposition = new Bilanzposition
                        {
                            Name = "Bilanzposition 2",
                            Nummer = "2",
                            Gruppe = BilanzpositionBase.Bilanzgruppe.Aufwand
                        },
                        Rechnungseingang = true
                    }.WithUser(user),
                    new Kostenart
                    {
                        Name = "Kostenart 10003",
                        Kurzbezeichnung = "KArt-10003",
                        Nummer = "10003",
                        Kostenträgerrelevanz = Kostenträgerrelevanz.Mandatory,
                        Bilanzposition = new Bilanzposition
                        {
                            Name = "Bilanzposition 3",
                            Nummer = "3",
                            Gruppe = BilanzpositionBase.Bilanzgruppe.Ertrag
                        },
                        Rechnungseingang = true
                    }.WithUser(user),
                    new Kostenart
                    {
                        Name = "Kostenart 10004",
                        Kurzbezeichnung = "KArt-10004",
                        Nummer = "10004",
                        Kostenträgerrelevanz = Kostenträgerrelevanz.Mandatory,
                        Bilanzposition = bilanzposition
                    }.WithUser(user),
                    new Kontengruppe
                    {
                        Name = "Kontengruppe 11",
                        Kurzbezeichnung = "KG-11",
                        Nummer = "11",
                        Children = new KostenartBase[]
                        {
                            new Kostenart
                            {
                                // Cost type 11001 sits beside a further subgroup inside
                                // Kontengruppe 11, so this level mixes a leaf and a group. It uses
                                // the shared Soll position, so its booking amounts come out
                                // negative.
                                Name = "Kostenart 11001",
                                Kurzbezeichnung = "KArt-11001",
                                Nummer = "11001",
                                Kostenträgerrelevanz = Kostenträgerrelevanz.Mandatory,
                                Bilanzposition = bilanzposition
                            }.WithUser(user),
                            new Kontengruppe
                            {
                                Name = "Kontengruppe 111",
                                Kurzbezeichnung = "KG-111",
                                Nummer = "111",
                                Children = new Kostenart[]
                                {
                                    new Kostenart
                                    {
                                        // The two deepest cost types, 11101 and 11102, lie three
                                        // group levels below the root. SeedFinanzpositionen maps
                                        // both of them with Saldo to Finanzposition 21.
                                        Name = "Kostenart 11101",
                                        Kurzbezeichnung = "KArt-11101",
                                        Nummer = "11101",
                                        Kostenträgerrelevanz = Kostenträgerrelevanz.Mandatory,
                                        Bilanzposition = bilanzposition
                                    }.WithUser(user),
                                    new Kostenart
                                    {
                                        Name = "Kostenart 11102",
                                        Kurzbezeichnung = "KArt-11102",
                                        Nummer = "11102",
                                        Kostenträgerrelevanz = Kostenträgerrelevanz.Mandatory,
                                        Bilanzposition = bilanzposition
                                    }.WithUser(user)
                                }
                            }
                        }
                    },
                    new Kontengruppe
                    {
                        Name = "Kontengruppe 12",
                        Kurzbezeichnung = "KG-12",
                        Nummer = "12",
                        Children = new Kostenart[]
                        {
                            new Kostenart
                            {
                                // Kontengruppe 12 holds only leaves, so a plain Kostenart array is
                                // enough here. SeedFinanzpositionen maps 12001 and 12002 to
                                // Finanzpositionen 31 and 32.
                                Name = "Kostenart 12001",
                                Kurzbezeichnung = "KArt-12001",
                                Nummer = "12001",
                                Kostenträgerrelevanz = Kostenträgerrelevanz.Mandatory,
                                Bilanzposition = bilanzposition
                            }.WithUser(user),
                            new Kostenart
                            {
                                Name = "Kostenart 12002",
                                Kurzbezeichnung = "KArt-12002",
                                Nummer = "12002",
                                Kostenträgerrelevanz = Kostenträgerrelevanz.Mandatory,
                                Bilanzposition = bilanzposition
                            }.WithUser(user)
                        }
                    }
                }
            });

            // Registering the top group walks the whole tree, so all nine cost types become
            // reachable by Nummer.
            baseObjects.AddObjects(kontengruppe);
        }

        /// <summary>
        /// Builds two business-area trees with separate context.Add calls. Every cost centre gets
        /// the seeding account from Seed as Verantwortlicher and is passed through WithUser with
        /// the planner. Area 1000 holds cost centres directly, while area 2000 holds them only
        /// through its subareas 2100 and 2200.
        /// </summary>
        private static void SeedKostenstellen(CoreContext context, Person responsible, Person user, BaseObjects baseObjects)
        {
            // The returned roots gb1 and gb2 are kept only to register their leaves in baseObjects
            // at the end of the method.
            var gb1 = context.Add(new Geschäftsbereich
            {
                Name = "Geschäftsbereich 1000",
                Kurzbezeichnung = "GB-1000",
                Nummer = "1000",
                Children = new[]
                {
                    new Kostenstelle
                    {
                        // Cost centre 1002 is the one Seed fetches by Nummer. It becomes the
                        // department of the second invoice and the cost centre of both of its
                        // splits.
                        Name = "Kostenstelle 1001",
                        Kurzbezeichnung = "KSt-1001",
                        Nummer = "1001",
                        Verantwortlicher = responsible
                    }.WithUser(user),
                    new Kostenstelle
                    {
                        Name = "Kostenstelle 1002",
                        Kurzbezeichnung = "KSt-1002",
                        Nummer = "1002",
                        Verantwortlicher = responsible
                    }.WithUser(user),
                    new Kostenstelle
                    {
                        Name = "Kostenstelle 1003",
                        Kurzbezeichnung = "KSt-1003",
                        Nummer = "1003",
                        Verantwortlicher = responsible
                    }.WithUser(user)
                }
            });

            // The outer Children array is inferred as Geschäftsbereich[] because both entries are
            // areas. A cost centre placed directly at this level would need a wider array type.
            var gb2 = context.Add(new Geschäftsbereich
            {
                Name = "Geschäftsbereich 2000",
                Kurzbezeichnung = "GB-2000",
                Nummer = "2000",
                Children = new[]
                    {
                        new Geschäftsbereich
                        {
                            Name = "Geschäftsbereich 2100",
                            Kurzbezeichnung = "GB-2100",
                            Nummer = "2100",
                            Children = new[]
                            {
                                new Kostenstelle
                                {
                                    Name = "Kostenstelle 2101",
                                    Kurzbezeichnung = "KSt-2101",
                                    Nummer = "2101",
                                    Verantwortlicher = responsible
                                }.WithUser(user),
                                new Kostenstelle
                                {
                                    Name = "Kostenstelle 2102",
                                    Kurzbezeichnung = "KSt-2102",
                                    Nummer = "2102",
                                    Verantwortlicher = responsible
                                }.WithUser(user)
                            }
                        },
                        new Geschäftsbereich
                        {
                            Name = "Geschäftsbereich 2200",
                            Kurzbezeichnung = "GB-2200",
                            Nummer = "2200",
                            Children = new[]
                            {
                                new Kostenstelle
                                {
                                    // Cost centre 2201 is the only one in area 2200. With it, the
                                    // booking runs draw from six cost centres in total: 1001,
                                    // 1002, 1003, 2101, 2102 and 2201.
                                    Name = "Kostenstelle 2201",
                                    Kurzbezeichnung = "KSt-2201",
                                    Nummer = "2201",
                                    Verantwortlicher = responsible
                                }.WithUser(user)
                            }
                        }
                    }
            });

            // Both business areas are registered so that the six cost centres are reachable,
            // including those under nested areas.
            baseObjects.AddObjects(gb1);
            // Each root needs its own call, because the two areas are not joined under a common
            // parent.
            baseObjects.AddObjects(gb2);
        }
        
        /// <summary>
        /// Builds one cost-unit tree under Geschäftsfeld 100000, with three direct cost units and
        /// two subfields. Every cost unit gets the seeding account as Verantwortlicher and is
        /// passed through WithUser with the planner.
        /// </summary>
        private static void SeedKostenträger(CoreContext context, Person responsible, Person user, BaseObjects baseObjects)
        {
            // Leistungstyp 1 is taxable and shared by two cost units. Type 3 is shared by three,
            // and type 2 is created inline for a single unit.
            var leistungstyp1 = context.Add(new Leistungstyp { Name = "Leistungstyp 1", Order = 1, IsSteuerbar = true });
            var leistungstyp3 = context.Add(new Leistungstyp { Name = "Leistungstyp 3", Order = 3 });

            // gf is the single root of the cost-unit tree, so registering it alone at the end also
            // covers the subfields 110000 and 120000.
            var gf = context.Add(new Geschäftsfeld
            {
                Name = "Geschäftsfeld 100000",
                Kurzbezeichnung = "GF-100000",
                Nummer = "100000",
                Children = new KostenträgerBase[]
                {
                    new Kostenträger
                    {
                        // Cost units 100001 and 100002 share the taxable Leistungstyp 1. Only
                        // Leistungstyp 1 sets IsSteuerbar, and cost unit 100003 is the one Seed
                        // fetches for the first invoice split.
                        Name = "Kostenträger 100001",
                        Kurzbezeichnung = "KTr-100001",
                        Nummer = "100001",
                        Leistungstyp = leistungstyp1,
                        Verantwortlicher = responsible,
                    }.WithUser(user),
                    new Kostenträger
                    {
                        Name = "Kostenträger 100002",
                        Kurzbezeichnung = "KTr-100002",
                        Nummer = "100002",
                        Leistungstyp = leistungstyp1,
                        Verantwortlicher = responsible,
                    }.WithUser(user),
                    new Kostenträger
                    {
                        Name = "Kostenträger 100003",
                        Kurzbezeichnung = "KTr-100003",
                        Nummer = "100003",
                        Leistungstyp = new Leistungstyp { Name = "Leistungstyp 2", Order = 2 },
                        Verantwortlicher = responsible
                    }.WithUser(user),
                    new Geschäftsfeld
                    {
                        Name = "Geschäftsfeld 110000",
                        Kurzbezeichnung = "GF-110000",
                        Nummer = "110000",
                        Children = new[]
                        {
                            new Kostenträger
                            {
                                // The subfields 110000 and 120000 hold only cost units with
                                // Leistungstyp 3, so three of the six cost units share that one
                                // instance.
                                Name = "Kostenträger 110001",
                                Kurzbezeichnung = "KTr-110001",
                                Nummer = "110001",
                                Leistungstyp = leistungstyp3,
                                Verantwortlicher = responsible
                            }.WithUser(user)
                        }
                    },
                    new Geschäftsfeld
                    {
                        Name = "Geschäftsfeld 120000",
                        Kurzbezeichnung = "GF-120000",
                        Nummer = "120000",
                        Children = new[]
                        {
                            new Kostenträger
                            {
                                Name = "Kostenträger 120001",
                                Kurzbezeichnung = "KTr-120001",
                                Nummer = "120001",
                                Leistungstyp = leistungstyp3,
                                Verantwortlicher = responsible
                            }.WithUser(user),
                            new Kostenträger
                            {
                                Name = "Kostenträger 120002",
                                Kurzbezeichnung = "KTr-120002",
                                Nummer = "120002",
                                Leistungstyp = leistungstyp3,
                                Verantwortlicher = responsible
                            }.WithUser(user)
                        }
                    }
                }
            });

            // The six cost units below Geschäftsfeld 100000 become reachable by Nummer.
            baseObjects.AddObjects(gf);
        }
        
        /// <summary>
        /// Builds the project tree. The dates are derived from DateTime.Today at seeding time. With
        /// the current year as Y, Projekt 102 covers Y-1, 111 covers Y, 121 covers Y+1, and 103
        /// runs from the start of Y to the end of Y+1. Every project gets the seeding account as
        /// Verantwortlicher.
        /// </summary>
        private static void SeedProjekte(CoreContext context, Person responsible, Person user, BaseObjects baseObjects)
        {
            var cluster1 = context.Add(new Cluster
            {
                Name = "Cluster 100",
                Kurzbezeichnung = "CL-100",
                Nummer = "100",
                Children = new ProjektBase[]
                {
                    new Projekt
                    {
                        // Projekt 101 is the only project with Langzeitprojekt set.
                        Name = "Projekt 101",
                        Kurzbezeichnung = "Proj-101",
                        Nummer = "101",
                        Langzeitprojekt = true,
                        Verantwortlicher = responsible
                    }.WithUser(user),
                    new Projekt
                    {
                        Name = "Projekt 102",
                        Kurzbezeichnung = "Proj-102",
                        Nummer = "102",
                        Projektbeginn = new DateTime(DateTime.Today.Year - 1, 1, 1),
                        Projektende = new DateTime(DateTime.Today.Year - 1, 12, 31),
                        Verantwortlicher = responsible
                    }.WithUser(user),
                    new Projekt
                    {
                        Name = "Projekt 103",
                        Kurzbezeichnung = "Proj-103",
                        Nummer = "103",
                        Projektbeginn = new DateTime(DateTime.Today.Year, 1, 1),
                        Projektende = new DateTime(DateTime.Today.Year + 1, 12, 31),
                        Verantwortlicher = responsible
                    }.WithUser(user),
                    new Cluster
                    {
                        Name = "Cluster 110",
                        Kurzbezeichnung = "CL-110",
                        Nummer = "110",
                        Children = new[]
                        {
                            new Projekt
                            {
                                // Projekt 111 is the only dated project that fits entirely inside
                                // the current year, so current-year bookings can carry only 101 or
                                // 111.
                                Name = "Projekt 111",
                                Kurzbezeichnung = "Proj-111",
                                Nummer = "111",
                                Projektbeginn = new DateTime(DateTime.Today.Year, 1, 1),
                                Projektende = new DateTime(DateTime.Today.Year, 12, 31),
                                Verantwortlicher = responsible
                            }.WithUser(user)
                        }
                    },
                    new Cluster
                    {
                        Name = "Cluster 120",
                        Kurzbezeichnung = "CL-120",
                        Nummer = "120",
                        Children = new[]
                        {
                            new Projekt
                            {
                                // Projekt 121 lies entirely in the next year and sits alone in
                                // Cluster 120, next to Cluster 110 with Projekt 111.
                                Name = "Projekt 121",
                                Kurzbezeichnung = "Proj-121",
                                Nummer = "121",
                                Projektbeginn = new DateTime(DateTime.Today.Year + 1, 1, 1),
                                Projektende = new DateTime(DateTime.Today.Year + 1, 12, 31),
                                Verantwortlicher = responsible
                            }.WithUser(user)
                        }
                    }
                }
            });

            // The five projects become reachable by Nummer, and their dates drive the selection in
            // SeedBuchungen.
            baseObjects.AddObjects(cluster1);
        }

        /// <summary>
        /// Adds the cash-flow tree in one context.Add call. Only leaf Finanzpositionen carry
        /// Kostenartzuordnungen, and each one is fetched from baseObjects by Nummer while the tree
        /// is built, so a missing or renumbered cost type throws before anything is added. Cost
        /// types 10004 and 11001 are not mapped to any position.
        /// </summary>
        private static void SeedFinanzpositionen(CoreContext context, BaseObjects baseObjects)
        {
            // The cash-flow positions form a tree: end balance 99 holds the cash-effective change
            // 90 with its sections 1, 2 and 3, plus the opening balance 95.
            context.Add(new Finanzpositionsebene
            {
                Name = "Finanzmittelbestand am Ende der Periode",
                Nummer = "99",
                AnzeigenFinanzrechnung = true,
                Präfix = "22.",
                Vorzeichen = Vorzeichen.Beides,
                HasFooterSum = true,
                SystemType = FinanzpositionBase.Type.Finanzmittelbestandsendperiode,
                Children = new FinanzpositionBase[]
                {
                    new Finanzpositionsebene
                    {
                        // Level 90 carries a SystemType and a Präfix, like the levels 99 and 95.
                        // The three section levels below it have neither.
                        Name = "Zahlungswirksame Veränderungen des Finanzmittelbestandes (Summe der Zeilen 9, 16 und 19)",
                        Nummer = "90",
                        AnzeigenFinanzrechnung = true,
                        Präfix = "20.",
                        Vorzeichen = Vorzeichen.Beides,
                        HasFooterSum = true,
                        SystemType = FinanzpositionBase.Type.Zahlungswirksam,
                        Children = new FinanzpositionBase[]
                        {
                            new Finanzpositionsebene
                            {
                                // Section 1 holds four positions. Positions 11, 12 and 13 map cost
                                // types, while position 10 maps none.
                                Name = "Cashflow aus laufender Geschäftstätigkeit",
                                Nummer = "1",
                                AnzeigenFinanzrechnung = true,
                                Vorzeichen = Vorzeichen.Beides,
                                HasFooterSum = true,
                                Children = new FinanzpositionBase[]
                                {
                                    new Finanzposition
                                    {
                                        // Position 10 has a Präfix and the SystemType
                                        // Jahresergebnis but no cost-type assignments. It is the
                                        // only leaf position with a SystemType.
                                        Name = "Jahresergebnis vor außerordentlichen Posten",
                                        Nummer = "10",
                                        AnzeigenFinanzrechnung = true,
                                        Präfix = "1.",
                                        Vorzeichen = Vorzeichen.Beides,
                                        SystemType = FinanzpositionBase.Type.Jahresergebnis
                                    },
                                    new Finanzposition
                                    {
                                        Name = "Finanzposition 11",
                                        Nummer = "11",
                                        AnzeigenFinanzrechnung = true,
                                        Kostenartzuordnungen = new Finanzpositionszuordnung[]
                                        {
                                            new Finanzpositionszuordnung
                                            {
                                                // Within position 11 cost types 10001 and 10002 map
                                                // to Soll and Haben, and position 13 below uses the
                                                // reverse mapping.
                                                Kostenart = baseObjects.GetObject<Kostenart>("10001"),
                                                Inhalt = Finanzpositionszuordnung.ZuordnungInhalt.Soll
                                            },
                                            new Finanzpositionszuordnung
                                            {
                                                Kostenart = baseObjects.GetObject<Kostenart>("10002"),
                                                Inhalt = Finanzpositionszuordnung.ZuordnungInhalt.Haben
                                            }
                                        }
                                    },
                                    new Finanzposition
                                    {
                                        Name = "Finanzposition 12",
                                        Nummer = "12",
                                        AnzeigenFinanzrechnung = true,
                                        Kostenartzuordnungen = new Finanzpositionszuordnung[]
                                        {
                                            new Finanzpositionszuordnung
                                            {
                                                // Cost type 10003 is mapped once with Saldo, rather
                                                // than with the separate Soll and Haben entries used
                                                // for 10001 and 10002.
                                                Kostenart = baseObjects.GetObject<Kostenart>("10003"),
                                                Inhalt = Finanzpositionszuordnung.ZuordnungInhalt.Saldo
                                            }
                                        }
                                    },
                                    new Finanzposition
                                    {
                                        Name = "Finanzposition 13",
                                        Nummer = "13",
                                        AnzeigenFinanzrechnung = true,
                                        Kostenartzuordnungen = new Finanzpositionszuordnung[]
                                        {
                                            new Finanzpositionszuordnung
                                            {
                                                // Together with position 11, each of cost types
                                                // 10001 and 10002 is referenced by two positions,
                                                // once for each side.
                                                Kostenart = baseObjects.GetObject<Kostenart>("10001"),
                                                Inhalt = Finanzpositionszuordnung.ZuordnungInhalt.Haben
                                            },
                                            new Finanzpositionszuordnung
                                            {
                                                Kostenart = baseObjects.GetObject<Kostenart>("10002"),
                                                Inhalt = Finanzpositionszuordnung.ZuordnungInhalt.Soll
                                            }
                                        }
                                    }
                                }
                            },
                            new Finanzpositionsebene
                            {
                                Name = "Cashflow aus Investitionstätigkeit",
                                Nummer = "2",
                                AnzeigenFinanzrechnung = true,
                                Vorzeichen = Vorzeichen.Beides,
                                HasFooterSum = true,
                                Children = new[]
                                {
                                    new Finanzposition
                                    {
                                        // Section 2 has one position, which combines both cost
                                        // types of Kontengruppe 111 with Saldo.
                                        Name = "Finanzposition 21",
                                        Nummer = "21",
                                        AnzeigenFinanzrechnung = true,
                                        Kostenartzuordnungen = new Finanzpositionszuordnung[]
                                        {
                                            new Finanzpositionszuordnung
                                            {
                                                Kostenart = baseObjects.GetObject<Kostenart>("11101"),
                                                Inhalt = Finanzpositionszuordnung.ZuordnungInhalt.Saldo
                                            },
                                            new Finanzpositionszuordnung
                                            {
                                                Kostenart = baseObjects.GetObject<Kostenart>("11102"),
                                                Inhalt = Finanzpositionszuordnung.ZuordnungInhalt.Saldo
                                            }
                                        }
                                    }
                                }
                            },
                            new Finanzpositionsebene
                            {
                                Name = "Cashflow aus Finanzierungstätigkeit",
                                Nummer = "3",
                                AnzeigenFinanzrechnung = true,
                                Vorzeichen = Vorzeichen.Beides,
                                HasFooterSum = true,
                                Children = new[]
                                {
                                    new Finanzposition
                                    {
                                        // Section 3 gives each of the two cost types of
                                        // Kontengruppe 12 its own position, 31 and 32.
                                        Name = "Finanzposition 31",
                                        Nummer = "31",
                                        AnzeigenFinanzrechnung = true,
                                        Kostenartzuordnungen = new Finanzpositionszuordnung[]
                                        {
                                            new Finanzpositionszuordnung
                                            {
                                                Kostenart = baseObjects.GetObject<Kostenart>("12001"),
                                                Inhalt = Finanzpositionszuordnung.ZuordnungInhalt.Saldo
                                            }
                                        }
                                    },
                                    new Finanzposition
                                    {
                                        Name = "Finanzposition 32",
                                        Nummer = "32",
                                        AnzeigenFinanzrechnung = true,
                                        Kostenartzuordnungen = new Finanzpositionszuordnung[]
                                        {
                                            new Finanzpositionszuordnung
                                            {
                                                Kostenart = baseObjects.GetObject<Kostenart>("12002"),
                                                Inhalt = Finanzpositionszuordnung.ZuordnungInhalt.Saldo
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    },
                    new Finanzpositionsebene
                    {
                        Name = "Finanzmittelbestand am Anfang der Periode",
                        Nummer = "95",
                        AnzeigenFinanzrechnung = true,
                        Präfix = "21.",
                        HasFooterSum = true,
                        SystemType = FinanzpositionBase.Type.Finanzmittelbestandanfangperiode
                    }
                }
            });
        }

        /// <summary>
        /// One generic loop serves the actual, forecast and plan runs. The new() constraint lets it
        /// construct T directly, and the switch adds type-specific fields. Each call uses its own
        /// Random, so runs do not shift one another's sequences. The conditional operators in the
        /// initializer call random.Next only on the branch they take, so a booking draws four to
        /// six values. For i = 0 the draws are month, cost type, cost centre, project and amount.
        /// For i = 1 they are month, cost type, cost centre, cost unit and amount.
        /// </summary>
        private static void SeedBuchungen<T>(CoreContext context, Random random, int year, BaseObjects baseObjects) 
            where T: Buchung, new()
        {
            // Only leaf objects are in baseObjects, so group nodes never appear here. The four
            // Seed methods above must run first, or these arrays are empty and random.Next(0)
            // yields index 0, which throws on an empty array.
            var kostenarten = baseObjects.OfType<Kostenart>().ToArray();
            // The arrays follow the enumeration order of the BaseObjects dictionary. A given
            // random index therefore picks an object by its position in that order, and adding a
            // leaf to a hierarchy changes which objects later indexes pick.
            var kostenstellen = baseObjects.OfType<Kostenstelle>().ToArray();
            var kostenträger = baseObjects.OfType<Kostenträger>().ToArray();
            // Projects are kept only if they are long-term or lie entirely inside the booking
            // year. For year-1 that gives 101 and 102, for year it gives 101 and 111, and for
            // year+1 it gives 101 and 121. Project 103 spans two years and is never picked.
            // Project 101 has no dates and is kept only through Langzeitprojekt, and it ensures
            // the array is never empty.
            var projekte = baseObjects.OfType<Projekt>().Where(e => e.Langzeitprojekt || (e.Projektbeginn >= new DateTime(year, 1, 1) && e.Projektende <= new DateTime(year, 12, 31))).ToArray();

            // Each call adds 200 bookings. Because i % 5 != 0, 160 of them carry a Kostenträger
            // and 40 do not. Because i % 8 == 0, 25 of them (i = 0, 8, …, 192) carry a project.
            for (int i = 0; i < 200; i++)
            {
                // The order of the random.Next calls in this initializer fixes the sequence drawn
                // from the seed. Inserting or moving a call shifts every later value. Months run
                // from 1 to 12 and amounts from 100 to 9900 in steps of 100.
                var buchung = new T
                {
                    Periode = new DateTime(year, random.Next(1, 13), 1),
                    Kostenart = kostenarten[random.Next(kostenarten.Count())],
                    Kostenstelle = kostenstellen[random.Next(kostenstellen.Count())],
                    Kostenträger = i % 5 != 0 ? kostenträger[random.Next(kostenträger.Count())] : null,
                    Projekt = i % 8 == 0 ? projekte[random.Next(projekte.Count())] : null,
                    Betrag = random.Next(1, 100) * 100,
                    Text = string.Format("Test {0:D3}", i + 1)
                };

                // Amounts are stored negative when the cost type's Bilanzposition has Soll set.
                // Among the seeded cost types that is "Bilanzposition 4", used by 10004, 11001,
                // 11101, 11102, 12001 and 12002.
                if (buchung.Kostenart.Bilanzposition.Soll)
                    buchung.Betrag = buchung.Betrag * -1;

                // Pattern matching runs on the runtime type of the new booking, and a type that
                // matches neither case keeps only the common fields. Every multiple of 8 is also a
                // multiple of 4, so in a run whose T derives from Planungsbuchung every booking
                // that carries a project is also a whole-year entry.
                switch (buchung)
                {
                    // This branch applies only to booking types deriving from Planungsbuchung.
                    // Every fourth booking (i = 0, 4, …, 196), 50 per call, becomes a whole-year
                    // entry. Its period is reset to January 1, overriding the random month.
                    case Planungsbuchung planungsbuchung:
                        // When i is also a multiple of 5, that is a multiple of 20, the whole-year
                        // booking has no Kostenträger. This holds for 10 bookings per call: i = 0,
                        // 20, …, 180. The random month was already drawn, so the overwrite below
                        // does not shift the random sequence.
                        if (i % 4 == 0)
                        {
                            planungsbuchung.IsEntireYear = true;
                            planungsbuchung.Periode = new DateTime(year, 1, 1);
                        }
                        break;

                    // Actual bookings draw one more value, for the day, after the amount. An
                    // Istbuchung run therefore uses more values per booking than a run of another
                    // type with the same seed.
                    case Istbuchung istbuchung:
                        // The day stays between 1 and 28 so that the date exists in every month,
                        // including February. The month is taken from Periode so that booking date
                        // and period agree.
                        istbuchung.Buchungsdatum = new DateTime(year, istbuchung.Periode.Month, random.Next(1, 29));
                        break;
                }

                // Each booking is added on its own. The cost type, cost centre, cost unit and
                // project it references are the instances registered earlier in the hierarchy
                // trees.
                context.Add(buchung);
            }
        }

        /// <summary>
        /// Builds a three-step invoice approval workflow and two invoices. The cost objects arrive
        /// already resolved by Nummer, so this method does no lookups of its own. The steps are
        /// linked as start, Sachliche Prüfung, Rechnerische Prüfung, Zahlungsfreigabe, end, through
        /// relation entities that point at the step objects.
        /// </summary>
        private static void SeedRechnungseingang(CoreContext context, Person rechnungsverantwortlicher, ICollection<Person> prüferPersons, Kostenart kostenart, Kostenstelle kostenstelle, Kostenträger kostenträger)
        {
            // ValidAfter takes DateTime.Now, so unlike the booking data it depends on the exact
            // moment of the seed run.
            var workflowDefinition = context.Add(new WorkflowDefinition
            {
                ValidAfter = DateTime.Now
            });

            // The unchecked cast is needed because these literals exceed int.MaxValue once the
            // high byte is FF. Without unchecked the constant conversion does not compile.
            var sachlichePrüfung = context.Add(new Aufteilungsprüfung
            {
                Color = unchecked((int)0xFF4682B4),
                Name = "Sachliche Prüfung",
                WorkflowDefinition = workflowDefinition,
                CanAufteilungsverantwortlicherAudit = true,
                Persons = prüferPersons
            });

            // All three steps share the same person collection and workflow definition.
            var rechnerischePrüfung = context.Add(new Rechnungsprüfung
            {
                Color = unchecked((int)0xFF3CB371),
                Name = "Rechnerische Prüfung",
                WorkflowDefinition = workflowDefinition,
                CanRechnungsverantwortlicherAudit = true,
                Persons = prüferPersons
            });

            // The Zahlungsfreigabe step is a Rechnungsprüfung like the step before it, with
            // CanRechnungsverantwortlicherAudit set. Only the first step is an Aufteilungsprüfung,
            // with CanAufteilungsverantwortlicherAudit set.
            var zahlungAbteilungsprüfung = context.Add(new Rechnungsprüfung
            {
                Color = unchecked((int)0xFFFFA500),
                Name = "Zahlungsfreigabe",
                WorkflowDefinition = workflowDefinition,
                CanRechnungsverantwortlicherAudit = true,
                Persons = prüferPersons
            });

            // Relations

            context.Add(new Startbeziehung
            {
                Target = sachlichePrüfung,
                WorkflowDefinition = workflowDefinition
            });

            // Each Prüfungsbeziehung leads from its Source to its Target. Together with the start
            // and end relations, the two of them form a single linear chain without branches.
            context.Add(new Prüfungsbeziehung
            {
                Source = sachlichePrüfung,
                Target = rechnerischePrüfung,
                WorkflowDefinition = workflowDefinition
            });

            context.Add(new Prüfungsbeziehung
            {
                Source = rechnerischePrüfung,
                Target = zahlungAbteilungsprüfung,
                WorkflowDefinition = workflowDefinition
            });

            context.Add(new Endbeziehung
            {
                Source = zahlungAbteilungsprüfung
            });

            // Tags
            var tagGutschrift = context.Add(new Tag { Name = "Gutschrift", Scope = TagScope.Rechnung });
            // The KSK tag is not kept in a variable, so none of the invoices or splits seeded here
            // carries it.
            context.Add(new Tag { Name = "KSK", Scope = TagScope.Buchung });
            // The tag scopes match where the tags are used below: the Rechnung-scoped tag goes on
            // the first invoice and the Aufteilung-scoped tag on the second split.
            var tagGeschenk = context.Add(new Tag { Name = "Geschenk", Scope = TagScope.Aufteilung });

            // This first invoice has no splits, no responsible person and no workflow step, so it
            // stays outside the approval workflow.
            context.Add(new Rechnung
            {
                Betrag = 1000m,
                BIC = "BYLADEM1ERH",
                Buchungstext = "Leere Rechnung",
                CreatedAt = DateTime.Now,
                IBAN = "DE07598374859387248452",
                IdentNr = 123456,
                Name = "Flancrest Enterprises",
                Rechnungsdatum = DateTime.Now.AddDays(-3).Date,
                Rechnungsnummer = "DIDD1Y",
                Sequenznummer = "RE000001",
                Tags = new HashSet<Tag> { tagGutschrift },
                Währung = "EUR",
                Zahlungsfrist = 14
            });

            // The two splits add up to the invoice amount: 200 + 300 = 500. This invoice starts at
            // the first workflow step.
            context.Add(new Rechnung
            {
                Abteilung = kostenstelle,
                Aufteilungen = new[]
                {
                    new Aufteilung
                    {
                        // Only the first split carries the cost unit, so only it uses all three of
                        // the passed cost objects. Both splits use the same cost type, and the
                        // same cost centre that also serves as the invoice's Abteilung.
                        Betrag = 200m,
                        Buchungstext = "Erste Aufteilung",
                        Kostenart = kostenart,
                        Kostenstelle = kostenstelle,
                        Kostenträger = kostenträger,
                        Tags = new HashSet<Tag>()
                    },
                    new Aufteilung
                    {
                        Betrag = 300m,
                        Buchungstext = "Zweite Aufteilung",
                        Kostenart = kostenart,
                        Kostenstelle = kostenstelle,
                        Notiz = "Zu klären",
                        Tags = new HashSet<Tag> { tagGeschenk }
                    }
                },
                Betrag = 500m,
                Buchungstext = "Unbekannte Objekte",
                CreatedAt = DateTime.Now,
                ExternerZahlungsdienstleister = true,
                IdentNr = 234567,
                Name = "Kantiko GmbH",
                Prüfung = sachlichePrüfung, 
                WorkflowStart = DateTime.Now,
                Rechnungsdatum = DateTime.Now.AddDays(-7),
                Rechnungsnummer = DateTime.Now.ToString("yyyyMMdd") + "001",
                Verantwortlicher = rechnungsverantwortlicher,
                Sequenznummer = "RE000002",
                Tags = new HashSet<Tag>(),
                Währung = "EUR"
            });
        }

        /// <summary>
        /// A name without a backslash is prefixed with the domain, giving the form DOMAIN\name used
        /// as the login name.
        /// </summary>
        private static string GetFullUserName()
        {
            string userName = Environment.UserName;
            if (userName.IndexOf('\\') < 0)
                userName = Environment.UserDomainName + "\\" + userName;
            return userName;
        }

        /// <summary>
        /// Any domain prefix before a backslash is stripped first. The name is split at the first
        /// space, so "A B C" gives first name "A" and last name "B C". Without a space, both
        /// outputs are null and the method returns false.
        /// </summary>
        private static bool TryGetFullName(out string firstname, out string lastname)
        {
            string userName = Environment.UserName;
            int index = userName.IndexOf('\\');

            if (index >= 0)
                userName = userName.Substring(index + 1);

            // Edge cases: a leading space gives index 0, so firstname becomes empty and the method
            // still returns true. For "A " the index is 1, giving firstname "A" and an empty
            // lastname.
            index = userName.IndexOf(' ');
            if (index >= 0)
            {
                firstname = userName.Substring(0, index).Trim();
                // Substring(index) still begins with the space, so Trim removes it.
                lastname = userName.Substring(index).Trim();
                return true;
            }
            firstname = lastname = null;
            return false;
        }

        /// <summary>
        /// This helper looks up seeded leaf objects by Nummer across all hierarchies: cost types,
        /// cost centres, cost units and projects share one key space. Nummer values must therefore
        /// be unique across all of them, for example 10001, 1001, 100001 and 101.
        /// </summary>
        private class BaseObjects
        {
            /// <summary>
            /// The recursion descends through every IBusinessBaseSumme, so leaves at any depth are
            /// registered, such as 11101 three group levels below its root. Children are visited in
            /// array order, which fixes the order in which the leaves enter the dictionary.
            /// </summary>
            public void AddObjects(BusinessBaseObject obj)
            {
                // Group nodes are only walked, not stored, so GetObject never returns a
                // Kontengruppe, Geschäftsbereich, Geschäftsfeld or Cluster.
                if (obj is IBusinessBaseSumme bsum)
                {
                    foreach (var child in bsum.Children)
                    {
                        this.AddObjects(child);
                    }
                }
                else
                {
                    // Dictionary.Add throws on a duplicate Nummer, so seeding stops if two leaves
                    // share a number.
                    dictionary.Add(obj.Nummer, obj);
                }
            }

            /// <summary>
            /// Example: GetObject&lt;Kostenart&gt;("1002") finds cost centre 1002 and then fails
            /// the cast. Because all hierarchies share one key space, the type argument does not
            /// narrow the lookup.
            /// </summary>
            public T GetObject<T>(string nummer) where T : BusinessBaseObject
            {
                // This throws KeyNotFoundException for an unregistered number and
                // InvalidCastException if the stored object is not a T.
                return (T)this.dictionary[nummer];
            }

            /// <summary>
            /// Filters all stored leaves by runtime type. A group type such as Kontengruppe always
            /// yields an empty sequence here, because groups are never stored.
            /// </summary>
            public IEnumerable<T> OfType<T>() where T: BusinessBaseObject
            {
                return this.dictionary.Values.OfType<T>();
            }

            /// <summary>
            /// Keyed by Nummer with the default string comparer, which is ordinal, so "1001" and "
            /// 1001" would be different keys. Projekt 111 does not clash with Kontengruppe 111,
            /// because group nodes are never added.
            /// </summary>
            private readonly Dictionary<string, BusinessBaseObject> dictionary = new Dictionary<string, BusinessBaseObject>();
        }
    }
}
