/*
 * Holds EvaDMS property id strings as internal constants, all starting "gfi:dokument:", so callers
 * name them rather than repeating the literals.
 */
using System;

namespace Telrovik.Archives.EvaDMS
{
    // Keys are the EvaDMS property ids
    internal static class Fields
    {
        public const String Akte = "gfi:dokument:dokumentAkte";
        public const String Aktenfach = "gfi:dokument:dokumentAktenfach";
        public const String Art = "gfi:dokument:dokumentArt";
        public const String Belegdatum = "gfi:dokument:dokumentDatumBeleg";
        public const String Belegnummer = "gfi:dokument:dokumentBelegnr";
        public const String Geschäftsprozess = "gfi:dokument:dokumentGP";
    }
}
