/*
 * Bit flags for check results, where two members share bits with others.
 */
using System;
using System.Xml.Serialization;
namespace Telrovik.DataModels.Rechnung
{
    [Flags]
    public enum PrüfungsergebnisResult : byte
    {
        Falsch = 0x01,
        Richtig = 0x02,
        Aufhebung = 0x04,
        /// <summary>
        /// 0x08|0x04 is 0x0C, which includes the Aufhebung bit, so HasFlag(Aufhebung) is also true
        /// for Neustart.
        /// </summary>
        Neustart = 0x08|0x04,
        /// <summary>
        /// 0x10|0x02 is 0x12, which includes the Richtig bit, so HasFlag(Richtig) is also true for
        /// PassedWithRemark.
        /// </summary>
        PassedWithRemark = 0x10|0x02,
        Pending = 0x20,
        Automatisch = 0x40
    }
}
