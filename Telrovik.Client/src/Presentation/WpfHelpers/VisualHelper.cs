using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Telrovik.Client.Presentation.WpfHelpers
{
    /// <summary>
    /// Extension methods for walking the WPF visual tree up and down.
    /// </summary>
    public static class VisualHelper
    {
        /// <summary>
        /// Enumerates all other visual UI elements of type T in the same nested visual tree
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns>
        /// All UI visual elements of type T found through exploring the visual tree
        /// </returns>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject obj)
            where T: DependencyObject
        {
            // Depth-first, pre-order: a matching element is returned before its own descendants,
            // and matching descendants are still searched below it.
            for(var i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = System.Windows.Media.VisualTreeHelper.GetChild(obj, i);
                if(child != null)
                {
                    if(child is T c)
                        yield return c;
                    foreach(var innerChild in child.FindVisualChildren<T>())
                        yield return innerChild;
                }
            }
        }

        /// <summary>
        /// Finds a parent of an object that meets a predicate
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public static T FindVisualParent<T>(this FrameworkElement obj, Predicate<T> predicate) 
            where T : FrameworkElement
        {
            T parent;
            do
            {
                // There is no null check: if the root is reached without a match, the cast yields
                // null and the next GetParent call throws, and a parent that is a Visual but not a
                // FrameworkElement makes the cast throw.
                obj = (FrameworkElement) System.Windows.Media.VisualTreeHelper.GetParent(obj);
                parent = obj as T;
            } while (parent is null || !predicate(parent));
            return parent;
        }

        /// <summary>
        /// Walks the visual tree upwards until it finds a node of the requested type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="initial"></param>
        /// <returns></returns>
        public static T FindUpVisualTree<T>(this DependencyObject initial) where T : DependencyObject
        {
            DependencyObject current = initial;

            // Returns initial itself when it is already a T; returns null when the root is passed
            // without a match.
            while (current != null && !(current is T))
            {
                current = System.Windows.Media.VisualTreeHelper.GetParent(current);
            }

            return current as T;
        }
    }
}
