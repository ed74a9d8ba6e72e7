/*
 * Declares an items control for a pie chart that carries a hole size, a caption text and a member
 * path for chart values as dependency properties, so they can be bound and styled; the drawing
 * itself comes from its template.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Telrovik.Client.Business.Controlling.Kapazitäten
{
    public class PieChart : ItemsControl
    {
        /// <summary>
        /// Defaults to 0, which means a full pie with no hole unless set.
        /// </summary>
        public static readonly DependencyProperty HoleSizeProperty =
            DependencyProperty.Register(nameof(HoleSize), typeof(double), typeof(PieChart), new UIPropertyMetadata(0D));

        public double HoleSize
        {
            get { return (double)GetValue(HoleSizeProperty); }
            set { SetValue(HoleSizeProperty, value); }
        }

        /// <summary>
        /// AddOwner reuses TextBlock's Text property identifier and metadata instead of registering
        /// a new one.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
                                    TextBlock.TextProperty.AddOwner(typeof(PieChart));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// No metadata is given, so the path is null until set.
        /// </summary>
        public static readonly DependencyProperty ChartDisplayMemberPathProperty =
                                    DependencyProperty.Register(nameof(ChartDisplayMemberPath), typeof(String), typeof(PieChart));

        public String ChartDisplayMemberPath
        {
            get { return (String)GetValue(ChartDisplayMemberPathProperty); }
            set { SetValue(ChartDisplayMemberPathProperty, value); }
        }

        public PieChart()
        {
        }
    }
}
