/*
 * Lets XAML map routed commands onto other ICommand instances, such as view-model commands. When
 * the attached collection is set, the element's CommandBindings are cleared and rebuilt with one
 * CommandBinding per entry. The Executed and CanExecute events for each routed command are
 * forwarded to its target command and marked handled.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace Telrovik.Client.Presentation.AttachedCommand
{
    static class RoutedCommandBindings
    {
        public static readonly DependencyProperty CommandBindingsProperty = DependencyProperty.RegisterAttached(
            "CommandBindings", typeof(RoutedCommandBindingCollection),
            typeof(RoutedCommandBindings),
            new PropertyMetadata(null, OnCommandBindingsChanged));

        public static RoutedCommandBindingCollection GetCommandBindings(DependencyObject element)
        {
            // A null element gives null instead of throwing.
            return (RoutedCommandBindingCollection)element?.GetValue(CommandBindingsProperty);
        }

        public static void SetCommandBindings(DependencyObject element, RoutedCommandBindingCollection value)
        {
            element?.SetValue(CommandBindingsProperty, value);
        }

        private static void OnCommandBindingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is UIElement element)
            {
                // Clear also removes any bindings added to the element in other ways, not just
                // those from an earlier collection.
                element.CommandBindings.Clear();
                // The rebuild happens only when the property value is replaced. Items added to the
                // same collection later are not picked up.
                if (e.NewValue is RoutedCommandBindingCollection bindings)
                {
                    foreach (RoutedCommandBinding binding in bindings)
                    {
                        element.CommandBindings.Add(new CommandBinding(binding.RoutedCommand,
                            binding.OnExecute,
                            binding.OnCanExecute));
                    }
                }
            }
        }
    }

    /// <summary>
    /// A non-generic subclass gives XAML a concrete collection type that it can create and fill.
    /// </summary>
    class RoutedCommandBindingCollection : Collection<RoutedCommandBinding>
    {

    }

    class RoutedCommandBinding
    {
        public RoutedCommandBinding(ICommand routedCommand, ICommand targetCommand)
        {
            // Both commands are required. The constructor throws ArgumentNullException for either
            // one.
            RoutedCommand = routedCommand ?? throw new ArgumentNullException(nameof(routedCommand));
            TargetCommand = targetCommand ?? throw new ArgumentNullException(nameof(targetCommand));
        }

        public ICommand RoutedCommand { get; }

        public ICommand TargetCommand { get; }

        public void OnExecute(object sender, ExecutedRoutedEventArgs args)
        {
            TargetCommand?.Execute(args.Parameter);
            // Marking the event handled stops the routed command from bubbling further once this
            // element has answered it.
            args.Handled = true;
        }

        public void OnCanExecute(object sender, CanExecuteRoutedEventArgs args)
        {
            // CanExecute forwards the routed command's parameter to the target. A null answer
            // falls back to false.
            args.CanExecute = TargetCommand?.CanExecute(args.Parameter) ?? false;
            args.Handled = true;
        }
    }
}
