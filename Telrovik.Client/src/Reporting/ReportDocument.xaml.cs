/*
 * Hosts a Crystal Reports viewer in a printable user control and adds fit-to-width, full-page,
 * zoom box and zoom slider controls to the viewer's own toolbar while constructing. Loaded then
 * hands the containing window to the viewer. A zoom typed into the box is applied on Enter and
 * announced by raising the viewer's non-public ViewZoom event through reflection, while other
 * keystrokes are filtered by its non-public IsTextAllowed method.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Telrovik.Client.Presentation.Print;
using Telrovik.Client.Presentation.Windows;
using SAPBusinessObjects.WPF.Viewer;

namespace Telrovik.Client.Reporting
{
    public partial class ReportDocument : Presentation.Windows.UserControl, ICanPrint
    {
        /// <summary>
        /// Backing field of the viewer's ViewZoom event, read later as a delegate so the event can
        /// be raised from outside the viewer.
        /// </summary>
        private static readonly FieldInfo raiseViewZoomFieldInfo = typeof(CrystalReportsViewer).GetField(
            "ViewZoom",
            BindingFlags.NonPublic | BindingFlags.Instance);

        private static readonly MethodInfo isTextAllowMethodInfo = typeof(CrystalReportsViewer).GetMethod(
            "IsTextAllowed",
            BindingFlags.NonPublic | BindingFlags.Instance);

        public ReportDocument()
        {
            this.InitializeComponent();

            this.AddZoomToToolBar();
            this.Loaded += this.ReportDocument_Loaded;
        }

        private void ReportDocument_Loaded(object sender, RoutedEventArgs e)
        {
            // Set on Loaded, when the control is inside a window that GetWindow can find.
            ReportHost.Owner = Window.GetWindow(this);
        }

        public void Print()
        {
            this.ReportHost.ViewerCore.PrintReport();
        }

        private void AddZoomToToolBar()
        {
            ToolBar tb = (ToolBar)ReportHost.FindName("mainToolbar");

            // Reusing the copy button's template makes the new buttons, whose Content is an image
            // path, render like the viewer's built-in ones.
            DataTemplate iconTemplate = ((Button)tb.FindName("btnCopy")).ContentTemplate;

            Button btnFitToWidth = new Button()
            {
                Content = "Images/fit_to_width.gif",
                ContentTemplate = iconTemplate,
                Command = Commands.FitToWidthCommand,
                CommandTarget = ReportHost.ViewerCore,
                ToolTip = "An Breite anpassen"
            };

            Button btnFullpage = new Button()
            {
                Content = "Images/full_page.gif",
                ContentTemplate = iconTemplate,
                Command = Commands.FullPageCommand,
                CommandTarget = ReportHost.ViewerCore,
                ToolTip = "Ganze Seite"
            };

            TextBox customZoomBox = new TextBox()
            {
                MaxLines = 1,
                Width = 40
            };

            // Shows the Value of the element named zoomSlider through the viewer's
            // zoomValueConverter; typed input is handled separately in CustomZoomPreviewText.
            customZoomBox.SetBinding(TextBox.TextProperty, new Binding()
            {
                ElementName = "zoomSlider",
                Path = new PropertyPath("Value"),
                Converter = (IValueConverter)ReportHost.FindResource("zoomValueConverter")
            });

            customZoomBox.PreviewTextInput += CustomZoomPreviewText;

            Slider zoomSlider = new Slider()
            {
                IsSnapToTickEnabled = true,
                Maximum = 400,
                Minimum = 25,
                VerticalAlignment = VerticalAlignment.Center,
                Width = 100
            };

            zoomSlider.SetBinding(Slider.ValueProperty, new Binding()
            {
                ElementName = "crViewer",
                Path = new PropertyPath("ZoomFactor")
            });

            tb.Items.Add(new Separator());
            tb.Items.Add(btnFitToWidth);
            tb.Items.Add(btnFullpage);
            tb.Items.Add(customZoomBox);
            tb.Items.Add(zoomSlider);
        }

        private void CustomZoomPreviewText(object sender, TextCompositionEventArgs e)
        {
            // Enter arrives as a carriage return and applies the zoom; any other text goes to the
            // filter in the else branch.
            if (sender is TextBox textBox && e.Text == "\r")
            {
                if (ReportHost.ViewerCore == null)
                    return;

                int val = 100;
                try
                {
                    // Text that does not parse, such as "120%", keeps the current zoom: the box
                    // shows it again and no zoom is applied.
                    val = Convert.ToInt32(textBox.Text);
                }
                catch (Exception)
                {
                    textBox.Text = ReportHost.ViewerCore.ZoomFactor + "%";
                    return;
                }

                // Out-of-range values are clamped to the nearest limit and the box is rewritten:
                // typing 10 zooms to 25 and typing 500 zooms to 400. Empty or overlong text throws
                // above and only restores the box.
                if (val < 25 || val > 400)
                {
                    if (val < 25)
                    {
                        ReportHost.ViewerCore.Zoom(25);
                    }
                    else
                    {
                        ReportHost.ViewerCore.Zoom(400);
                    }
                    textBox.Text = ReportHost.ViewerCore.ZoomFactor + "%";
                }
                else
                {
                    ReportHost.ViewerCore.Zoom(val);
                }

                // The typed value is passed unclamped, so entering 500 passes 500 here.
                ZoomEventArgs zoomEventArgs = new ZoomEventArgs(ReportHost.ViewerCore.ZoomFactor, val);
                // Null when nothing subscribes to ViewZoom, in which case no event is raised.
                var handler = (MulticastDelegate)raiseViewZoomFieldInfo.GetValue(ReportHost);
                handler?.DynamicInvoke(ReportHost, zoomEventArgs);
            }
            else
            {
                // Setting Handled blocks the keystroke whenever IsTextAllowed rejects it.
                e.Handled = !(bool)isTextAllowMethodInfo.Invoke(ReportHost, new object[] { e.Text });
            }
        }
    }
}
