namespace Telrovik.Shared
{
    /// <summary>
    /// Funktionsschnittstelle, mit der die in der Führung verwendeten Funktionen geprüft werden.
    /// Ist wie die Enumeration aufgebaut, enthält aber ausschließlich Konstante mit dem Datentyp uint,
    /// somit können die Konstanten die Funktion der Enumeration ersetzen, bieten aber den Vorteil, dass
    /// gleichnamige Funktionen in verschiedenen Funktionsgruppen in verschiedenen Modulen verwendet werden können.
    /// </summary>
    public static class FunctionConstants
    {
        #region ///-KACHELTAB_Administration---------------------------------
        // Der Kachel-Tab "Administration" ist für die allgemeine Verwaltung zuständig. Die Controllingprogramme und die Stammdatenbank stellen Funktionsgruppen mit den
        // benötigten Funktionen zur Verfügung.
        /// <summary>
        /// Eine Benutzergruppe darf Tab "Administration" öffnen.
        /// </summary>
        public const uint Administration = 1;

        /// <summary>
        /// Eine Benutzergruppe darf Tab "Controlling" öffnen.
        /// </summary>
        public const uint Controlling = 2;
        /// <summary>
        /// Eine Benutzergruppe darf Tab "Stammdaten" öffnen.
        /// </summary>
        public const uint StammdatenBearbeiten = 3;

        /// <summary>
        /// Eine Benutzergruppe darf die Telrovik.PersonalProgram ausführen.
        /// </summary>
        public const uint Personalverwaltung = 12;

        /// <summary>
        /// Eine Benutzergruppe darf die Telrovik.RechnungsWorkflowProgram ausführen.
        /// </summary>
        public const uint Rechnungseingang = 13;

        /// <summary>
        /// Eine Benutzergruppe darf die Telrovik.Master.ActionProgram ausführen.
        /// </summary>
        public const uint BenutzerdefinierteAktionenBearbeiten = 14;
        #endregion 
        #region ///-KACHELTAB_Controlling---------------------------------
        // Controllingfunktionen
        public static class ControllingFunctions
        {
            /// <summary>
            /// Eine Benutzergruppe darf das Finanzcontrolling aufrufen.
            /// </summary>
            public const uint Finanzcontrolling = 2 | (2 << 8);

            /// <summary>
            /// Eine Benutzergruppe darf die Bilanz aufrufen.
            /// </summary>
            public const uint Bilanz = 3 | (2 << 8);

            /// <summary>
            /// Eine Benutzergruppe darf sich standardmäßig anmelden.
            /// </summary>
            public const uint IBL = 6 | (2 << 8);

            /// <summary>
            /// Eine Benutzergruppe darf die zentrale Planung aufrufen.
            /// </summary>
            public const uint ZentralePlanung = 7 | (2 << 8);

            /// <summary>
            /// Eine Benutzergruppe darf die Kapazitätsplanung aufrufen.
            /// </summary>
            public const uint Kapazitäten = 10 | (2 << 8);

            /// <summary>
            /// Eine Benutzergruppe darf die Kapazitätscontrolling aufrufen.
            /// </summary>
            public const uint Kapazitätscontrolling = 11 | (2 << 8);

            // Telrovik.Controlling.Functions:FinanzcontrollingFunctions
            public static class FinanzcontrollingFunctions
            {
                /// <summary>
                /// Eine Benutzergruppe darf die Aktion "Plan" im Finanzcontrolling starten.
                /// </summary>
                public const uint Plan = 1 | (2 << 8) | (2 << 16);

                /// <summary>
                /// Eine Benutzergruppe darf die Aktion "Forecast" im Finanzcontrolling starten.
                /// </summary>
                public const uint Forecast = 2 | (2 << 8) | (2 << 16);

                /// <summary>
                /// Eine Benutzergruppe darf die Aktion "Mittelfristige Pläne" im Finanzcontrolling starten.
                /// </summary>
                public const uint MittelfristigePläne = 3 | (2 << 8) | (2 << 16);

                /// <summary>
                /// Eine Benutzergruppe darf die Aktion "Planstand setzen" im Finanzcontrolling starten.
                /// </summary>
                public const uint PlanstandSetzen = 4 | (2 << 8) | (2 << 16);

                /// <summary>
                /// Eine Benutzergruppe darf die Aktion "Buchungsimport" im Finanzcontrolling starten.
                /// </summary>
                public const uint BuchungsImport = 5 | (2 << 8) | (2 << 16);

                /// <summary>
                /// Eine Benutzergruppe darf die Aktion "Importregeln verwalten" im Finanzcontrolling starten.
                /// </summary>
                public const uint ImportregelnVerwalten = 6 | (2 << 8) | (2 << 16);

                /// <summary>
                /// Eine Benutzergruppe darf die Aktion "Ist" im Finanzcontrolling starten.
                /// </summary>
                public const uint Ist = 7 | (2 << 8) | (2 << 16);

                /// <summary>
                /// Eine Benutzergruppe darf die Aktion "Übernahme" im Finanzcontrolling starten.
                /// </summary>
                public const uint Übernahme = 8 | (2 << 8) | (2 << 16);

                /// <summary>
                /// Eine Benutzergruppe darf die Aktion "Anfangsbestände" im Finanzcontrolling starten.
                /// </summary>
                public const uint Anfangsbestände = 9 | (2 << 8) | (2 << 16);

                /// <summary>
                /// Eine Benutzergruppe darf die Aktion "Umlagen" im Finanzcontrolling starten.
                /// </summary>
                public const uint Umlagen = 10 | (2 << 8) | (2 << 16);

                /// <summary>
                /// Eine Benutzergruppe darf die Aktion "Plankommentare" im Finanzcontrolling starten.
                /// </summary>
                public const uint Plankommentare = 11 | (2 << 8) | (2 << 16);

                /// <summary>
                /// Each code packs one byte per level, lowest byte first: the action's own index,
                /// then the index of each enclosing function, up to the tab number. Here 1 | (11
                /// &lt;&lt; 8) | (2 &lt;&lt; 16) | (2 &lt;&lt; 24) is action 1 under Plankommentare
                /// (11), under Finanzcontrolling (2), under tab Controlling (2), which gives 1 +
                /// 2816 + 131072 + 33554432 = 33688321. A uint holds four bytes, so this is the
                /// deepest level the scheme allows. Every index must stay within 0 to 255, or it
                /// spills into the next byte and the code collides with another one.
                /// </summary>
                public static class PlankommentareFunctions          // V 4.2.2
                {
                    /// <summary>
                    /// Eine Benutzergruppe darf Plankommentare in der zentralen Planung bearbeiten
                    /// </summary>
                    public const uint PlankommentareBearbeiten = 1 | (11 << 8) | (2 << 16) | (2 << 24);
                }

            }

        }
        #endregion // #endregion  ///-KACHELTAB_Controlling---------------------------------

        #region ///-KACHELTAB_Personalverwaltung---------------------------------
        /// <summary>
        /// Second byte 12 ties these codes to tab Personalverwaltung (12). AnmeldedatenVerwalten =
        /// 1 | (12 &lt;&lt; 8) = 3073 and BerechtigungenVerwalten = 3074. Functions with the same
        /// name in other tabs get different codes because their second byte differs, so names may
        /// repeat across classes while the numbers stay distinct.
        /// </summary>
        public static class PersonalverwaltungFunctions
        {
            /// <summary>
            /// Eine Benutzergruppe darf die Anmeldedaten verwalten
            /// </summary>
            public const uint AnmeldedatenVerwalten = 1 | (12 << 8);

            /// <summary>
            /// Eine Benutzergruppe darf die Berechtigungsverwaltung in der Telrovik.Personal.program verwalten
            /// </summary>
            public const uint BerechtigungenVerwalten = 2 | (12 << 8);
        }
        #endregion  ///-KACHELTAB_Personalverwaltung---------------------------------

        #region ///-KACHELTAB_Rechnungseingang---------------------------------
        /// <summary>
        /// Codes in this class carry tab Rechnungseingang (13) in their second byte.
        /// AlleRechnungenAnzeigen = 1 | (13 &lt;&lt; 8) = 3329 and WorkflowBearbeiten = 3 | (13
        /// &lt;&lt; 8) = 3331. Index 2 is unused here, so it can still be given to a new function
        /// without clashing. Within one class every low byte has to be unique, because names alone
        /// do not tell the codes apart.
        /// </summary>
        public static class RechnungseingangFunctions
        {
            /// <summary>
            /// Eine Benutzergruppe darf die alle Rechnungen aus Tab "Rechnungseingang" aufrufen.
            /// </summary>
            public const uint AlleRechnungenAnzeigen = 1 | (13 << 8);

            /// <summary>
            /// Actions nested below AlleRechnungenAnzeigen shift its code one byte to the left and
            /// put their own index in the low byte. RechnungenStarten = 1 | (1 &lt;&lt; 8) | (13
            /// &lt;&lt; 16) = 1 + 256 + 851968 = 852225. That is action 1 under
            /// AlleRechnungenAnzeigen (1) under tab Rechnungseingang (13). Renumbering a parent
            /// therefore changes the codes of all its descendants.
            /// </summary>
            public static class AlleRechnungenAnzeigenFunctions
            {
                /// <summary>
                /// Eine Benutzergruppe darf die Rechnungsstarten im Tab " Alle Rechnungen".
                /// </summary>
                public const uint RechnungenStarten = 1 | (1 << 8) | (13 << 16);

                /// <summary>
                /// Fourth level: AlleRechnungenBearbeiten = 1 | (1 &lt;&lt; 8) | (1 &lt;&lt; 16) |
                /// (13 &lt;&lt; 24) = 1 + 256 + 65536 + 218103808 = 218169601. No byte is left for
                /// a further nested level.
                /// </summary>
                public static class RechnungenStartenFunctions
                {
                    /// <summary>
                    /// Eine Benutzergruppe darf alle Rechnungen bearbeiten.
                    /// </summary>
                    public const uint AlleRechnungenBearbeiten = 1 | (1 << 8) | (1 << 16) | (13 << 24);
                }
            }

            /// <summary>
            /// Eine Benutzergruppe darf Rechnungen im Workflow bearbeiten.
            /// </summary>
            public const uint WorkflowBearbeiten = 3 | (13 << 8);
        }
        #endregion
    }
}
