/*
 * Collects the ImportError entries for an import run. The list is created once and is only added
 * to.
 */
using System.Collections.Generic;

namespace Telrovik.Client.Settings.ViewModelSettings
{
    internal class ImportResult
    {
        public void AddImportError(ImportError importError)
        {
            Errors.Add(importError);
        }

        public List<ImportError> Errors { get; } = new List<ImportError>();
    }
}
