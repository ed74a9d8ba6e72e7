namespace Telrovik.Client.Business.Rechnung.Workflow.DiagramDesigner
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using Telrovik.Client.Presentation;

    /// <summary>
    /// Represents a Connection between two DesignerItem objects.
    /// </summary>
    public class Connection : Control, ISelectable, INotifyPropertyChanged
    {
        /// <summary>
        /// Property definition for the <see cref="Text"/> property.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text",
            typeof(string),
            typeof(Connection),
            new PropertyMetadata(null));

        /// <summary>
        /// Property definition for the <see cref="IsSelected" /> property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(
                "IsSelected",
                typeof(bool),
                typeof(Connection),
                new FrameworkPropertyMetadata(false, IsSelectedChanged));

        private Adorner connectionAdorner;
        private Connector source;
        private Connector sink;
        private PathGeometry pathGeometry;
        private Point anchorPositionSource;
        private double anchorAngleSource;
        private Point anchorPositionSink;
        private double anchorAngleSink;
        private ArrowSymbol sinkArrowSymbol = ArrowSymbol.Arrow;
        private ArrowSymbol sourceArrowSymbol;
        private Point labelPosition;
        private DoubleCollection strokeDashArray;
        private bool reconnect;

        /// <summary>
        /// Initializes a new instance of the <see cref="Connection"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="sink">The sink.</param>
        public Connection(Connector source, Connector sink)
        {
            // Each setter registers the line with its connector and hooks position changes. The
            // path is first built when the second end is set, because UpdatePathGeometry needs
            // both ends.
            this.Source = source;
            this.Sink = sink;

            // Unloaded drops the connector handlers and Loaded restores them, so a line out of the
            // visual tree stops rerouting until it is loaded again.
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        /// <param name="eventArgs">A PropertyChangedEventArgs which contains the property's name.</param>
        [global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCode]
        protected void OnPropertyChanged(global::System.ComponentModel.PropertyChangedEventArgs eventArgs)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }

        /// <summary>
        /// Gets or sets the Source of the Connection.
        /// </summary>
        public Connector Source
        {
            get => this.source;

            set
            {
                if (this.source != value)
                {
                    // The old connector is released first. Otherwise it would keep this line in
                    // its Connections and keep rerouting it.
                    if (this.source != null)
                    {
                        this.source.PropertyChanged -= this.OnConnectorPositionChanged;
                        this.source.Connections.Remove(this);
                    }

                    this.source = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Source)));

                    if (this.source != null)
                    {
                        this.source.Connections.Add(this);
                        this.source.PropertyChanged += this.OnConnectorPositionChanged;
                    }

                    // This does nothing while the other end is still null.
                    this.UpdatePathGeometry();
                }
            }
        }

        /// <summary>
        /// Gets or sets the Sink of the Connection.
        /// </summary>
        public Connector Sink
        {
            get => this.sink;

            set
            {
                if (this.sink != value)
                {
                    // This mirrors Source: the old sink gives up the line and its handler before
                    // the new one takes them.
                    if (this.sink != null)
                    {
                        this.sink.PropertyChanged -= this.OnConnectorPositionChanged;
                        this.sink.Connections.Remove(this);
                    }

                    this.sink = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Sink)));

                    if (this.sink != null)
                    {
                        this.sink.Connections.Add(this);
                        this.sink.PropertyChanged += this.OnConnectorPositionChanged;
                    }

                    this.UpdatePathGeometry();
                }
            }
        }

        /// <summary>
        /// Gets or sets the path geometry.
        /// </summary>
        public PathGeometry PathGeometry
        {
            get => this.pathGeometry;

            set
            {
                if (this.pathGeometry != value)
                {
                    this.pathGeometry = value;
                    this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.PathGeometry)));
                    // Every new geometry recomputes the anchors and the label position, so they
                    // always match the path.
                    this.UpdateAnchorPosition();

                    this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("PathGeometry"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the start point of the connection.
        /// </summary>
        public Point AnchorPositionSource
        {
            get => this.anchorPositionSource;

            set
            {
                if (Point.Equals(this.anchorPositionSource, value))
                {
                    return;
                }

                this.anchorPositionSource = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.AnchorPositionSource)));
            }
        }

        /// <summary>
        /// Gets or sets the angle of the tangent at the start point of the connection.
        /// </summary>
        public double AnchorAngleSource
        {
            get => this.anchorAngleSource;

            set
            {
                if (this.anchorAngleSource == value)
                {
                    return;
                }

                this.anchorAngleSource = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.AnchorAngleSource)));
            }
        }

        /// <summary>
        /// Gets or sets the end point of the connection.
        /// </summary>
        public Point AnchorPositionSink
        {
            get => this.anchorPositionSink;

            set
            {
                if (Point.Equals(this.anchorPositionSink, value))
                {
                    return;
                }

                this.anchorPositionSink = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.AnchorPositionSink)));
            }
        }

        /// <summary>
        /// Gets or sets the angle of the tangent at the end point of the connection.
        /// </summary>
        public double AnchorAngleSink
        {
            get => this.anchorAngleSink;

            set
            {
                if (this.anchorAngleSink == value)
                {
                    return;
                }

                this.anchorAngleSink = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.AnchorAngleSink)));
            }
        }

        /// <summary>
        /// Gets or sets the shape of the source arrow symbol.
        /// </summary>
        public ArrowSymbol SourceArrowSymbol
        {
            get => this.sourceArrowSymbol;

            set
            {
                if (this.sourceArrowSymbol == value)
                {
                    return;
                }

                this.sourceArrowSymbol = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.SourceArrowSymbol)));
            }
        }

        /// <summary>
        /// Gets or sets the shape of the sink arrow symbol.
        /// </summary>
        public ArrowSymbol SinkArrowSymbol
        {
            get => this.sinkArrowSymbol;

            set
            {
                if (this.sinkArrowSymbol == value)
                {
                    return;
                }

                this.sinkArrowSymbol = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.SinkArrowSymbol)));
            }
        }

        /// <summary>
        /// Gets or sets the text that is displayed in the center of the connection visual.
        /// </summary>
        public string Text
        {
            get => (string)this.GetValue(TextProperty);

            set
            {
                // Only this setter raises PropertyChanged. A binding or a direct SetValue on
                // TextProperty changes the value without it.
                if (string.Equals(this.Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.SetValue(TextProperty, value);
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.Text)));
            }
        }

        /// <summary>
        /// Gets or sets the position of the label.
        /// </summary>
        public Point LabelPosition
        {
            get => this.labelPosition;

            set
            {
                if (Point.Equals(this.labelPosition, value))
                {
                    return;
                }

                this.labelPosition = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.LabelPosition)));
            }
        }

        /// <summary>
        /// Gets or sets a collection of Double values that indicates the pattern of dashes and gaps that is used to outline the connection.
        /// </summary>
        public DoubleCollection StrokeDashArray
        {
            get => this.strokeDashArray;

            set
            {
                if (Equals(this.strokeDashArray, value))
                {
                    return;
                }

                this.strokeDashArray = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.StrokeDashArray)));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the connection is selected.
        /// </summary>
        public bool IsSelected
        {
            get => (bool)this.GetValue(IsSelectedProperty);

            set
            {
                if (this.IsSelected == value)
                {
                    return;
                }

                // SetValue runs IsSelectedChanged, which updates the adorner and SelectedValues
                // before PropertyChanged is raised. Setting IsSelectedProperty directly still runs
                // that callback but raises no PropertyChanged.
                this.SetValue(IsSelectedProperty, value);
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(this.IsSelected)));
            }
        }

        /// <summary>
        /// IsSelectedProperty property changed handler.
        /// </summary>
        /// <param name="obj">Connection that changed its IsSelected.</param>
        /// <param name="e">Event arguments.</param>
        private static void IsSelectedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Keeps the adorner and the canvas's SelectedValues in step with IsSelected.
            // SelectedValues changes only when the direct visual parent is a DesignerCanvas and
            // the DataContext is a ViewModel; otherwise only the adorner changes.
            if (obj is Connection connection)
            {
                if ((bool)e.NewValue)
                {
                    connection.ShowAdorner();
                }
                else
                {
                    connection.HideAdorner();
                }

                if (VisualTreeHelper.GetParent(connection) is DesignerCanvas designer
                    && connection.DataContext is ViewModel viewModel)
                {
                    if ((bool)e.NewValue)
                    {
                        designer.SelectedValues.Add(viewModel);
                    }
                    else
                    {
                        _ = designer.SelectedValues.Remove(viewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the MouseDown event of the Connection control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            // Clicks change the selection only when the direct visual parent is the
            // DesignerCanvas.
            if (VisualTreeHelper.GetParent(this) is DesignerCanvas designer)
            {
                // Shift or Ctrl toggles this line in or out of the selection and leaves the other
                // items alone.
                if ((Keyboard.Modifiers & (ModifierKeys.Shift | ModifierKeys.Control)) != 0)
                {
                    if (this.IsSelected)
                    {
                        this.IsSelected = false;
                        _ = designer.SelectedItems.Remove(this);
                    }
                    else
                    {
                        this.IsSelected = true;
                        _ = designer.SelectedItems.Add(this);
                    }
                }
                else
                {
                    // A plain click on an unselected line replaces the selection. On a line that
                    // is already selected, it keeps the whole group.
                    if (!this.IsSelected)
                    {
                        foreach (ISelectable item in designer.SelectedItems)
                        {
                            // Clearing each flag runs that item's IsSelectedChanged, which hides
                            // its adorner and drops its view model from SelectedValues. Clearing
                            // SelectedItems alone would not do this.
                            item.IsSelected = false;
                        }

                        designer.SelectedItems.Clear();
                        this.IsSelected = true;
                        _ = designer.SelectedItems.Add(this);
                    }
                }
            }

            // The event stays unhandled so it keeps routing to the canvas and other handlers.
            _ = e.Handled = false;
        }

        /// <summary>
        /// Handles the PositionChanged event of the connector objects.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void OnConnectorPositionChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to the connector's Position reroutes the line; other connector
            // properties are ignored.
            if (e.PropertyName.Equals("Position"))
            {
                this.UpdatePathGeometry();
            }
        }

        /// <summary>
        /// Calculates the PathGeometry of the connection.
        /// </summary>
        private void UpdatePathGeometry()
        {
            if (this.Source != null && this.Sink != null)
            {
                PathGeometry geometry = new();

                // An empty point list keeps the previous geometry. Otherwise the first point
                // starts the figure and the rest form one polyline; four points give a start point
                // and a three-point segment.
                List<Point> points = PathFinder.GetConnectionLine(this.Source.GetInfo(), this.Sink.GetInfo(), true);
                if (points.Count > 0)
                {
                    PathFigure figure = new() { StartPoint = points[0] };
                    points.Remove(points[0]);
                    figure.Segments.Add(new PolyLineSegment(points, true));
                    geometry.Figures.Add(figure);
                    this.PathGeometry = geometry;
                }
            }
        }

        /// <summary>
        /// Calculates position and angle of the path at its start and its end point.
        /// </summary>
        private void UpdateAnchorPosition()
        {
            // Samples the path at its start, end and midpoint. The midpoint becomes the label
            // position.
            this.PathGeometry.GetPointAtFractionLength(0, out Point location, out Point tangent);
            this.PathGeometry.GetPointAtFractionLength(1, out Point location2, out Point tangent2);
            this.PathGeometry.GetPointAtFractionLength(0.5, out Point labelLocation, out _);

            // Angles are in degrees. The source uses the reversed tangent so its arrow points back
            // out of the path. A path leaving straight down, tangent (0,1), gives -90 at the
            // source; one arriving straight down gives 90 at the sink.
            this.AnchorAngleSource = Math.Atan2(-tangent.Y, -tangent.X) * (180 / Math.PI);
            this.AnchorAngleSink = Math.Atan2(tangent2.Y, tangent2.X) * (180 / Math.PI);

            // Each anchor sits five tangent lengths beyond its end: a start at (100,200) with
            // tangent (0,1) moves to (100,195).
            location.Offset(-tangent.X * 5, -tangent.Y * 5);
            location2.Offset(tangent2.X * 5, tangent2.Y * 5);
            this.AnchorPositionSource = location;
            this.AnchorPositionSink = location2;

            this.LabelPosition = labelLocation;
        }

        /// <summary>
        /// Adds the Connection Adorner to the designer surface and makes it visible.
        /// </summary>
        private void ShowAdorner()
        {
            // The adorner is created on first selection. If there is no adorner layer yet, nothing
            // is shown and the next selection tries again.
            if (this.connectionAdorner == null)
            {
                DesignerCanvas designer = VisualTreeHelper.GetParent(this) as DesignerCanvas;
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(designer);
                if (layer != null)
                {
                    this.connectionAdorner = new ConnectionAdorner(designer, this);
                    layer.Add(this.connectionAdorner);
                }
            }

            if (this.connectionAdorner != null)
            {
                this.connectionAdorner.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Makes the Connection Adorner invisible.
        /// </summary>
        internal void HideAdorner()
        {
            if (this.connectionAdorner != null)
            {
                // The adorner is hidden, not removed, so the next selection reuses it. Only
                // OnUnloaded takes it off the layer.
                this.connectionAdorner.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Invoked when the Connection's Loaded event fires.
        /// </summary>
        /// <param name="sender">The sender <see cref="object"/>.</param>
        /// <param name="e">The event's arguments.</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The first Loaded does nothing because the setters already subscribed. After an
            // Unloaded sets reconnect, this adds the handlers back, so a load, unload, load cycle
            // keeps one subscription per connector.
            if (this.source != null && this.sink != null && this.reconnect)
            {
                this.source.PropertyChanged += this.OnConnectorPositionChanged;
                this.sink.PropertyChanged += this.OnConnectorPositionChanged;
                this.reconnect = false;
            }
        }

        /// <summary>
        /// Invoked when the Connection's Unloaded event fires.
        /// </summary>
        /// <param name="sender">The sender <see cref="object"/>.</param>
        /// <param name="e">The event's arguments.</param>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // remove the position change handlers from the source and sink connectors
            this.source.PropertyChanged -= this.OnConnectorPositionChanged;
            this.sink.PropertyChanged -= this.OnConnectorPositionChanged;
            // Tells the next Loaded to resubscribe.
            this.reconnect = true;

            // remove ConnectionAdorner from adornerLayer
            if (this.connectionAdorner != null)
            {
                // The adorner is removed and forgotten here, so a later selection builds a new one
                // on whatever layer is current then.
                DesignerCanvas designer = VisualTreeHelper.GetParent(this) as DesignerCanvas;
                if (designer != null && designer != null)
                {
                    AdornerLayer layer = AdornerLayer.GetAdornerLayer(designer);
                    if (layer != null)
                    {
                        layer.Remove(this.connectionAdorner);
                        this.connectionAdorner = null;
                    }
                }
            }
        }
    }
}
