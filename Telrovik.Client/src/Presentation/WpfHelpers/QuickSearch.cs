using System;
using System.Windows.Input;

namespace Telrovik.Client.Presentation.WpfHelpers
{
	/// <summary>
	/// A search box of a view: the text typed in filters the view through the filter action; the
	/// search command (with its key gesture) moves the focus into the box.
	/// </summary>
	public class QuickSearch : ViewModel
	{
		private readonly Action<QuickSearch> filter;
		private string searchText;
		private bool isSearchFocused;

		public QuickSearch(Action<QuickSearch> filter, string watermark, KeyGesture gesture)
		{
			this.filter = filter;
			Watermark = watermark;
			SearchCommand = new UICommand("Schnell_suche", "SearchIcon", gesture, _ => FocusSearch());
			ResetCommand = new RelayCommand(_ => SearchText = null, _ => IsSearching);
		}

		public string Watermark { get; }

		public UICommand SearchCommand { get; }

		public ICommand ResetCommand { get; }

		public string SearchText
		{
			get => searchText;
			set
			{
				if (searchText == value)
					return;
				searchText = value;
				OnPropertyChanged(nameof(SearchText));
				OnPropertyChanged(nameof(IsSearching));
				filter?.Invoke(this);
			}
		}

		public bool IsSearching => !string.IsNullOrWhiteSpace(SearchText);

		/// <summary>
		/// True while the search box should have the focus; the view sets the focus when it turns true.
		/// </summary>
		public bool IsSearchFocused
		{
			get => isSearchFocused;
			set
			{
				if (isSearchFocused == value)
					return;
				isSearchFocused = value;
				OnPropertyChanged(nameof(IsSearchFocused));
			}
		}

		public override bool HasErrors => false;

		private void FocusSearch()
		{
			IsSearchFocused = false;
			IsSearchFocused = true;
		}
	}
}
