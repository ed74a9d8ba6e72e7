using System;
using System.Threading;
using System.Windows.Input;
using Telrovik.Agents.AutoImport.Common;
using Telrovik.Umberto.Common;

namespace Telrovik.Agents.AutoImport
{
    /// <summary>
    /// Edits the settings of the automatic import and runs an import at once.
    /// </summary>
    public class MainWindowViewModel : ViewModel
    {
        private readonly AutoImportSettings settings = AutoImportSettings.Load();
        private string log = string.Empty;

        public MainWindowViewModel()
        {
            SaveCommand = new RelayCommand(_ => Save());
            ImportCommand = new RelayCommand(_ => Import());
        }

        public string ServerUrl
        {
            get => settings.ServerUrl;
            set { settings.ServerUrl = value; OnPropertyChanged(); }
        }

        public string ImportPath
        {
            get => settings.ImportPath;
            set { settings.ImportPath = value; OnPropertyChanged(); }
        }

        public string SuccessPath
        {
            get => settings.SuccessPath;
            set { settings.SuccessPath = value; OnPropertyChanged(); }
        }

        public string ErrorPath
        {
            get => settings.ErrorPath;
            set { settings.ErrorPath = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// A new agent token; it is stored protected on saving, an empty one keeps the stored token.
        /// </summary>
        public string Token { get; set; }

        public string Log
        {
            get => log;
            private set { log = value; OnPropertyChanged(); }
        }

        public ICommand SaveCommand { get; }

        public ICommand ImportCommand { get; }

        private void Save()
        {
            if (!string.IsNullOrEmpty(Token))
                settings.SetToken(Token);
            settings.Save();
        }

        private async void Import()
        {
            var progress = new Progress<string>(message => Log += message + Environment.NewLine);
            try
            {
                await new Importer(settings, string.IsNullOrEmpty(Token) ? null : Token).Run(progress, CancellationToken.None);
            }
            catch (Exception e)
            {
                Log += e.Message + Environment.NewLine;
            }
        }
    }
}
