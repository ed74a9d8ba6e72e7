/*
 * Backs the dialog in which a user fills in a report's parameters before the report runs. On
 * creation every parameter is reset to its default and then overwritten by any value
 * ReportParameterStore holds for that report; parameters whose names start with an underscore are
 * hidden from the list. Editing the TermFrom or TermUntil date passes both dates to TermAdjuster
 * and writes back the adjusted other bound. Confirming fills empty optional parameters with
 * defaults, stores the values not set dynamically and closes with DialogResult true, while the
 * reset command deletes the stored values and restores defaults and format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Business.Kostenstelle;
using Telrovik.BusinessObjects.Business.Kostenträger;
using Telrovik.BusinessObjects.Business.Projekt;
using Telrovik.BusinessObjects.Reporting;
using Telrovik.Client.Common;
using static Telrovik.Client.Common.BaseObjectsProvider;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Windows;
using Microsoft.Win32;

namespace Telrovik.Client.Reporting
{
    [HelpPage("Berichtsaufruf")]
    internal class ReportParametersViewModel : DialogViewModel
    {
        /// <summary>
        /// Holds the visible, name-sorted subset of the parameters passed in.
        /// </summary>
        private IEnumerable<ReportParameterDto> _parameters;
        private ReportExportFormatType _format;
        private IEnumerable<KostenartListBaseDto> _kostenarten;
        private IEnumerable<KostenstelleListBaseDto> _kostenstellen;
        private IEnumerable<KostenträgerListBaseDto> _kostenträger;
        private IEnumerable<ProjektListBaseDto> _projekte;

        /// <summary>
        /// Creates a new instance of the <see cref="ReportParametersViewModel"/> class.
        /// </summary>
        /// <param name="report">The <see cref="ReportDto"/> whose parameters the viewmodel shall hold.</param>
        /// <param name="parameters">The parameters to manage.</param>
        public ReportParametersViewModel(ReportDto report, IEnumerable<ReportParameterDto> parameters, BaseObjects baseObjects)
        {
            ReportDto = report;
            // Defaults go first, so parameters without a stored value start from their default and
            // stored values override the rest.
            ResetParameters(parameters);
            UpdateParametersFromConfig(report, parameters);
            // A deferred query, evaluated anew on each enumeration of Parameters.
            Parameters = parameters.Where(p => !p.Name.StartsWith("_")).OrderBy(p => p.Name);

            // Subscribes on every parameter passed in, hidden ones included.
            foreach (var param in parameters)
            {
                param.PropertyChanged += Parameter_PropertyChanged;
            }
            SetDefaultFormat();
            ResetParametersCommand = new RelayCommand(ResetParametersAction);

            // Lookup lists taken from baseObjects and exposed as bindable properties.
            Kostenarten = baseObjects.Kostenarten;
            Kostenstellen = baseObjects.Kostenstellen;
            Kostenträger = baseObjects.Kostenträger;
            Projekte = baseObjects.Projekte;
        }

        /// <summary>
        /// Passes the command parameter's text to Process.Start; the command can always execute.
        /// </summary>
        public ICommand HyperlinkCommand { get; } = new RelayCommand(OpenHyperlink, p => true);

        public override void OnClosed()
        {
            base.OnClosed();
            foreach (var param in Parameters)
            {
                param.PropertyChanged -= Parameter_PropertyChanged;
            }
        }

        /// <summary>
        /// Gets the <see cref="ReportDto"/> whose parameters the viewmodel holds.
        /// </summary>
        public ReportDto ReportDto { get; }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        public IEnumerable<ReportParameterDto> Parameters
        {
            get { return _parameters; }
            set
            {
                // Equals falls back to reference equality unless the sequence type overrides it,
                // so assigning a different instance usually raises PropertyChanged.
                if (Equals(_parameters, value)) return;
                _parameters = value;
                OnPropertyChanged();
            }
        }
        
        public ReportExportFormatType Format
        {
            get { return _format; }
            set
            {
                if (_format == value) return;
                _format = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Lists every enum member, built anew on each read.
        /// </summary>
        public IEnumerable<ReportExportFormatType> FormatValues => Enum.GetValues(typeof(ReportExportFormatType)).Cast<ReportExportFormatType>();

        public ICommand ResetParametersCommand { get; }

        public bool IsCrystalReportsInstalled
        {
            get
            {
                var version = GetCrystalReportsVersion();
                return version != null && version.Major >= 13 && version.Build >= 26;
            }
        }

        private void SetDefaultFormat()
        {
            // PDF when the Crystal Reports check passes, rich text otherwise.
            Format = IsCrystalReportsInstalled
                ? ReportExportFormatType.PortableDocFormat
                : ReportExportFormatType.RichText;
        }

        private static void UpdateParametersFromConfig(ReportDto reportDto, IEnumerable<ReportParameterDto> parameters)
        {
            // Stored entries are matched to parameters by name.
            foreach (var parameterInfo in ReportParameterStore.Instance.GetInfo(reportDto.Name))
            {
                var parameter = parameters.FirstOrDefault(p => p.Name == parameterInfo.Name);

                // Stored entries for names the report no longer has are skipped.
                if (parameter == null)
                    continue;

                try
                {
                    // fails when type of stored value and parameter value mismatch
                    parameter.Object = parameterInfo.Object;
                }
                catch
                {
                    // nothing to do here
                }
            }
        }

        private static void ResetParameters(IEnumerable<ReportParameterDto> parameters)
        {
            foreach (var parameter in parameters)
            {
                parameter.Object = parameter.DefaultValue;
            }
        }

        private Version GetCrystalReportsVersion()
        {
            // Reads the version from HKLM, preferring the value for the process bitness
            // (CRRuntime64Version or CRRuntime32Version) and then CR4VSVersion; a missing key or
            // empty value gives null.
            string crKeyPath = @"SOFTWARE\SAP BusinessObjects\Crystal Reports for .NET Framework 4.0\Crystal Reports";
            var key = Registry.LocalMachine.OpenSubKey(crKeyPath);
            var architecture = Environment.Is64BitProcess ? "64" : "32";
            var versionStr = key?.GetValue($@"CRRuntime{architecture}Version") ?? key?.GetValue("CR4VSVersion");

            if (string.IsNullOrEmpty(versionStr?.ToString()))
                return null;

            // Version parsing throws on text that is not a version string.
            return new Version(versionStr.ToString());
        }

        private static void OpenHyperlink(object obj)
        {
            System.Diagnostics.Process.Start(obj.ToString());
        }

        protected override void DefaultAction(object obj)
        {
            // Runs over the visible Parameters only, so underscore-named ones are neither
            // defaulted nor saved here.
            foreach (var param in Parameters)
            {
                if (param.IsOptional && param.Object == null)
                {
                    param.SetDefault();
                }
            }
            // Only parameters not set dynamically are persisted under the report's name.
            var dynamicParams = Parameters
                .Where(reportParameterDto => !reportParameterDto.IsSetDynamically)
                .Select(reportParameterDto => new ReportParameterStore.ReportParameterInfo
                {
                    Name = reportParameterDto.Name,
                    Object = reportParameterDto.Object
                });

            ReportParameterStore.Instance.SaveReportParameters(ReportDto.Name, dynamicParams);

            DialogResult = true;
            CloseAction();
        }

        private void ResetParametersAction(object obj)
        {
            // Deleting the stored values makes the next opening of this report also start from
            // defaults.
            ReportParameterStore.Instance.RemoveReportParameters(ReportDto.Name);
            ResetParameters(Parameters);
            SetDefaultFormat();
        }

        private void Parameter_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only date parameters react; the handler does not look at which property changed.
            var reportDateParameter = sender as ReportDateParameterDto;

            if (reportDateParameter != null)
            {
                AdjustTerm(reportDateParameter);
            }
        }

        /// <summary>
        /// A change of TermFrom adjusts TermUntil and a change of TermUntil adjusts TermFrom.
        /// </summary>
        private void AdjustTerm(ReportDateParameterDto reportDateParameter)
        {
            if (reportDateParameter.Name == ParameterNameTermFrom)
            {
                AdjustTermUntil(reportDateParameter.Value);
            }
            else if (reportDateParameter.Name == ParameterNameTermUntil)
            {
                AdjustTermFrom(reportDateParameter.Value);
            }
        }

        private void AdjustTermUntil(DateTime termFrom)
        {
            // The cast throws if a parameter named TermUntil is not a date parameter.
            var termUntilParameter = (ReportDateParameterDto)Parameters.FirstOrDefault(p => p.Name == ParameterNameTermUntil);
            if (termUntilParameter == null)
            {
                return;
            }

            var adjustedTermUntil = TermAdjuster.AdjustTermUntilEnsureSameYear(termFrom, termUntilParameter.Value);
            // Skipping an unchanged value ends the chain: the assignment below raises
            // PropertyChanged, which adjusts TermFrom against the new value, and the calls stop
            // once neither side changes.
            if (termUntilParameter.Value == adjustedTermUntil)
            {
                return;
            }

            termUntilParameter.Value = adjustedTermUntil;
        }

        private void AdjustTermFrom(DateTime termUntil)
        {
            var termFromParameter = (ReportDateParameterDto)Parameters.FirstOrDefault(p => p.Name == ParameterNameTermFrom);
            if (termFromParameter == null)
            {
                return;
            }

            // Same as AdjustTermUntil with the roles swapped; the equality check below stops the
            // mutual updates.
            var adjustedTermFrom = TermAdjuster.AdjustTermFromEnsureSameYear(termFromParameter.Value, termUntil);
            if (termFromParameter.Value == adjustedTermFrom)
            {
                return;
            }

            termFromParameter.Value = adjustedTermFrom;
        }

        public IEnumerable<KostenartListBaseDto> Kostenarten { get => _kostenarten; private set { if (Equals(_kostenarten, value)) return; _kostenarten = value;  OnPropertyChanged(); } }
        
        public IEnumerable<KostenstelleListBaseDto> Kostenstellen { get => _kostenstellen; private set { if (Equals(_kostenstellen, value)) return; _kostenstellen = value; OnPropertyChanged(); } }
        
        public IEnumerable<KostenträgerListBaseDto> Kostenträger { get => _kostenträger; private set { if (Equals(_kostenträger, value)) return; _kostenträger = value; OnPropertyChanged(); } }

        public IEnumerable<ProjektListBaseDto> Projekte { get => _projekte; private set { if (Equals(_projekte, value)) return; _projekte = value; OnPropertyChanged(); } }


        /// <summary>
        /// Parameter names that tie the two term dates together in AdjustTerm.
        /// </summary>
        private const string ParameterNameTermFrom = "TermFrom";
        private const string ParameterNameTermUntil = "TermUntil";
    }

    public partial class ReportParameters : DialogWindow
    {
        /// <summary>
        /// InitializeComponent loads the window's XAML.
        /// </summary>
        public ReportParameters()
        {
            InitializeComponent();
        }
    }
}
