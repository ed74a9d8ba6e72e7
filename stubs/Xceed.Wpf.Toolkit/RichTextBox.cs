// Stand-in for the Extended WPF Toolkit's RichTextBox (Xceed.Wpf.Toolkit): a WPF RichTextBox whose
// Text property reads and writes the document as RTF (the toolkit's default RtfFormatter).
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;

namespace Xceed.Wpf.Toolkit
{
    public class RichTextBox : System.Windows.Controls.RichTextBox
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(RichTextBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((RichTextBox)d).SetDocumentText((string)e.NewValue)));

        private bool updating;

        public RichTextBox()
        {
            TextChanged += (s, e) =>
            {
                if (updating)
                    return;
                updating = true;
                Text = GetDocumentText();
                updating = false;
            };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        private void SetDocumentText(string text)
        {
            if (updating)
                return;
            updating = true;
            Document.Blocks.Clear();
            if (!string.IsNullOrEmpty(text))
            {
                var range = new TextRange(Document.ContentStart, Document.ContentEnd);
                // Text without an RTF header is loaded as plain text in this stub, while the
                // toolkit's RtfFormatter always loads RTF and throws InvalidDataException for text
                // that isn't.
                if (text.TrimStart().StartsWith(@"{\rtf"))
                {
                    using (var stream = new MemoryStream(Encoding.ASCII.GetBytes(text)))
                        range.Load(stream, DataFormats.Rtf);
                }
                else
                {
                    range.Text = text;
                }
            }
            updating = false;
        }

        private string GetDocumentText()
        {
            var range = new TextRange(Document.ContentStart, Document.ContentEnd);
            using (var stream = new MemoryStream())
            {
                range.Save(stream, DataFormats.Rtf);
                return Encoding.ASCII.GetString(stream.ToArray());
            }
        }
    }
}
