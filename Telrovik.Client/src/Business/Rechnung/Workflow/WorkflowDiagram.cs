/*
 * Builds a workflow diagram on a designer canvas whenever a WorkflowContainer is attached to it.
 * The change handler clears the canvas and places a start item, one item per Prüfung on a row and
 * column grid centred on its widest row, and an end item. It then links them with one Connection
 * per Beziehung.
 */
namespace Telrovik.Client.Business.Rechnung.Workflow
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Telrovik.Client.Business.Rechnung.Workflow.DiagramDesigner;

    internal static class WorkflowDiagram
    {
        public static readonly DependencyProperty DiagramWorkflowProperty =
                DependencyProperty.RegisterAttached("DiagramWorkflow", typeof(WorkflowContainer), typeof(WorkflowDiagram),
                                        new PropertyMetadata(OnDiagramWorkflowChanged));

        public static WorkflowContainer GetDiagramWorkflow(DesignerCanvas canvas)
        {
            return (WorkflowContainer)canvas.GetValue(DiagramWorkflowProperty);
        }
        public static void SetDiagramWorkflow(DesignerCanvas canvas, WorkflowContainer value)
        {
            canvas.SetValue(DiagramWorkflowProperty, value);
        }

        private const int spacing = 50;

        private static void OnDiagramWorkflowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DesignerCanvas canvas && e.NewValue is WorkflowContainer workflow)
            {
                canvas.Children.Clear();

                StartDesignerItem start = new();

                // Each row's width comes from its highest Column: a top Column of 1 gives
                // GetColumnWidth(2) = 450. Outside items count here too, and Max below throws if
                // Prüfungen is empty.
                Dictionary<int, int> offsets = workflow.Prüfungen.GroupBy(p => p.Row)
                    .ToDictionary(g => g.Key, g => GetColumnWidth(g.Max(p => p.Column) + 1));
                int max = offsets.Max(v => v.Value);
                // With max 450, this gives 50 + 400 / 2 = 250, the x used for the start and end
                // items.
                int centeredOffset = spacing + (max - spacing) / 2;

                canvas.AddDesignerItem(centeredOffset, 25, start);

                Dictionary<int, DesignerItem> lookup = new();

                int outsideCounter = 0;
                foreach (PrüfungViewModel pViewModel in workflow.Prüfungen)
                {
                    int x;
                    int y;

                    if (pViewModel.IsOutside)
                    {
                        x = max + 100;
                        // Outside items stack 100 to the right of the widest row, at y 150, 300
                        // and so on, in list order.
                        y = ++outsideCounter * 150;
                    }
                    else
                    {
                        // A 200-wide row beside a 450-wide one starts at 50 + 125 = 175, and each
                        // further column adds 250.
                        x = spacing + (max - offsets[pViewModel.Row]) / 2 + GetOffset(pViewModel.Column);
                        y = 150 + pViewModel.Row * 150;
                    }

                    // Add throws on a duplicate Id.
                    lookup.Add(pViewModel.Id, canvas.AddDesignerItem(x, y, pViewModel));
                }

                EndDesignerItem end = new();
                // The end item sits 200 below the last row: a highest Row of 2 puts that row at y
                // 450 and the end item at 650.
                canvas.AddDesignerItem(centeredOffset, 200 + (workflow.Prüfungen.Max(p => p.Row) + 1) * 150, end);

                canvas.InvalidateVisual();

                Connector startConnector = start.GetConnector(ConnectorOrientation.Bottom);
                Connector endConnector = end.GetConnector(ConnectorOrientation.Top);
                foreach (BeziehungViewModel bViewModel in workflow.Beziehungen)
                {
                    Connector source = bViewModel.IsFromStart
                        ? startConnector
                        : lookup[bViewModel.SourceId].GetConnector(ConnectorOrientation.Bottom);
                    Connector target = bViewModel.IsToEnd
                        ? endConnector
                        : lookup[bViewModel.TargetId].GetConnector(ConnectorOrientation.Top);

                    // The Connection adds itself to both connectors' Connections and computes its
                    // path from them.
                    _ = canvas.Children.Add(new Connection(source, target) { DataContext = bViewModel });
                }
            }
        }

        private static int GetColumnWidth(int numberOfColumns)
        {
            // Subtracts the trailing gap, so 2 columns give 500 - 50 = 450.
            return GetOffset(numberOfColumns) - spacing;
        }
        private static int GetOffset(int numberOfColumns)
        {
            return numberOfColumns * 250;
        }
    }
}
