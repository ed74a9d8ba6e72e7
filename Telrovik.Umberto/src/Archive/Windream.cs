/*
 * Configures a Windream archive as a tree node whose children are document type nodes. The
 * constructor builds those children from the configured document types, the context menu commands
 * append or remove nodes, and AcceptChanges writes the children back into the configuration and
 * checks them. Remote document type descriptions come from a fresh archive client built from the
 * current server name and identity. GetRemoteDocTypes caches them until the server name changes,
 * and the test command runs the same fetch in the background behind a dialog.
 */
using Fasterflect;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Telrovik.Archives.Windream;
using Telrovik.Umberto.Common;

namespace Telrovik.Umberto.Archive
{
    [DisplayName("Windream")]
    class Windream : ArchiveBase<WindreamArchiveConfiguration>
    {
        private bool useIdentity;
        /// <summary>
        /// Server name the cache was loaded for; a different current name forces a reload.
        /// </summary>
        private string lastArchiveServerName;
        private ILookup<string, AttributeDescription> remoteDocTypesCache;
        private readonly object remoteDocTypesLockObj = new object();

        public Windream(WindreamArchiveConfiguration config, string path)
            : base(config, path)
        {
            TestConfigCommand = new RelayCommand(OnTestConfig);

            // Each menu command replaces Children with a new array holding the old nodes plus one
            // new node with an empty document type.
            ContextMenuCommands = new[]
                                      {
                                          new MenuCommand("Neue Belegart", _ => Children = Children.Append(new WindreamDocTypeBeleg(this, new WindreamBelegDocumentType())).ToArray()),
                                          new MenuCommand("Neue Eingangsrechnungsart", _ => Children = Children.Append(new WindreamDocTypeBeleg(this, new WindreamRechnungDocumentType())).ToArray()),
                                          new MenuCommand("Neue Rechnungslaufart", _ => Children = Children.Append(new WindreamDocTypeRechnungslauf(this, new WindreamRechnungslaufDocumentType())).ToArray())
                                      };
            ChildContextMenuCommands = new[]
                                       {
                                           new MenuCommand("Löschen", OnDeleteDocType)
                                       };

            // UserIdentity is kept even while UseIdentity is off, so credentials entered earlier
            // come back when it is switched on again.
            UserIdentity = Configuration.Identity ?? new WindreamArchiveConfiguration.UserIdentity();
            // The field starts false, so only a configured identity runs the setter, which stores
            // that same UserIdentity object back into the configuration.
            UseIdentity = Configuration.Identity != null;
            Children = PrepareChildren(Configuration.DocumentTypes).ToArray();
        }

        public ICommand TestConfigCommand { get; }

        [SuppressMessage("ReSharper", "NonLocalizedString")]
        private void OnTestConfig(object parameter)
        {
            try
            {
                CancellationTokenSource cts = new CancellationTokenSource();
                // Task.Run observes the token only before the delegate starts, so a fetch already
                // running is not interrupted by it.
                Task<ILookup<string, AttributeDescription>> task = Task.Run(() => CurrentArchive.DocumentTypeDescriptions, cts.Token);
                if (!Common.TaskDialog.TaskDialog.ShowWithTask("Konfiguration testen", "Verbindung wird hergestellt", null, task, cts))
                    return;
            }
            catch (AggregateException aex)
            {
                // A failure of the task arrives wrapped in AggregateException, so the inner
                // exception's message is the one shown.
                Common.TaskDialog.TaskDialog.Show("Konfiguration testen", Common.TaskDialog.Icon.Error, "Verbindung fehlgeschlagen", "Der Zugriff auf Windream war nicht möglich:" + Environment.NewLine + aex.InnerException.Message);
                return;
            }
            catch (Exception e)
            {
                Common.TaskDialog.TaskDialog.Show("Konfiguration testen", Common.TaskDialog.Icon.Error, "Verbindung fehlgeschlagen", "Der Zugriff auf Windream war nicht möglich:" + Environment.NewLine + e.Message);
                return;
            }
            Common.TaskDialog.TaskDialog.Show("Konfiguration testen", Common.TaskDialog.Icon.Information, "Verbindung erfolgreich", "Windream kann mit den angegebenen Zugangsdaten erreicht werden.");
        }

        private void OnDeleteDocType(object parameter)
        {
            if (parameter is LeafNode node)
                Children = Children.Except(new[] { node }).ToArray();
        }

        private IEnumerable<WindreamDocTypeBase> PrepareChildren(List<WindreamDocumentType> docTypes)
        {
            // A null list yields no children, and document types matching neither case below are
            // skipped.
            if (docTypes is null)
                yield break;

            foreach (WindreamDocumentType dt in docTypes)
                switch (dt)
                {
                    case WindreamBelegDocumentType beleg:
                        yield return new WindreamDocTypeBeleg(this, beleg);
                        break;
                    case WindreamRechnungslaufDocumentType lauf:
                        yield return new WindreamDocTypeRechnungslauf(this, lauf);
                        break;
                }
        }

        public override bool IsChanged
        {
            get
            {
                // Reports a change when the base does, or when the child count differs from the
                // configured count (a null list counts as 0), e.g. after a node is added or
                // deleted. Otherwise it asks each child and each of its fields.
                if (!base.IsChanged)
                    if (Children.Count() == (Configuration.DocumentTypes?.Count() ?? 0))
                        return (Children.Cast<WindreamDocTypeBase>()).Any(c => c.IsChanged || c.Fields.Any(f => f.IsChanged));
                return true;
            }
        }

        public override void AcceptChanges()
        {
            // The configuration list is replaced before validation, so when a check below throws,
            // the new list stays in the configuration while base.AcceptChanges and the flag resets
            // are skipped.
            Configuration.DocumentTypes = Children.Cast<WindreamDocTypeBase>().Select(e => e.DocumentType).ToList();

            List<WindreamDocumentType> docTypesWithoutFields = Configuration.DocumentTypes.Where(e => !e.Fields.Any()).ToList();
            if (docTypesWithoutFields.Any())
                throw new InvalidOperationException("Für folgende Dokumentarten wurden keine Felder konfiguriert: " + string.Join(", ", docTypesWithoutFields.Select(e => e.Name)));
            // At most one WindreamRechnungDocumentType and one WindreamRechnungslaufDocumentType
            // may be configured; OfType also counts subclasses.
            if (Configuration.DocumentTypes.OfType<WindreamRechnungDocumentType>().Count() > 1)
                throw new InvalidOperationException("Es sind mehrere Dokumentenarten für Rechnungen konfiguriert.");
            if (Configuration.DocumentTypes.OfType<WindreamRechnungslaufDocumentType>().Count() > 1)
                throw new InvalidOperationException("Es sind mehrere Dokumentenarten für Rechnungsläufe konfiguriert.");

            base.AcceptChanges();
            foreach (WindreamDocTypeBase dt in Children.Cast<WindreamDocTypeBase>())
                dt.ResetIsChanged();
        }

        public string EscapeChar
        {
            get { return Configuration.EscapeChar.ToString(); }
            set
            {
                if (string.Equals(EscapeChar, value, StringComparison.Ordinal))
                    return;
                // Only the first character is kept, e.g. "ab" stores 'a', while null or empty
                // stores '\0'.
                Configuration.EscapeChar = string.IsNullOrEmpty(value) ? '\0' : value.First();
                OnPropertyChanged();
            }
        }

        public WindreamArchiveConfiguration.UserIdentity UserIdentity { get; }

        public bool UseIdentity
        {
            get { return useIdentity; }
            set
            {
                if (useIdentity == value)
                    return;
                useIdentity = value;
                OnUseIdentityChanged();
                OnPropertyChanged();
            }
        }

        private void OnUseIdentityChanged()
        {
            // Configuration.Identity then refers to the UserIdentity instance itself, so later
            // edits of its properties reach the configuration without another assignment.
            if (UseIdentity)
                Configuration.Identity = UserIdentity;
            else
                Configuration.Identity = null;
        }

        public ILookup<string, AttributeDescription> GetRemoteDocTypes()
        {
            // Double-checked: the unlocked test skips the lock once a cache for the current server
            // exists, and the test is repeated inside the lock so concurrent callers load only
            // once.
            if (HasToLoad())
                lock (remoteDocTypesLockObj)
                    if (HasToLoad())
                        try
                        {
                            // The server name is recorded before loading; on failure the cache is
                            // null, so HasToLoad stays true and the next call retries.
                            lastArchiveServerName = Configuration.ServerName;
                            remoteDocTypesCache = CurrentArchive.DocumentTypeDescriptions;
                        }
                        catch
                        {
                            remoteDocTypesCache = null;
                        }

            return remoteDocTypesCache;

            bool HasToLoad() => remoteDocTypesCache is null || lastArchiveServerName != Configuration.ServerName;
        }

        /// <summary>
        /// Creates a new client on every access, copying only ServerName and Identity from the
        /// configuration.
        /// </summary>
        private WindreamArchive CurrentArchive => new WindreamArchive(
            new WindreamArchiveConfiguration
            {
                ServerName = Configuration.ServerName,
                Identity = Configuration.Identity
            }, null);
    }
}
