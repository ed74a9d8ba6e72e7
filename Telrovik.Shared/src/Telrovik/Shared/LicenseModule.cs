namespace Telrovik.Shared
{
    using System;

    /// <summary>
    /// Die Liste der Module, die über die Lizenz freigeschaltet werden können.
    /// Das Flags-Attribut ermöglicht die bitweise Verwendung dieser Flags im Code.
    /// </summary>
    [Flags]
    public enum LicenseModule : uint
    {
        /// <summary>
        /// Keine zusätzlichen Module aktiviert.
        /// </summary>
        None = 0,

        /// <summary>
        /// Das Controlling-Modul ist lizenziert.
        /// </summary>
        Controlling = 1 << 0,

        /// <summary>
        /// Das Rechnungsmodul ist lizenziert.
        /// </summary>
        Rechnung = 1 << 1,

        /// <summary>
        /// Das Beschaffungsmodul ist lizenziert.
        /// </summary>
        Beschaffung = 1 << 2,

        /// <summary>
        /// Das Vertragsmodul ist lizenziert.
        /// </summary>
        Vertrag = 1 << 3,

        /// <summary>
        /// Das Risikomodul ist lizenziert.
        /// </summary>
        Risiko = 1 << 4,

        /// <summary>
        /// Alle Module lizenziert.
        /// </summary>
        All = uint.MaxValue,
    }
}
