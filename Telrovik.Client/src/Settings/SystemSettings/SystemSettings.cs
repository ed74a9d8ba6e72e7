/*
 * View model for the system settings dialog. The constructor loads a SystemSettingsDto from the
 * service client, along with the Kostenart and Kostenstelle lists from BaseObjectsProvider. Most
 * fields bind directly to the DTO, but the list of bases, the IstQuartal flag and the
 * Jahresergebnis switch are kept as separate view-model state. Apply copies that state back into
 * the DTO before saving it. OK saves and closes the dialog, while the apply command saves and then
 * reloads from the server. A ValidationFault from the save is shown as a task dialog listing each
 * error.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Windows.Input;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Common;
using Telrovik.BusinessObjects.Controlling.Finanzcontrolling;
using Telrovik.BusinessObjects.Errors;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Common;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.WpfHelpers;
using Telrovik.Client.ServiceClient;
using Telrovik.Shared;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace Telrovik.Client.Settings.SystemSettings
{
    [CorrespondingView(typeof(SystemSettingsWindow))]
    [Presentation.Windows.HelpPage("Systemeinstellungen")]
    class SystemSettings : Presentation.Windows.DialogViewModel
    {
        /// <summary>
        /// The minimum and maximum are read by reflection from the RangeAttribute on
        /// DefaultBuchungPriorität, so the view's limits follow the DTO's validation. This needs
        /// that attribute to be present, and its Minimum and Maximum must be boxed ints for the
        /// casts below to work.
        /// </summary>
        private static readonly RangeAttribute buchungPrioritätRange = typeof(SystemSettingsDto).GetProperty(nameof(SystemSettingsDto.DefaultBuchungPriorität)).GetCustomAttribute<RangeAttribute>();
        public int BuchungPrioritätMinValue { get; } = (int)buchungPrioritätRange.Minimum;
        public int BuchungPrioritätMaxValue { get; } = (int)buchungPrioritätRange.Maximum;

        SystemSettingsDto settings;

        IEnumerable<KostenartListDto> kostenarts;
        IEnumerable<KostenstelleListDto> kostenstelles;

        bool isJahresergebnisEnabled;
        bool istQuartal;
        ObservableCollection<BasisDto> kapazitätenBases;
        /// <summary>
        /// The basis selector starts at type Ist for the current year.
        /// </summary>
        BasisDto selectedBasis = new BasisDto(BasisDto.BasisType.Ist, DateTime.Today.Year);
        /// <summary>
        /// Maps the current month to 1–4 in blocks of three months. May (5) gives (5+2)/3 = 2, and
        /// December gives 14/3 = 4.
        /// </summary>
        byte selectedQuartal = (byte)((DateTime.Today.Month + 2) / 3);

        public SystemSettings()
        {
            ApplyCommand = new RelayCommand(OnApply);
            AddBasisCommand = new RelayCommand((_) => AddBasis());
            RemoveBasisCommand = new RelayCommand(RemoveBasis, (p) => p is BasisDto);
            IsControllingModuleLicensed = GlobalResources.LicensedModules.HasFlag(LicenseModule.Controlling);

            LoadSettings();
        }

        private void LoadSettings()
        {
            Settings = Service.Instance.Client.GetSettings();
            KapazitätenBases = new ObservableCollection<BasisDto>(Settings.PersonalkapazitätenBases);
            // The switch starts on only when both the Kostenart and the Kostenstelle are set.
            // Apply clears both when it is off.
            IsJahresergebnisEnabled = Settings.JahresergebnisKostenart != null && Settings.JahresergebnisKostenstelle != null;
            IstQuartal = Settings.PersonalkapazitätenIstQuartal;

            LoadBaseObjects();
        }

        public SystemSettingsDto Settings
        {
            get { return settings; }
            set
            {
                // ImportTypeNames and SystemYear are derived from Settings, so their change
                // notifications are raised here too.
                if (Equals(settings, value))
                {
                    return;
                }

                settings = value;
                OnPropertyChanged(nameof(ImportTypeNames));
                OnPropertyChanged(nameof(SystemYear));
                OnPropertyChanged(nameof(Settings));
            }
        }

        public IEnumerable<string> ImportTypeNames => Settings.ImportTypes;

        /// <summary>
        /// A new member list is built from the Sex enumeration on each read.
        /// </summary>
        public IEnumerable<EnumerationExtension.EnumerationMember> Sexes => new EnumerationExtension(typeof(Sex)).ProvideValue(null) as IEnumerable<EnumerationExtension.EnumerationMember>;

        /// <summary>
        /// On success the dialog closes with DialogResult true. On a validation fault it stays open
        /// and shows the errors. Any other exception is not caught here.
        /// </summary>
        protected override void DefaultAction(object parameter)
        {
            try
            {
                using (new WaitCursor())
                {
                    Apply();
                    DialogResult = true;
                    CloseAction();
                }
            }
            catch (FaultException<ValidationFault> exception)
            {
                ShowValidationError(exception);
            }
        }

        public ICommand ApplyCommand { get; }

        private void OnApply(object parameter)
        {
            try
            {
                // The dialog stays open. Reloading afterwards replaces Settings and rebuilds
                // KapazitätenBases, so the view shows the state the server stored.
                SafeExecutor.Execute(() =>
                {
                    using (new WaitCursor())
                    {
                        Apply();
                        LoadSettings();
                    }
                });
            }
            catch (FaultException<ValidationFault> ex)
            {
                ShowValidationError(ex);
            }
        }

        private void Apply()
        {
            // View-model state has to be written into the DTO before SaveSettings, or the edited
            // bases and flags would not be sent.
            Settings.PersonalkapazitätenBases = KapazitätenBases.ToArray();
            Settings.PersonalkapazitätenIstQuartal = IstQuartal;

            if (!IsJahresergebnisEnabled)
            {
                Settings.JahresergebnisKostenart = null;
                Settings.JahresergebnisKostenstelle = null;
            }

            Service.Instance.Client.SaveSettings(Settings);
            // This is only reached if SaveSettings did not throw.
            GlobalEventManager.OnServerInfoChanged();
        }

        private void ShowValidationError(FaultException<ValidationFault> ex)
        {
            // Each validation error message goes on its own line, prefixed with a bullet.
            ShowDialog(new TaskDialog
            {
                Caption = "Speichern fehlgeschlagen",
                Icon = TaskDialogStandardIcon.Warning,
                InstructionText = "Die Systemeinstellungen konnten nicht gespeichert werden, da sie fehlerhaft sind",
                Text = "Korrigieren Sie die folgenden Fehler:" + Environment.NewLine + string.Join(Environment.NewLine, ex.Detail.Errors.Select((ValidationError e) => $"● {e.Message}"))
            });
        }

        public IEnumerable<KostenartListDto> Kostenarts
        {
            get { return kostenarts; }
            set
            {
                if (Equals(kostenarts, value))
                {
                    return;
                }

                kostenarts = value;
                OnPropertyChanged(nameof(Kostenarts));
            }
        }

        public IEnumerable<KostenstelleListDto> Kostenstelles
        {
            get { return kostenstelles; }
            set
            {
                if (Equals(kostenstelles, value))
                {
                    return;
                }

                kostenstelles = value;
                OnPropertyChanged(nameof(Kostenstelles));
            }
        }

        private void LoadBaseObjects()
        {
            BaseObjectsProvider.BaseObjects baseObjects = BaseObjectsProvider.Current.GetBaseObjects();

            // OfType keeps only entries of the list DTO type. ToArray then takes a snapshot for
            // binding.
            Kostenarts = baseObjects.Kostenarten.OfType<KostenartListDto>().ToArray();
            Kostenstelles = baseObjects.Kostenstellen.OfType<KostenstelleListDto>().ToArray();
        }

        public bool IsJahresergebnisEnabled
        {
            get { return isJahresergebnisEnabled; }
            set
            {
                if (isJahresergebnisEnabled == value)
                {
                    return;
                }

                isJahresergebnisEnabled = value;
                OnPropertyChanged(nameof(IsJahresergebnisEnabled));
            }
        }

        public bool IstQuartal
        {
            get { return istQuartal; }
            set
            {
                if (istQuartal == value)
                {
                    return;
                }

                istQuartal = value;
                // QuartalSelectionEnabled depends on IstQuartal, so it is notified as well.
                OnPropertyChanged(nameof(QuartalSelectionEnabled));
                OnPropertyChanged(nameof(IstQuartal));
            }
        }

        public ObservableCollection<BasisDto> KapazitätenBases
        {
            get { return kapazitätenBases; }
            private set
            {
                if (Equals(kapazitätenBases, value))
                {
                    return;
                }

                kapazitätenBases = value;
                OnPropertyChanged(nameof(KapazitätenBases));
            }
        }

        public BasisDto SelectedBasis
        {
            get { return selectedBasis; }
            set
            {
                if (selectedBasis == value)
                {
                    return;
                }

                selectedBasis = value;
                // QuartalSelectionEnabled also depends on the selected basis type.
                OnPropertyChanged(nameof(QuartalSelectionEnabled));
                OnPropertyChanged(nameof(SelectedBasis));
            }
        }

        public bool QuartalSelectionEnabled => IstQuartal && SelectedBasis.Type == BasisDto.BasisType.Ist;

        public byte SelectedQuartal
        {
            get { return selectedQuartal; }
            set
            {
                if (selectedQuartal == value)
                {
                    return;
                }

                selectedQuartal = value;
                OnPropertyChanged(nameof(SelectedQuartal));
            }
        }

        public IEnumerable<byte> QuartalSource { get; } = new byte[] { 1, 2, 3, 4 };

        public ICommand AddBasisCommand { get; }

        private void AddBasis()
        {
            // A QuartalBasisDto carrying SelectedQuartal is created only while quarter selection
            // is enabled. Otherwise a plain BasisDto of type and year is created.
            BasisDto newBasis = QuartalSelectionEnabled
                ? new QuartalBasisDto(SelectedBasis.Type, SelectedBasis.Year, SelectedQuartal)
                : new BasisDto(SelectedBasis.Type, SelectedBasis.Year);

            // Duplicates are detected with the == operator of BasisDto, so adding an equal basis a
            // second time leaves the list unchanged.
            if (!KapazitätenBases.Any(e => e == newBasis))
            {
                KapazitätenBases.Add(newBasis);
            }
        }

        public ICommand RemoveBasisCommand { get; }

        private void RemoveBasis(object obj)
        {
            // The command's can-execute check only admits BasisDto parameters, which matches this
            // cast.
            KapazitätenBases.Remove((BasisDto)obj);
        }

        public bool IsControllingModuleLicensed { get; }

        /// <summary>
        /// The stored short year is exposed as the first of January of that year so it can be bound
        /// to a date value.
        /// </summary>
        public DateTime SystemYear
        {
            get
            {
                return new DateTime(Settings.SystemYear, 1, 1);
            }

            set
            {
                // Only the year is kept. A value later in the stored year is not equal to the
                // first of January, so it stores the same year again and still raises the
                // notification.
                if (DateTime.Equals(SystemYear, value))
                {
                    return;
                }

                Settings.SystemYear = (short)value.Year;
                OnPropertyChanged(nameof(SystemYear));
            }
        }
    }
}
