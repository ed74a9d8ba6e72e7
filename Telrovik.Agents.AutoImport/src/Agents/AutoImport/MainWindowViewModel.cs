using System;
using System.Windows.Input;
using Telrovik.Agents.AutoImport.Common;
using Telrovik.Agents.AutoImport.Common.TaskScheduler;
using Telrovik.Umberto.Common;

namespace Telrovik.Agents.AutoImport {
	/// <summary>
	/// Edits the settings of the automatic import, registers the scheduled import and runs an
	/// import at once.
	/// </summary>
	public class MainWindowViewModel : ViewModel {
		string log = string.Empty;
		string schedule;

		public MainWindowViewModel() {
			SaveCommand = new RelayCommand(_ => Run(Save));
			ScheduleCommand = new RelayCommand(_ => Run(() => ShowSchedule(ScheduledTask.Register(ImportTime))));
			ImportCommand = new RelayCommand(_ => Import());
			Run(() => ShowSchedule(ScheduledTask.Find()));
		}

		public AutoImportSettings Settings { get; } = AutoImportSettings.Load();

		/// <summary>
		/// A new agent token; it is stored protected on saving, an empty one keeps the stored token.
		/// </summary>
		public string Token { get; set; }

		/// <summary>
		/// A new SMTP password; like Token.
		/// </summary>
		public string MailPassword { get; set; }

		/// <summary>
		/// The time of day of the scheduled import.
		/// </summary>
		public TimeSpan ImportTime { get; set; } = TimeSpan.FromHours(6);

		public string Schedule {
			get => schedule;
			private set { schedule = value; OnPropertyChanged(); }
		}

		public string Log {
			get => log;
			private set { log = value; OnPropertyChanged(); }
		}

		public ICommand SaveCommand { get; }

		public ICommand ScheduleCommand { get; }

		public ICommand ImportCommand { get; }

		void Save() {
			if (!string.IsNullOrEmpty(Token))
				Settings.SetToken(Token);
			if (!string.IsNullOrEmpty(MailPassword))
				Settings.SetMailPassword(MailPassword);
			Settings.Save();
		}

		void ShowSchedule(ITaskInfo task) {
			if (task != null)
				ImportTime = task.Trigger.StartBoundary.TimeOfDay;
			Schedule = task == null ? "Kein geplanter Import eingerichtet." : $"Geplanter Import {task.Trigger}, nächster Lauf {task.NextRunTime:g}";
			OnPropertyChanged(nameof(ImportTime));
		}

		void Run(Action action) {
			try {
				action();
			} catch (Exception e) {
				Log += e.Message + Environment.NewLine;
			}
		}

		async void Import() {
			var progress = new Progress<string>(message => Log += message + Environment.NewLine);
			await Program.Import(Settings, string.IsNullOrEmpty(Token) ? null : Token, progress);
		}
	}
}
