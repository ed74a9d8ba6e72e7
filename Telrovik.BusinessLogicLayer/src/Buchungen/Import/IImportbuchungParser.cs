/*
 * Contract for a booking import parser that reads a stream into a list of IstImportbuchungDto
 * items.
 */
using System.Collections.Generic;
using System.IO;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;

namespace Telrovik.BusinessLogicLayer.Buchungen.Import
{
    public interface IImportbuchungParser
    {
        /// <summary>
        /// Parses a transfer statement file.
        /// </summary>
        IList<IstImportbuchungDto> Parse(Stream inputData);

        /// <summary>
        /// Name of the source this parser handles, next to the file extensions it accepts.
        /// </summary>
        string Source { get; }
        IEnumerable<string> FileExtensions { get; }
    }
}
