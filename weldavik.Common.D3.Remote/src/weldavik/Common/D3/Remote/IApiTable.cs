/*
 * Table of named, length-sized fields and rows that can be enumerated or walked by a cursor
 * through First, Next, Previous and CurrentRow. It is filled with AddField, AddRow and SetField,
 * read by field name, and saved to or loaded from a stream in a chosen encoding.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace weldavik.Common.D3.Remote {
    public interface IApiTable : IEnumerable<IApiTableRow> {
        IEnumerable<TableFieldInformation> Fields { get; }

        IApiTableRow CurrentRow { get; }
        int RowCount { get; }
        
        bool First();
        bool Next();
        bool Previous();

        void AddField(string name, int length);
        void AddRow();
        void SetField(string name, string value);
        string GetField(string name);
        
        void Save(Stream stream, Encoding encoding);
        void Load(Stream stream, Encoding encoding);
    }
}
