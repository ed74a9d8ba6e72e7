using Telrovik.Client.Presentation.Windows;

namespace Telrovik.Client.Business.Base
{
    public partial class ParentSelectorWindow : DialogWindow
    {
        /// <summary>
        /// Plain view; all logic sits in ParentSelector.
        /// </summary>
        public ParentSelectorWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A tree's selection can't be bound; it is pushed into the selector's SelectedItem.
        /// </summary>
        private void ParentTree_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
            DataContext?.GetType().GetProperty("SelectedItem")?.SetValue(DataContext, e.NewValue);
        }
    }
}
