using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Telrovik.BusinessLogicLayer.Permissions;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling.Buchungen;
using Telrovik.DataModels.Controlling.Finanzcontrolling;
using Telrovik.Utils;
using Telrovik.Shared;

namespace Telrovik.BusinessLogicLayer.Buchungen.Import
{
    /// <summary>
    /// Import of Istbuchungen from booking files; the file format is read by the registered
    /// IImportbuchungParser implementations.
    /// </summary>
    public class IstbuchungImportManager : ImportManager<IstbuchungImportManager, IstImportbuchungDto, Istbuchung>
    {
        /// <summary>
        /// Name (the parser's Source) and accepted file types of every import parser found in the
        /// loaded assemblies; the system setting ImportType names one of them.
        /// </summary>
        public static IEnumerable<(string Name, IEnumerable<string> FileExtensions)> GetImportParserInfos()
        {
            return GetParsers().Select(p => (p.Source, p.FileExtensions)).ToArray();
        }

        private static IEnumerable<IImportbuchungParser> GetParsers()
        {
            return AssemblyUtils.GetTypesDerived(typeof(IImportbuchungParser), false)
                .Where(t => !t.IsInterface && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => (IImportbuchungParser)Activator.CreateInstance(t));
        }

        /// <summary>
        /// Reads the upload and parses it in the background with the parser named parserName; its
        /// bookings go into the import list.
        /// </summary>
        [RequiredFunction(FunctionConstants.ControllingFunctions.FinanzcontrollingFunctions.BuchungsImport)]
        public void ReadImport(string parserName, Stream data)
        {
            var parser = GetParsers().FirstOrDefault(p => p.Source == parserName)
                ?? throw new ArgumentException($"Es gibt keinen Importparser \"{parserName}\".", nameof(parserName));
            var buffer = new MemoryStream();
            data.CopyTo(buffer);
            buffer.Position = 0;
            ParserTask = RunInBackground(() => Add(parser.Parse(buffer)));
        }

        /// <summary>
        /// Waits up to timeout seconds for the parser; true while it is still parsing.
        /// </summary>
        public bool IsParserActive(int timeout) => IsActive(ParserTask, timeout);

        public bool IsWriteActive(int timeout) => IsActive(WriteTask, timeout);
    }
}
