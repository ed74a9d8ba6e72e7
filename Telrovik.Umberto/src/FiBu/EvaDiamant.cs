/*
 * Configuration node for the EVA-Diamant connection that adds a command to test the current
 * settings. The test runs GetKreditor(10) on a background task through an EvaDiamantClient, shows
 * a dialog while it runs, and then reports success or an error message.
 */
using Telrovik.Finance.Common;
using Telrovik.Finance.EvaDiamant;
using Telrovik.Umberto.Common;
using Telrovik.Umberto.Common.TaskDialog;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Telrovik.Umberto.FiBu
{
    [DisplayName("EVA-Diamant")]
    internal class EvaDiamant : FiBuBase<EvaDiamantConfiguration>
    {
        public EvaDiamant(EvaDiamantConfiguration config, string path)
            : base(config, path)
        {
            TestConfigCommand = new RelayCommand(OnTestConfig);
        }

        public ICommand TestConfigCommand { get; }
        private void OnTestConfig(object parameter)
        {
            try
            {
                var cancellationTokenSource = new CancellationTokenSource();
                // The client is built from the live Configuration, so the test uses what is
                // currently entered, even if it has not been saved.
                var task = Task.Run(() => new EvaDiamantClient(Configuration).GetKreditor(10), cancellationTokenSource.Token);
                // When ShowWithTask returns false, no result dialog is shown.
                if (!TaskDialog.ShowWithTask("Konfiguration testen", "Zugriff wird hergestellt", null, task, cancellationTokenSource))
                    return;

                TaskDialog.Show("Konfiguration testen", Icon.Information, "Verbindung erfolgreich", "EVA-Diamant kann mit den angegebenen Zugangsdaten erreicht werden.");
            }
            catch (AggregateException e)
            {
                // A fault wrapped in an AggregateException is reported by its inner exception's
                // message.
                TaskDialog.Show("Konfiguration testen", Icon.Error, "Verbindung fehlgeschlagen", e.InnerException.Message);
            }
            catch (Exception e)
            {
                // For any other exception, the inner exception's message is shown if there is one,
                // and otherwise its own message.
                TaskDialog.Show("Konfiguration testen", Icon.Error, "Verbindung fehlgeschlagen", (e.InnerException ?? e).Message);
            }
        }
    }
}
