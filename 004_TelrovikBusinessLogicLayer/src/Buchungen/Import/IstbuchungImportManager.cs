using System;
using System.Collections.Generic;
using System.Linq;

using Telrovik.Utils;

namespace Telrovik.BusinessLogicLayer.Buchungen.Import
{
    /// <summary>
    /// Import of Istbuchungen from booking files; the file format is read by the registered
    /// IImportbuchungParser implementations.
    /// </summary>
    public class IstbuchungImportManager
    {
        /// <summary>
        /// Name (the parser's Source) and accepted file types of every import parser found in the
        /// loaded assemblies; the system setting ImportType names one of them.
        /// </summary>
        public static IEnumerable<(string Name, IEnumerable<string> FileExtensions)> GetImportParserInfos()
        {
            return AssemblyUtils.GetTypesDerived(typeof(IImportbuchungParser), false)
                .Where(t => !t.IsInterface && t.GetConstructor(Type.EmptyTypes) != null)
                .Select(t => (IImportbuchungParser)Activator.CreateInstance(t))
                .Select(p => (p.Source, p.FileExtensions))
                .ToArray();
        }
    }
}
