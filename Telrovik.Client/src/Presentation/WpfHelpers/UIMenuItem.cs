/*
 * Builds a menu item entirely from its Command by binding its own header, icon, shortcut text and
 * check state to command properties, using itself as the binding source. IconContent is computed
 * rather than a dependency property, so the item raises PropertyChanged for it whenever Command
 * changes. Visibility starts bound to hide the item while Command is null.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;
using Telrovik.Client.Presentation.Converter;

namespace Telrovik.Client.Presentation.WpfHelpers
{
    public class UIMenuItem : MenuItem, INotifyPropertyChanged
    {
        /// <summary>
        /// One shared converter serves every instance's gesture binding.
        /// </summary>
        private static readonly KeyGestureConverter keyGestureConverter = new KeyGestureConverter();
        public UIMenuItem()
        {
            SetBinding(HeaderProperty, new Binding("Command.Text"){ Source = this });
            SetBinding(IconProperty, new Binding("IconContent"){ Source = this });
            SetBinding(InputGestureTextProperty, new Binding("Command.Gesture"){ Source = this, Converter = keyGestureConverter });
            // One-way, so clicking the item never writes back to the command.
            SetBinding(IsCheckedProperty, new Binding("Command.IsChecked"){ Source = this, Mode = BindingMode.OneWay });
            SetBinding(VisibilityProperty, new Binding("Command"){ Source = this, Converter = new Converter.QuickConverter("$P != null ? Visibility.Visible : Visibility.Collapsed") });

            Loaded += UIMenuItem_Loaded;
        }

        private void UIMenuItem_Loaded(object sender, RoutedEventArgs e)
        {
            // Clearing the local value removes the visibility binding, so after loading,
            // visibility no longer follows Command.
            ClearValue(VisibilityProperty);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A non-empty ResourceName takes precedence over Icon, and FindResource throws if no
        /// resource has that name.
        /// </summary>
        public object IconContent => (Command as UICommand) is UICommand cmd
                                     ? string.IsNullOrEmpty(cmd.ResourceName)
                                       ? cmd.Icon
                                       : FindResource(cmd.ResourceName)
                                     : default(object);

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Only Command changes refresh the icon; changes to the command's own icon properties
            // are not observed.
            if (e.Property == CommandProperty)
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IconContent)));
        }
    }
}
