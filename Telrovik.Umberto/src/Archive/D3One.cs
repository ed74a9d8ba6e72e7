/*
 * Backs the d.3 one archive settings editor. The constructor wraps each configured category in a
 * D3OneDocType child and sets up context menu commands that add or remove children. These edits
 * stay in Children until AcceptChanges copies the categories back into Configuration; until then,
 * IsChanged compares the children against the configuration. Remote queries go through an archive
 * built fresh from the current settings. GetRemoteCategories caches their result per host under a
 * lock, while the test command runs the same query on a background task behind a dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Telrovik.Archives.D3One;
using Telrovik.Umberto.Common;

namespace Telrovik.Umberto.Archive
{
    /// <summary>
    /// View model for the d.3 one archive settings; child nodes wrap the configured categories and
    /// are written back into the configuration only by AcceptChanges.
    /// </summary>
    [DisplayName("d.3 one")]
    class D3One : ArchiveBase<D3OneArchiveConfiguration>
    {
        /// <summary>
        /// Holds the last successful load, or null before the first load and after a failure; it is
        /// read and written under remoteCategoriesLockObj.
        /// </summary>
        private IEnumerable<D3OneCategory> remoteCategoriesCache;
        /// <summary>
        /// Host the cache was loaded for; a different Configuration.Host forces a reload.
        /// </summary>
        private string lastHost;
        private readonly object remoteCategoriesLockObj = new object();

        public D3One(D3OneArchiveConfiguration config, string path)
            : base(config, path)
        {
            TestConfigCommand = new RelayCommand(OnTestConfig);

            ContextMenuCommands = new[]
                                      {
                                          new MenuCommand("Neue Belegkategorie", _ => Children = Children.Append(new D3OneDocType(this, new BelegCategory())).ToArray()),
                                          new MenuCommand("Neue Eingangsrechnungskategorie", _ => Children = Children.Append(new D3OneDocType(this, new RechnungCategory())).ToArray()),
                                          new MenuCommand("Neue Rechnungslaufkategorie", _ => Children = Children.Append(new D3OneDocType(this, new RechnungslaufCategory())).ToArray())
                                      };
            ChildContextMenuCommands = new[]
                                       {
                                           new MenuCommand("Löschen", p => Children = Children.Except(new[] { p as LeafNode }).ToArray())
                                       };

            // A null category list yields no children rather than an exception.
            Children = (Configuration.Categories ?? new List<Category>()).Select(c => new D3OneDocType(this, c)).ToArray();
        }

        public ICommand TestConfigCommand { get; }

        private void OnTestConfig(object parameter)
        {
            try
            {
                CancellationTokenSource cts = new CancellationTokenSource();
                // ToArray forces the enumeration inside the task, so the remote access runs on the
                // background thread. The same token source is handed to the dialog.
                Task<D3OneCategory[]> task = Task.Run(() => CurrentArchive.RemoteCategories.ToArray(), cts.Token);
                // When ShowWithTask returns false, the method ends without showing any result
                // dialog.
                if (!Common.TaskDialog.TaskDialog.ShowWithTask("Konfiguration testen", "Verbindung wird hergestellt", null, task, cts))
                    return;
            }
            catch (AggregateException aex)
            {
                // Faults from the task arrive wrapped in an AggregateException, so only the first
                // inner exception's message is shown.
                Common.TaskDialog.TaskDialog.Show("Konfiguration testen", Common.TaskDialog.Icon.Error, "Verbindung fehlgeschlagen", "Der Zugriff auf d.3 one war nicht möglich:" + Environment.NewLine + aex.InnerException.Message);
                return;
            }
            catch (Exception e)
            {
                Common.TaskDialog.TaskDialog.Show("Konfiguration testen", Common.TaskDialog.Icon.Error, "Verbindung fehlgeschlagen", "Der Zugriff auf d.3 one war nicht möglich:" + Environment.NewLine + e.Message);
                return;
            }
            Common.TaskDialog.TaskDialog.Show("Konfiguration testen", Common.TaskDialog.Icon.Information, "Verbindung erfolgreich", "d.3 one kann mit den angegebenen Zugangsdaten erreicht werden.");
        }

        public override bool IsChanged
        {
            get
            {
                // Differing counts mean children were added or deleted; for example, 3 configured
                // categories with one deleted gives 2 against 3, so the result is true. With equal
                // counts, each child and its fields are checked.
                if (!base.IsChanged)
                    if (Children.Count() == (Configuration.Categories?.Count ?? 0))
                        return Children.Cast<D3OneDocType>().Any(c => c.IsChanged || c.Fields.Any(f => f.IsChanged));
                return true;
            }
        }

        public override void AcceptChanges()
        {
            // The configuration is rebuilt from the children before base.AcceptChanges runs.
            // Afterwards, each child's flag is reset so IsChanged reports false.
            Configuration.Categories = Children.Cast<D3OneDocType>().Select(e => e.Category).ToList();
            base.AcceptChanges();
            foreach (D3OneDocType category in Children.Cast<D3OneDocType>())
                category.ResetIsChanged();
        }

        /// <summary>
        /// The categories of the archive; null when they could not be loaded. Loaded again after
        /// the host changed or a failed load.
        /// </summary>
        public IEnumerable<D3OneCategory> GetRemoteCategories()
        {
            // The lock stops concurrent callers from loading at the same time.
            lock (remoteCategoriesLockObj)
                if (remoteCategoriesCache is null || lastHost != Configuration.Host)
                    try
                    {
                        // lastHost is set before loading; if the load throws, the cache is left
                        // null, so the next call tries again.
                        lastHost = Configuration.Host;
                        remoteCategoriesCache = CurrentArchive.RemoteCategories.ToArray();
                    }
                    catch
                    {
                        remoteCategoriesCache = null;
                    }

            // After a failed load, this returns null rather than throwing.
            return remoteCategoriesCache;
        }

        /// <summary>
        /// Built for every access from the current settings, so edits take effect without saving.
        /// </summary>
        private D3OneArchive CurrentArchive => new D3OneArchive(
            new D3OneArchiveConfiguration
            {
                Host = Configuration.Host,
                ApiKey = Configuration.ApiKey,
                Repository = Configuration.Repository,
                SslSkipCertCheck = Configuration.SslSkipCertCheck,
                Categories = Children.Cast<D3OneDocType>().Select(e => e.Category).ToList()
            }, null);
    }
}
