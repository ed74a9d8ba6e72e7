namespace Telrovik.Shared
{
    /// <summary>
    /// Drückt einen Vergleichsoperator aus.
    /// </summary>
    public enum ConditionOperator : byte
    {
        /// <summary>
        /// Element ist genau gleich dem Wert Value.
        /// </summary>
        [System.ComponentModel.Description("gleich")]
        Equal = 1,

        /// <summary>
        /// Element ist verschieden vom Wert, ist aber nicht NULL.
        /// </summary>
        [System.ComponentModel.Description("ungleich")]
        NotEqual = 2,

        /// <summary>
        /// Element ist NULL.
        /// </summary>
        [System.ComponentModel.Description("ist leer")]
        Empty = 3,

        /// <summary>
        /// Element ist ungleich NULL.
        /// </summary>
        [System.ComponentModel.Description("ist nicht leer")]
        NotEmpty = 4,

        /// <summary>
        /// Element ist größer als Wert, aber nicht NULL.
        /// </summary>
        [System.ComponentModel.Description("größer als")]
        GreaterThan = 5,

        /// <summary>
        /// Element ist kleiner als Wert, aber nicht NULL.
        /// </summary>
        [System.ComponentModel.Description("kleiner als")]
        LessThan = 6,

        /// <summary>
        /// Element ist größer als Wert oder gleich Wert, aber nicht NULL.
        /// </summary>
        [System.ComponentModel.Description("größer gleich")]
        GreaterOrEqual = 7,

        /// <summary>
        /// Element ist kleiner als Wert oder gleich Wert, aber nicht NULL.
        /// </summary>
        [System.ComponentModel.Description("kleiner gleich")]
        LessOrEqual = 8,

        /// <summary>
        /// Element beinhaltet den Wert Value.
        /// Funktioniert nur bei Strings.
        /// </summary>
        [System.ComponentModel.Description("enthält")]
        Contains = 9,

        /// <summary>
        /// Element beinhaltet NICHT den Wert Value.
        /// Funktioniert nur bei Strings.
        /// </summary>
        [System.ComponentModel.Description("enthält nicht")]
        NotContains = 10,

        /// <summary>
        /// Element beginnt mit dem Wert Value.
        /// Funktioniert nur bei Strings.
        /// </summary>
        [System.ComponentModel.Description("beginnt mit")]
        StartsWith = 11,

        /// <summary>
        /// Element endet mit dem Wert Value.
        /// Funktioniert nur bei Strings.
        /// </summary>
        [System.ComponentModel.Description("endet mit")]
        EndsWith = 12,

        /// <summary>
        /// Element beinhaltet genau den Wert TRUE.
        /// Funktioniert nur bei Booleans.
        /// </summary>
        [System.ComponentModel.Description("trifft zu")]
        IsTrue = 13,

        /// <summary>
        /// Element beinhaltet NICHT einen Wert TRUE.
        /// Funktioniert nur bei Booleans.
        /// </summary>
        [System.ComponentModel.Description("trifft nicht zu")]
        IsFalse = 14,

        /// <summary>
        /// Element beinhaltet den Wert Value.
        /// Funktioniert bei Strings und Numbers.
        /// </summary>
        [System.ComponentModel.Description("in")]
        In = 15,

        /// <summary>
        /// Element beinhaltet nicht den Wert Value.
        /// Funktioniert bei Strings und Numbers.
        /// </summary>
        [System.ComponentModel.Description("nicht in")]
        NotIn = 16,
    }
}
