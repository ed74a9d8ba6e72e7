/*
 * Declares a user control that stores a text, a size and a maximum font size as dependency
 * properties with plain wrappers and no logic of its own.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Telrovik.Client.Presentation.Controls {
    public class TextEllipse : System.Windows.Controls.UserControl {
        /// <summary>
        /// Taken from TextBox through AddOwner, so it keeps TextBox's metadata, including two-way
        /// binding by default.
        /// </summary>
        public static readonly DependencyProperty TextProperty = System.Windows.Controls.TextBox.TextProperty.AddOwner(typeof(TextEllipse));
        public string Text {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        /// <summary>
        /// Registered without metadata, so it defaults to 0.
        /// </summary>
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof(double), typeof(TextEllipse));
        public double Size {
            get { return (double)GetValue(SizeProperty); }
            set { SetValue(SizeProperty, value); }
        }
        public static readonly DependencyProperty MaxFontSizeProperty = DependencyProperty.Register("MaxFontSize", typeof(double), typeof(TextEllipse));
        public double MaxFontSize {
            get { return (double)GetValue(MaxFontSizeProperty); }
            set { SetValue(MaxFontSizeProperty, value); }
        }
    }
}
