/*
 * A dialog view model for the named views of one screen type, kept in an editable copy of the
 * stored list. Rename, delete and import work on that copy. Only the dialog's default action
 * writes the copy back with ViewModelSettingsStore.Replace, and a failed write keeps the edits.
 * SaveSettings is separate and static: it writes one view of a screen to the store straight away.
 * Store failures of the IO, access or invalid-operation kind are shown in an error dialog through
 * Try.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Prompt;
using Telrovik.Client.Presentation.Windows;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Settings.ViewModelSettings
{
    /// <summary>
    /// Manages the saved views of a screen: renames, deletes, imports and exports them; OK keeps
    /// the changes. Also saves the view of an open screen under a name.
    /// </summary>
    [CorrespondingView(typeof(ViewModelSettingsManagerWindow))]
    internal class ViewModelSettingsManager : DialogViewModel
    {
        private const string FileFilter = "Ansichten (*.xml)|*.xml";
        /// <summary>
        /// The full type name of the screen; it is the key in the store, as in SaveSettings.
        /// </summary>
        private readonly string viewModelType;
        private ViewModelSettings selectedSettings;

        public ViewModelSettingsManager(string viewModelType, string screenTitle)
        {
            this.viewModelType = viewModelType;
            ScreenTitle = screenTitle;
            // A copy: nothing changes in the store until DefaultAction runs.
            Settings = new ObservableCollection<ViewModelSettings>(ViewModelSettingsStore.Load(viewModelType));
            // Commands that need a selection are enabled only while one exists, and CommandManager
            // queries them again as the selection changes. Delete only removes the view from this
            // list.
            RenameCommand = new RelayCommand(_ => Rename(), _ => SelectedSettings != null);
            DeleteCommand = new RelayCommand(_ => Settings.Remove(SelectedSettings), _ => SelectedSettings != null);
            ImportCommand = new RelayCommand(_ => Import());
            ExportCommand = new RelayCommand(_ => Export(), _ => SelectedSettings != null);
        }

        public string ScreenTitle { get; }

        public ObservableCollection<ViewModelSettings> Settings { get; }

        public ViewModelSettings SelectedSettings
        {
            get => selectedSettings;
            set
            {
                // Compared by identity, so a distinct object with equal content still counts as a
                // new selection.
                if (ReferenceEquals(selectedSettings, value))
                    return;
                selectedSettings = value;
                OnPropertyChanged();
            }
        }

        public ICommand RenameCommand { get; }

        public ICommand DeleteCommand { get; }

        public ICommand ImportCommand { get; }

        public ICommand ExportCommand { get; }

        /// <summary>
        /// Asks for a name and saves the screen's current view under it; the view is then offered
        /// under the screen's menu entry.
        /// </summary>
        public static void SaveSettings(IHasSettings screen, ViewModel owner)
        {
            string name = AskName("Ansicht speichern", "Die Ansicht wird unter diesem Namen im Hauptmenü unter ihrem Eintrag angeboten.", null, owner);
            if (name == null)
                return;
            // The key is the runtime full type name, the same one
            // ViewModelSettingsTreeMenuItemsProvider<T> uses, so the saved view appears under that
            // screen's menu entry.
            string viewModelType = screen.GetType().FullName;
            // An existing name must be confirmed; any answer but Yes leaves the stored view
            // untouched.
            if (ViewModelSettingsStore.Exists(viewModelType, name) && owner.ShowDialog(new TaskDialog
            {
                Caption = "Ansicht speichern",
                InstructionText = $"Die Ansicht \"{name}\" gibt es schon",
                Text = "Möchten Sie sie ersetzen?",
                StandardButtons = TaskDialogStandardButtons.Yes | TaskDialogStandardButtons.No,
                Icon = TaskDialogStandardIcon.Warning
            }) != TaskDialogResult.Yes)
                return;
            ViewModelSettings settings = screen.GetSettings();
            settings.Name = name;
            settings.ViewModelType = viewModelType;
            Try(owner, "Die Ansicht konnte nicht gespeichert werden", () => ViewModelSettingsStore.Save(settings));
        }

        protected override void DefaultAction(object parameter)
        {
            // Replace writes the whole edited list for this type. base.DefaultAction runs only
            // when that succeeds, so after an error the edits stay in the list.
            if (Try(this, "Die Ansichten konnten nicht gespeichert werden", () => ViewModelSettingsStore.Replace(viewModelType, Settings)))
                base.DefaultAction(parameter);
        }

        private void Rename()
        {
            ViewModelSettings settings = SelectedSettings;
            // settings was taken before the prompt, so the view renamed is the one that was
            // selected when the command ran.
            string name = AskName("Ansicht umbenennen", null, settings.Name, this);
            if (name == null)
                return;
            // Another view of the new name gives way to the renamed one.
            foreach (ViewModelSettings other in Settings.Where(s => s != settings && string.Equals(s.Name, name, StringComparison.CurrentCultureIgnoreCase)).ToArray())
                Settings.Remove(other);
            // The removal above ignores case in the current culture, so renaming to "summe" also
            // drops "Summe"; the renamed view itself is excluded.
            settings.Name = name;
            // Put in again, so the list shows the new name.
            int index = Settings.IndexOf(settings);
            Settings[index] = settings;
            // Selected again so the renamed view stays current after the replacement.
            SelectedSettings = settings;
        }

        private void Import()
        {
            var dialog = new OpenFileDialog { Filter = FileFilter, Multiselect = true };
            if (dialog.ShowDialog(OwnerWindow) != true)
                return;
            // The store receives all chosen files together with the current list. Failures come
            // back per file in Errors and are listed as file name and message.
            ImportResult result = ViewModelSettingsStore.Import(viewModelType, dialog.FileNames, Settings);
            if (result.Errors.Any())
                ShowDialog(new TaskDialog
                {
                    Caption = "Ansichten importieren",
                    InstructionText = "Nicht alle Dateien konnten importiert werden",
                    Text = string.Join(Environment.NewLine, result.Errors.Select(e => $"{Path.GetFileName(e.FileName)}: {e.Exception.Message}")),
                    Icon = TaskDialogStandardIcon.Warning
                });
        }

        private void Export()
        {
            // The suggested file name is the view name with invalid characters removed; for
            // example, "Nord/Süd" gives "NordSüd".
            var dialog = new SaveFileDialog { Filter = FileFilter, FileName = string.Concat(SelectedSettings.Name.Split(Path.GetInvalidFileNameChars())) };
            if (dialog.ShowDialog(OwnerWindow) == true)
                Try(this, "Die Ansicht konnte nicht exportiert werden", () => ViewModelSettingsStore.Export(SelectedSettings, dialog.FileName));
        }

        /// <summary>
        /// The name entered, on one line; null when the dialog was cancelled.
        /// </summary>
        private static string AskName(string caption, string text, string name, ViewModel owner)
        {
            var nameControl = new PromptDialogMultiLineTextBox { Label = "Name:", IsRequired = true, Value = name };
            var dialog = new PromptDialog { Caption = caption, InstructionText = caption, Text = text, ActionText = "OK", Controls = new[] { nameControl } };
            if (dialog.ShowDialog(owner) != true)
                return null;
            // Line breaks typed into the box become single spaces and blank lines vanish:
            // "Kunden\r\n\r\nNord " gives "Kunden Nord".
            return string.Join(" ", nameControl.Value.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)).Trim();
        }

        /// <summary>
        /// Returns true when the action ran without error; exceptions of other types pass through
        /// to the caller.
        /// </summary>
        private static bool Try(ViewModel owner, string instructionText, Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
            {
                owner.ShowDialog(new TaskDialog
                {
                    Caption = "Ansichten",
                    InstructionText = instructionText,
                    Text = ex.Message,
                    Icon = TaskDialogStandardIcon.Error
                });
                return false;
            }
        }
    }
}
