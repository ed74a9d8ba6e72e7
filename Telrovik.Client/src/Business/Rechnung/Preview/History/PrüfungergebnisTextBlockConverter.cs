/*
 * WPF value converter that turns a check result item into a wrapping TextBlock for the history
 * view. Lifting and restart results get plain text that names the affected checks and the person.
 * Any other result shows the check name, colored through a binding to its Color, followed by "
 * durch " and the person. Because it is its own MarkupExtension, it can be used inline in XAML
 * without a resource entry.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Markup;
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.Client.Business.Rechnung.Converter;
using Telrovik.Utils;

namespace Telrovik.Client.Business.Rechnung.Preview.History
{
    internal class PrüfungergebnisTextBlockConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value of another type throws InvalidCastException; null yields null and thus no
            // content.
            var prüfungsergebnis = (PrüfungsergebnisItemViewModel)value;
            if (prüfungsergebnis == null)
            {
                return null;
            }

            var textBlock = CreateTextBlock(prüfungsergebnis);
            textBlock.TextWrapping = TextWrapping.Wrap;
            return textBlock;
        }

        private static TextBlock CreateTextBlock(PrüfungsergebnisItemViewModel prüfungsergebnis)
        {
            if (prüfungsergebnis.Result == PrüfungsergebnisResult.Aufhebung)
            {
                return CreateAufhebungTextBlock(prüfungsergebnis);
            }

            if (prüfungsergebnis.Result == PrüfungsergebnisResult.Neustart)
            {
                return CreateNeustartTextBlock(prüfungsergebnis);
            }

            // A fresh TextBlock is created per call, since a WPF element can sit in only one
            // parent.
            return new TextBlock
            {
                Inlines =
                {
                    CreateColoredPrüfungnameRun(prüfungsergebnis.PrüfungInfo),
                    $" durch {prüfungsergebnis.Person}"
                }
            };
        }

        private static TextBlock CreateAufhebungTextBlock(PrüfungsergebnisItemViewModel prüfungsergebnis) => new TextBlock
        {
            Text = $"{prüfungsergebnis.Prüfungen.JoinNames()} aufgehoben durch {prüfungsergebnis.Person}",
        };

        private static TextBlock CreateNeustartTextBlock(PrüfungsergebnisItemViewModel prüfungsergebnis)
        {
            var text = $"Neustart durch {prüfungsergebnis.Person}";
            // The parenthetical lists lifted checks only when there are any, so an empty list
            // gives just "Neustart durch X".
            if (prüfungsergebnis.Prüfungen.Any())
            {
                text += " (" + prüfungsergebnis.Prüfungen.JoinNames() + " aufgehoben)";
            }

            return new TextBlock
            {
                Text = text
            };
        }

        private static Run CreateColoredPrüfungnameRun(PrüfungInfo prüfungInfo)
        {
            var run = new Run
            {
                Text = prüfungInfo.Name,
                DataContext = prüfungInfo,
            };
            // The binding source is the run's DataContext, the check info set above;
            // ColorToBrushConverter turns its Color into the foreground brush.
            run.SetBinding(TextElement.ForegroundProperty, new Binding(nameof(prüfungInfo.Color))
            {
                Converter = new ColorToBrushConverter()
            });
            return run;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The conversion is one-way only.
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
