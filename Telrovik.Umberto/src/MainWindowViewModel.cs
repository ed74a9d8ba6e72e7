/*
 * View model of the main window: it picks the installation to manage, builds the configuration
 * nodes for it and saves them. The instance is chosen once, from IIS or else the working
 * directory, and the application is shut down if none is found. Items holds the nodes that loaded,
 * and the new-configuration commands swap one FiBu or archive node for a fresh one. Saving writes
 * every changed node, reports all failures together, and recycles the application pool only when
 * every node saved.
 */
using Telrovik.Finance.Common;
using Telrovik.Umberto.Archive;
using Telrovik.Umberto.Common;
using Telrovik.Umberto.Common.TaskDialog;
using Telrovik.Umberto.FiBu;
using Telrovik.Umberto.IIS;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Telrovik.Umberto
{
    internal class MainWindowViewModel : ViewModel, IChangeTracking
    {
        private IEnumerable<RootNode> items;
        /// <summary>
        /// Field initializers run before the constructor body, so the instance, or null once
        /// shutdown has been requested, is already set there.
        /// </summary>
        private readonly AppInstance instance = GetInstance();

        public MainWindowViewModel()
        {
            // Save is enabled only while some node reports changes.
            SaveCommand = new RelayCommand(_ => AcceptChanges(), _ => IsChanged);
            NewFiBuConfigCommand = new RelayCommand(OnNewFiBuConfig);
            NewArchiveConfigCommand = new RelayCommand(OnNewArchiveConfig);

            // With no instance Items stays null, because shutdown has already been requested.
            if (instance == null)
                return;

            // The factories return null when there is no configuration or loading failed, and
            // those entries are dropped. Organisation and Agents are always added.
            Items = new RootNode[]
                {
                    new Organisation(instance.PhysicalPath),
                    FiBuBase.CreateInstanceExistingConfig(instance.PhysicalPath),
                    ArchiveBase.CreateInstanceExistingConfig(instance.PhysicalPath),
                    new Agents(instance.PhysicalPath),
                    NetTcp.CreateInstanceExistingConfig(instance)
                }.Where(n => n != null)
                .ToArray();
        }

        private static AppInstance GetInstance()
        {
            var hadUnauthorizedAccess = false;

            try
            {
                // Enumerating reads the IIS configuration, and failures go to the catch blocks
                // below.
                var instances = IISManager.Instance.Instances.ToArray();
                // A single IIS installation is used without asking.
                if (instances.Length == 1)
                {
                    return instances[0];
                }

                if (instances.Length > 1)
                {
                    // The working-directory installation is added only when its folder differs
                    // from every IIS one. For example, two IIS instances plus a different local
                    // folder give three options.
                    if (IISManager.TryGetLocalInstance(out var localInstance) && instances.All(i => i.PhysicalPath != localInstance.PhysicalPath))
                    {
                        instances = instances.Append(localInstance).ToArray();
                    }

                    // Options are in the same order as instances, so the chosen index maps
                    // straight back.
                    var options = instances.Select(i => i is LocalInstance ? $"Lokale Instanz\nVersion: {i.Version}\nLokal: {i.PhysicalPath}" : $"telroVik {i.Version}\nPfad: {i.Site}{i.Path}\nLokal: {i.PhysicalPath}")
                        .ToArray();
                    var index = TaskDialog.ShowSelector("Umberto telroVik", "Es sind mehreren Instanzen vorhanden", "Wählen Sie die Instanz aus, die Sie verwalten möchten:", options);
                    // Dismissing the selector requests shutdown with exit code 2.
                    if (index == null)
                    {
                        Application.Current.Shutdown(2);
                        return null;
                    }

                    return instances[index.Value];
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Access errors are remembered so the final message can suggest elevated rights.
                // Other errors are ignored and fall through to the local check.
                hadUnauthorizedAccess = true;
            }
            catch
            {
            }

            // Reached when IIS listed no matching instance or could not be read; the working
            // directory is the fallback.
            if (IISManager.TryGetLocalInstance(out var instance))
            {
                return instance;
            }

            var errorMessage = "Das Programm wird beendet.";
            if (hadUnauthorizedAccess)
            {
                errorMessage += Environment.NewLine + "Auf die IIS-Konfiguration konnte nicht zugegriffen werden. Sie müssen das Programm ggf. mit erhöhten Rechten starten.";
            }

            TaskDialog.Show("Umberto telroVik", Icon.Error, "Es konnte keine Version von telroVik auf diesem System gefunden werden", errorMessage);

            // Code keeps running after Shutdown is requested, so null is returned to the field
            // initializer.
            Application.Current.Shutdown(1);

            return null;
        }

        public Version InstanceVersion => instance.Version;

        public IEnumerable<RootNode> Items
        {
            get => items;
            private set
            {
                // Equals on arrays compares references, so each new array raises both
                // notifications. IsChanged is raised too because it is computed from Items.
                if (Equals(items, value)) return;
                items = value;
                OnPropertyChanged(nameof(IsChanged));
                OnPropertyChanged();
            }
        }

        public ICommand SaveCommand { get; }
        public ICommand NewFiBuConfigCommand { get; }

        private void OnNewFiBuConfig(object parameter)
        {
            // Confirmation is asked only when a FiBu node already exists, and any answer other
            // than Yes cancels.
            if (Items.OfType<FiBuBase>().Any() &&
                TaskDialog.Show("FiBu-Konfiguration anlegen", Icon.Warning, "Möchten Sie die bisherige Konfiguration ersetzen?",
                    "Es ist bereits eine FiBu-Konfiguration vorhanden. Wenn Sie eine neue Konfiguration anlegen, wird diese bestehende beim Speichern der Änderungen überschrieben.", Button.Yes | Button.No) != Button.Yes)
                return;
            var config = FiBuBase.CreateInstanceNewConfig(instance.PhysicalPath);
            if (config == null)
                return;

            // The previous node is only dropped from Items; its file on disk is not touched here.
            Items = Items.Where(e => !(e is FiBuBase)).Append(config).ToArray();
        }

        public ICommand NewArchiveConfigCommand { get; }
        private void OnNewArchiveConfig(object parameter)
        {
            // Same check as for FiBu, but for archive nodes.
            if (Items.OfType<ArchiveBase>().Any() &&
                TaskDialog.Show("Archiv-Konfiguration anlegen", Icon.Warning, "Möchten Sie die bisherige Konfiguration ersetzen?",
                    "Es ist bereits eine Archiv-Konfiguration vorhanden. Wenn Sie eine neue Konfiguration anlegen, wird diese bestehende beim Speichern der Änderungen überschrieben.", Button.Yes | Button.No) != Button.Yes)
                return;
            var config = ArchiveBase.CreateInstanceNewConfig(instance.PhysicalPath);
            if (config == null)
                return;

            // Replaces any archive node in Items with the new one.
            Items = Items.Where(e => !(e is ArchiveBase)).Append(config).ToArray();
        }

        public bool IsChanged => Items.Any(i => i.IsChanged);

        public void AcceptChanges()
        {
            // Keyed by node, so each failing node can be listed with its display name.
            var errors = new Dictionary<IChangeTracking, Exception>();

            foreach (var item in Items)
            {
                // Unchanged nodes are skipped, and a failure in one node does not stop the others
                // from saving.
                if (item.IsChanged)
                {
                    try
                    {
                        item.AcceptChanges();
                    }
                    catch (Exception e)
                    {
                        errors.Add(item, e);
                    }
                }
            }

            // With any error, recycling is skipped.
            if (errors.Any())
            {
                var message = "Beim Speichern der folgenden Konfigurationseinheiten kam es zu Fehlern:"
                              + Environment.NewLine
                              + string.Join(Environment.NewLine, errors.Select(e => $"{DisplayNameAttributeAccessor.GetDisplayName(e.Key)}: {e.Value.Message}"));
                TaskDialog.Show("Änderungen speichern", Icon.Error, "Es konnten nicht alle Änderungen gespeichert werden", message);
                return;
            }

            // A LocalInstance has no AppPool, so a local installation is never recycled.
            if (!string.IsNullOrEmpty(instance.AppPool))
            {
                try
                {
                    IISManager.RecycleAppPool(instance.AppPool);
                }
                catch (Exception)
                {
                    // A recycle failure is only a warning, since the changes are already saved.
                    TaskDialog.Show("Änderungen speichern", Icon.Warning, "Die Änderungen wurden erfolgreich gespeichert", "Nach dem Speichern konnte der Anwendungspool konnte jedoch nicht neu gestartet werden. Starten Sie den Anwendungspool selbst über den IIS-Manager neu.");
                }
            }
        }
    }
}
