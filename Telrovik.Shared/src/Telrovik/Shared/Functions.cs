/*
 * Declares the catalog of application functions as static Function fields, with nested static
 * classes mirroring the hierarchy. Top-level functions take small integer values. Each child is
 * built from its parent with the indexer, so its value carries the parent's value in its higher
 * bytes. Display attributes give each function a UI name and an optional description, and
 * RequiredModule ties a function or a whole branch to a license module. GetFunction looks up a
 * field by its dotted path relative to this class.
 */
namespace Telrovik.Shared
{
    using System.Collections.Concurrent;
    using System.ComponentModel.DataAnnotations;

    public static class Functions
    {
        #region Statics
        
        /// <summary>
        /// Names are paths below Functions, such as "Controlling" or
        /// "ControllingFunctions.FinanzcontrollingFunctions.Plan"; an unknown path throws
        /// ArgumentException.
        /// </summary>
        public static Function GetFunction(string functionName)
        {
            return Function.GetFunction(typeof(Functions), functionName);
        }

        #endregion
        #region PMBoxÜbergreifend

        [Display(Name = "Administration")]
        public static readonly Function Administration = 1;

        [Display(Name = "Controlling")]
        [RequiredModule(LicenseModule.Controlling)]
        public static readonly Function Controlling = 2;

        [Display(Name = "Stammdaten bearbeiten")]
        public static readonly Function StammdatenBearbeiten = 3;

        [Display(Name = "Personalverwaltung")]
        public static readonly Function Personalverwaltung = 12;

        [RequiredModule(LicenseModule.Rechnung)]
        [Display(Name = "Rechnungseingang")]
        public static readonly Function Rechnungseingang = 13;

        [Display(Name = "Benutzerdefinierte Aktionen bearbeiten")]
        public static readonly Function BenutzerdefinierteAktionenBearbeiten = 14;

        #endregion
        #region Controlling

        [RequiredModule(LicenseModule.Controlling)]
        public static class ControllingFunctions
        {
            [Display(Name = "Finanzcontrolling")]
            public static readonly Function Finanzcontrolling = Functions.Controlling[2];

            [Display(Name = "Bilanz, GuV und Finanzrechnung")]
            public static readonly Function Bilanz = Functions.Controlling[3];

            [Display(Name = "Innerbetriebliche Leistungsverrechnung")]
            public static readonly Function IBL = Functions.Controlling[6];

            [Display(Name = "Zentrale Planung")]
            public static readonly Function ZentralePlanung = Functions.Controlling[7];

            [Display(Name = "Eigene Kapazitäten bearbeiten", Description = "Ermöglicht die Bearbeitung der eigenen Personalkapazitäten")]
            public static readonly Function Kapazitäten = Functions.Controlling[10];

            [Display(Name = "Kapazitätscontrolling")]
            public static readonly Function Kapazitätscontrolling = Functions.Controlling[11];

            public static class FinanzcontrollingFunctions
            {
                [Display(Name = "Plan bearbeiten")]
                public static readonly Function Plan = Functions.ControllingFunctions.Finanzcontrolling[1];

                [Display(Name = "Forecast bearbeiten")]
                public static readonly Function Forecast = Functions.ControllingFunctions.Finanzcontrolling[2];

                [Display(Name = "Mittelfristige Pläne bearbeiten")]
                public static readonly Function MittelfristigePläne = Functions.ControllingFunctions.Finanzcontrolling[3];

                [Display(Name = "Planstand setzen")]
                public static readonly Function PlanstandSetzen = Functions.ControllingFunctions.Finanzcontrolling[4];

                [Display(Name = "Buchungen importieren")]
                public static readonly Function BuchungsImport = Functions.ControllingFunctions.Finanzcontrolling[5];

                [Display(Name = "Importregeln verwalten")]
                public static readonly Function ImportregelnVerwalten = Functions.ControllingFunctions.Finanzcontrolling[6];

                [Display(Name = "Istbuchungen bearbeiten")]
                public static readonly Function Ist = Functions.ControllingFunctions.Finanzcontrolling[7];

                [Display(Name = "Vollständige Planübernahme", Description = "Ermöglicht die Übernahme einer ganzen Basis, ohne auf eine Kostenart eingeschränkt zu sein")]
                public static readonly Function Übernahme = Functions.ControllingFunctions.Finanzcontrolling[8];

                [Display(Name = "Anfangsbestände vortragen", Description = "Ermöglicht das Vortragen der Anfangsbestände")]
                public static readonly Function Anfangsbestände =
                    Functions.ControllingFunctions.Finanzcontrolling[9];

                [Display(Name = "Umlagen", Description = "Berechnen und Bearbeiten von Umlagen und Verteilungsschlüsseln")]
                public static readonly Function Umlagen = Functions.ControllingFunctions.Finanzcontrolling[10];

                [Display(Name = "Plankommentare")]
                public static readonly Function Plankommentare = Functions.ControllingFunctions.Finanzcontrolling[11];

                public static class PlankommentareFunctions
                {
                    [Display(Name = "Plankommentare bearbeiten")]
                    public static readonly Function PlankommentareBearbeiten =
                        Functions.ControllingFunctions.FinanzcontrollingFunctions.Plankommentare[1];
                }
            }
        }

        #endregion
        #region Personalverwaltung

        public static class PersonalverwaltungFunctions
        {
            [Display(Name = "Anmeldedaten verwalten")]
            public static readonly Function AnmeldedatenVerwalten = Functions.Personalverwaltung[1];

            [Display(Name = "Berechtigungen verwalten")]
            public static readonly Function BerechtigungenVerwalten = Functions.Personalverwaltung[2];
        }

        #endregion
        #region Rechnungseingang

        [RequiredModule(LicenseModule.Rechnung)]
        public static class RechnungseingangFunctions
        {
            [Display(Name = "Alle Rechnungen anzeigen")]
            public static readonly Function AlleRechnungenAnzeigen = Functions.Rechnungseingang[1];

            [Display(Name = "Workflow bearbeiten")]
            public static readonly Function WorkflowBearbeiten = Functions.Rechnungseingang[3];

            public static class AlleRechnungenAnzeigenFunctions
            {
                [Display(Name = "Rechnungen starten")]
                public static readonly Function RechnungenStarten = Functions.RechnungseingangFunctions.AlleRechnungenAnzeigen[1];

                public static class RechnungenStartenFunctions
                {
                    [Display(Name = "Alle Rechnungen bearbeiten")]
                    public static readonly Function AlleRechnungenBearbeiten = Functions.RechnungseingangFunctions.AlleRechnungenAnzeigenFunctions.RechnungenStarten[1];
                }
            }
        }

        #endregion
    }
}
