using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Telrovik.Client.Presentation.WpfHelpers
{
    /// <summary>
    /// Builds keyboard shortcuts from a view model's UICommand properties and applies them through
    /// an attached property that replaces a UIElement's InputBindings.
    /// </summary>
    public static class InputBindingHelper
    {
        /// <summary>
        /// Returns the InputBindingCollection of an Object
        /// </summary>
        /// <param name="d">Object</param>
        /// <returns>InputBindingCollection of the object or null</returns>
        public static System.Windows.Input.InputBindingCollection GetInputBindingCollection(DependencyObject d)
        {
            return (System.Windows.Input.InputBindingCollection)d.GetValue(InputBindingCollectionProperty);
        }

        /// <summary>
        /// Sets the InputBindingCollection of an Object
        /// </summary>
        /// <param name="d">Object</param>
        /// <param name="value">InputBindingCollection</param>
        public static void SetInputBindingCollection(DependencyObject d, System.Windows.Input.InputBindingCollection value)
        {
            d.SetValue(InputBindingCollectionProperty, value);
        }

        /// <summary>
        /// Updates the InputBindings of Object d with the collection of the value parameter e.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnInputBindingCollectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var uielement = d as UIElement;
            // Only UIElements carry InputBindings; attaching the property to any other
            // DependencyObject throws when the value changes.
            if(uielement == null)
                throw new InvalidOperationException("DependencyObject has not InputBindings property");
            // Existing bindings are cleared first, so assigning a new collection replaces rather
            // than appends, and assigning null leaves the element with no bindings.
            uielement.InputBindings.Clear();
            if(e.NewValue == null)
                return;
            foreach(System.Windows.Input.InputBinding ib in (System.Windows.Input.InputBindingCollection) e.NewValue)
            {
                uielement.InputBindings.Add(ib);
            }

        }

        /// <summary>
        /// Searches for all Properties of type UICommand of Object obj
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns>IEnumerable of InputBindings</returns>
        public static IEnumerable<System.Windows.Input.InputBinding> GetInputBindingsFromCommandProperties<T>(T obj) where T : INotifyPropertyChanged
        {
            // Reflection uses the static type T, not the runtime type, so command properties
            // declared only on a derived class are not found when T is a base type.
            var props = from p in typeof(T).GetProperties()
                where typeof(UICommand).IsAssignableFrom(p.PropertyType)
                select p;
            foreach(System.Reflection.PropertyInfo pi in props)
            {
                UICommand wrapper = (UICommand) pi.GetValue(obj);
                // Commands without a gesture are skipped, as is a property whose value is null at
                // the time of the call.
                if(wrapper?.Gesture != null)
                {
                    
                    var inputBinding = new System.Windows.Input.InputBinding(wrapper, wrapper.Gesture);
                    
                    // The command is bound by property name so the binding follows later
                    // replacement of the UICommand instance on obj, not just the instance read
                    // above.
                    BindingOperations.SetBinding(inputBinding, System.Windows.Input.InputBinding.CommandProperty,
                        new System.Windows.Data.Binding(pi.Name) {Source = obj});
                    // Key and Modifiers are KeyBinding properties; binding them on a plain
                    // InputBinding only stores the values and does not change which gesture the
                    // binding matches.
                    BindingOperations.SetBinding(inputBinding, System.Windows.Input.KeyBinding.KeyProperty,
                        new System.Windows.Data.Binding(pi.Name + ".Gesture.Key") {Source = obj});
                    BindingOperations.SetBinding(inputBinding, System.Windows.Input.KeyBinding.ModifiersProperty,
                        new System.Windows.Data.Binding(pi.Name + ".Gesture.Modifiers") {Source = obj});
                    // Bindings are produced lazily; each enumeration reads the properties again
                    // and creates new InputBinding objects.
                    yield return inputBinding;
                }
            }
        }

        /// <summary>
        /// Searches for all Properties of type UICommand of object obj and lists all Gesture of the UICommand in a InputBindingCollection.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns>Gesture InputBindingCollection</returns>
        public static System.Windows.Input.InputBindingCollection GetInputBindingCollectionFromCommandProperties<T>(this T obj) where T : ViewModel
        {
            // In the designer no bindings are built, so the view model's commands are never read
            // there and the attached property receives null.
            if(System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                return null;
                return new System.Windows.Input.InputBindingCollection(GetInputBindingsFromCommandProperties(obj).ToList());
        }

        /// <summary>
        /// Attached property holding the InputBindingCollection of an Object
        /// </summary>
        public static readonly DependencyProperty InputBindingCollectionProperty =
            DependencyProperty.RegisterAttached("InputBindingCollection", typeof(System.Windows.Input.InputBindingCollection),
                typeof(InputBindingHelper), new PropertyMetadata(null, OnInputBindingCollectionChanged));
    }
        
}
