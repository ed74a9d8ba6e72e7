using System;
using System.Windows.Forms;
using weldavik.Common.D3.Remote;

namespace weldavik.telroVikInterop
{
    /// <summary>
    /// Lets the user write a note to a d.3 document; the text starts with the given prefix and is
    /// stored through the connector when the user saves it.
    /// </summary>
    internal class NotesForm : Form
    {
        public const string AddNoteFunction = "AddNote";

        private readonly IApiConnector connector;
        private readonly string docId;
        private readonly TextBox text = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };

        public NotesForm(IApiConnector connector, string docId, string initialText)
        {
            this.connector = connector;
            this.docId = docId;
            Text = "Notiz zu " + docId;
            text.Text = initialText;
            var save = new Button { Text = "Speichern", Dock = DockStyle.Bottom };
            save.Click += (s, e) => SaveNote();
            Controls.Add(text);
            Controls.Add(save);
        }

        private void SaveNote()
        {
            var call = connector.CreateCall();
            call.Function = AddNoteFunction;
            call.ImportParameters.Add("doc_id", docId);
            call.ImportParameters.Add("note", text.Text);
            connector.Execute(call);
            Close();
        }
    }
}
