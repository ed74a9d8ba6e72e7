/*
 * Models a fixed-width text table: a header whose field names start at each column's offset, ended
 * by a NUL, followed by rows of exactly the header's width. ApiTable loads and saves that format
 * and keeps rows as string arrays indexed by each field's Index. It offers a cursor (First, Next,
 * Previous, AddRow) that SetField and GetField work on. ApiTableRowEnumerator walks the rows apart
 * from that cursor and wraps each one in an ApiTableRow, which looks values up by name through the
 * table's shared field map. Fields can only be added before the first AddRow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace weldavik.Common.D3.Remote {
    /// <summary>
    /// A view of one row that keeps the table's own array, so values changed later through SetField
    /// on that row show through.
    /// </summary>
    public class ApiTableRow : IApiTableRow {
        private ApiTable table;

        private string[] data;

        internal ApiTableRow(ApiTable table, string[] data) {
            this.table = table;
            this.data = data;
        }

        public IEnumerable<TableFieldInformation> Fields {
            get {
                return table.fieldInformation.Values;
            }
        }

        /// <summary>
        /// Looks the name up in the table's field map and returns the value at that field's Index;
        /// an unknown name throws KeyNotFoundException.
        /// </summary>
        public string this[string field] {
            get {
                if(!table.fieldInformation.ContainsKey(field))
                    throw new KeyNotFoundException(
                        string.Format("Diese Tabelle hat kein Feld mit Namen '{0}'", field));

                TableFieldInformation info = table.fieldInformation[field];
                return data[info.Index];
            }
        }
    }

    /// <summary>
    /// Keeps its own position, which starts before the first row, so enumerating never moves the
    /// table's cursor.
    /// </summary>
    public class ApiTableRowEnumerator : IEnumerator<IApiTableRow> {
        private ApiTable table;

        private int currentRow = -1;

        internal ApiTableRowEnumerator(ApiTable table) {
            this.table = table;
        }

        #region Implementation of IEnumerator

        public object Current {
            get {
                return ((IEnumerator<IApiTableRow>)this).Current;
            }
        }

        /// <summary>
        /// With 2 rows the position moves from -1 to 0 and from 0 to 1, returning true each time,
        /// then stops at 1 and returns false. An empty table never returns true.
        /// </summary>
        public bool MoveNext() {
            if(table.RowCount == currentRow + 1 || table.RowCount == 0) {
                return false;
            }

            currentRow++;
            return true;
        }

        public void Reset() {
            currentRow = -1;
        }

        #endregion

        #region Implementation of IEnumerator<IApiTableRow>

        /// <summary>
        /// Checks the position and wraps the current row array in a new ApiTableRow on every read.
        /// </summary>
        IApiTableRow IEnumerator<IApiTableRow>.Current {
            get {
                if(currentRow == -1)
                    throw new InvalidOperationException("Es muss zuerst eine Zeile ausgewählt werden.");
                if(!(currentRow < table.RowCount))
                    throw new InvalidOperationException("Bounds exceeded. This shouldn't happen.");
                return new ApiTableRow(table, table.rows[currentRow]);
            }
        }

        public void Dispose() {}

        #endregion
    }

    public class ApiTable : IApiTable, IEnumerable<IApiTableRow> {
        /// <summary>
        /// Each array holds one row's values in field Index order; ApiTableRow and the enumerator
        /// read these arrays directly.
        /// </summary>
        internal List<string[]> rows;
        internal Dictionary<string, TableFieldInformation> fieldInformation;

        /// <summary>
        /// Set by the first AddRow so that later AddField calls throw, because existing rows were
        /// sized to the old field count.
        /// </summary>
        private bool fieldInformationFixed;

        /// <summary>
        /// The cursor shared by CurrentRow, navigation, SetField and GetField. A value of -1 means
        /// no row is selected, and Load leaves it unchanged.
        /// </summary>
        private int currentRow = -1;

        public ApiTable() {
            fieldInformation = new Dictionary<string, TableFieldInformation>();
            rows = new List<string[]>();
        }

        public IEnumerable<TableFieldInformation> Fields {
            get {
                return fieldInformation.Values;
            }
        }

        public IApiTableRow CurrentRow {
            get {
                if(currentRow == -1)
                    throw new InvalidOperationException("You must select a row first.");
                return new ApiTableRow(this, rows[currentRow]);
            }
        }

        public int RowCount {
            get {
                return rows.Count;
            }
        }

        #region Implementation of IApiTable

        /// <summary>
        /// Reads the header as characters up to the first NUL, derives the fields from it, then
        /// reads rows of header-width bytes until the stream ends.
        /// </summary>
        public void Load(Stream strm, Encoding useEncoding) {
            BinaryReader reader = new BinaryReader(strm, useEncoding);
            StringBuilder headerBuilder = new StringBuilder();
            char name = '\0';
// ReSharper disable PossibleNullReferenceException
            while((name = reader.ReadChar()) != '\0') {
                headerBuilder.Append(name);
            }
// ReSharper restore PossibleNullReferenceException

            string header = headerBuilder.ToString();
            // The row width is the header length in characters but is read back as bytes, so the
            // two agree only when the encoding uses one byte per character.
            int rowLength = header.Length;

            // Rebuilding the field map drops any fields from earlier loads or AddField calls.
            fieldInformation.Clear();
            TableFieldInformation lastFieldInfo = null;
            // Each run of non-space characters is a field name, and its start is the field's
            // offset. A field ends where the next name begins, and the last one runs to the
            // header's end. For example, "ID   NAME      " (15 chars) gives ID offset 0 and length
            // 5, and NAME offset 5 and length 10.
            for(int i = 0; i < header.Length; ) {
                if(header[i] == ' ') {
                    i++;
                    continue;
                }

                int len = header.IndexOf(' ', i);
                if(len < 0)
                    len = header.Length;
                string fieldName = header.Substring(i, len - i);

                if(lastFieldInfo != null) {
                    lastFieldInfo.Length = i - lastFieldInfo.Offset;
                }

                lastFieldInfo = new TableFieldInformation();
                lastFieldInfo.Name = fieldName;
                lastFieldInfo.Offset = i;
                lastFieldInfo.Index = fieldInformation.Count;
                // A name that appears twice in the header makes Add throw ArgumentException.
                fieldInformation.Add(fieldName, lastFieldInfo);

                i = len;
            }
            if(lastFieldInfo != null) {
                lastFieldInfo.Length = header.Length - lastFieldInfo.Offset;
            }

            // Don't lose time, the records can be processed right away
            int read = 0;
            // An empty header gives a width of 0, so the first Read returns 0 and no rows are
            // loaded.
            byte[] rowBytes = new byte[rowLength];
            string[] row = null;
            while((read = reader.Read(rowBytes, 0, rowLength)) > 0) {
                int more;
                // Keeps reading until a full row is in, because a stream such as the zlib one may
                // return fewer bytes than asked.
                while(read < rowLength && (more = reader.Read(rowBytes, read, rowLength - read)) > 0)
                    read += more;
                // Only a short final row fails; a stream that ends exactly on a row boundary ends
                // the loop normally.
                if(read != rowLength)
                    throw new InvalidDataException(
                        "The table data is not a valid d3fc table. Found a partial row.");

// ReSharper disable AssignNullToNotNullAttribute
                row = new string[fieldInformation.Count];
// ReSharper restore AssignNullToNotNullAttribute
                foreach(KeyValuePair<string, TableFieldInformation> kvp in fieldInformation) {
                    // Each field's slice of the row is decoded and stripped of NUL padding, while
                    // spaces are kept.
                    string value = useEncoding.GetString(rowBytes, kvp.Value.Offset, kvp.Value.Length);
                    row[kvp.Value.Index] = value.Trim((char)0);
                }
                rows.Add(row);
            }
        }

        /// <summary>
        /// Writes the format Load reads: every field name padded with spaces to its Length, then a
        /// NUL, then each row's values padded with NULs to their field widths, in Index order.
        /// </summary>
        public void Save(Stream strm, Encoding useEncoding) {
            BinaryWriter writer = new BinaryWriter(strm, useEncoding);
            int rowLength = 0;
            // Sorting by Index puts the columns back in the order AddField created them, which
            // matches the positions inside each row array.
            List<TableFieldInformation> orderedFields =
                fieldInformation.Values.OrderBy(f => f.Index).ToList();
            for(int i = 0; i < orderedFields.Count; i++) {
                TableFieldInformation tfi = orderedFields[i];
                Debug.Assert(i == tfi.Index);

                // Load can only split names that are separated by at least one space, so a name as
                // long as its field, or one containing a space, will not read back as the same
                // field.
                NetUtil.WriteAndFill(tfi.Name, tfi.Length, 32, writer, useEncoding);
                rowLength += tfi.Length;
            }

            writer.Write((byte)0);

            rowLength = 0;
            foreach(string[] row in rows) {
                for(int i = 0; i < orderedFields.Count; i++) {
                    TableFieldInformation tfi = orderedFields[i];

                    string value = row[i];

                    NetUtil.WriteAndFill(value, tfi.Length, 0, writer, useEncoding);
                    rowLength += tfi.Length;
                }
            }

            // Flushes without closing, so the caller's stream stays open; CompressTable closes it
            // afterwards to finish compression.
            writer.Flush();
        }

        /// <summary>
        /// Moves the cursor to row 0. With no rows it returns false and leaves the cursor where it
        /// was.
        /// </summary>
        public bool First() {
            if(rows == null || rows.Count == 0)
                return false;

            currentRow = 0;
            return true;
        }

        /// <summary>
        /// Advances only from a selected row that is not the last one. With no row selected it
        /// returns false instead of starting at row 0.
        /// </summary>
        public bool Next() {
            if(!(rows != null && currentRow != -1) || rows.Count == currentRow + 1)
                return false;

            currentRow++;
            return true;
        }

        /// <summary>
        /// Returns false at row 0 and also when no row is selected.
        /// </summary>
        public bool Previous() {
            if(rows == null || currentRow < 1)
                return false;

            currentRow--;
            return true;
        }

        /// <summary>
        /// The new field's Index is the current field count, which becomes its position in every
        /// row array. Offset stays -1 because Save does not use it, and a duplicate name throws
        /// ArgumentException from the dictionary.
        /// </summary>
        public void AddField(string name, int length) {
            if(fieldInformationFixed)
                throw new InvalidOperationException(
                    "No fields can be added to the table when a row has been inserted.");

            fieldInformation.Add(name,
                                 new TableFieldInformation {
                                                               Name = name,
                                                               Length = length,
                                                               Index = fieldInformation.Count
                                                           });
        }

        /// <summary>
        /// Appends an empty row sized to the current fields, makes it the cursor's row and freezes
        /// the field list.
        /// </summary>
        public void AddRow() {
            currentRow = rows.Count;
            rows.Add(new string[fieldInformation.Count]);
            fieldInformationFixed = true;
        }

        /// <summary>
        /// Writes into the cursor's row, which is either the last added row or the one reached by
        /// navigation.
        /// </summary>
        public void SetField(string name, string value) {
            if(currentRow == -1)
                throw new InvalidOperationException("You must add a row before you can set fields.");
            if(!fieldInformation.ContainsKey(name))
                throw new KeyNotFoundException("The specified field is not defined.");

            rows[currentRow][fieldInformation[name].Index] = value;
        }

        /// <summary>
        /// Reads from the cursor's row. After Load the cursor is still -1, so First must be called
        /// before GetField.
        /// </summary>
        public string GetField(string name) {
            if(currentRow == -1)
                throw new InvalidOperationException(
                    "You must move to an existing row or add a new one before you can read fields.");
            if(!fieldInformation.ContainsKey(name))
                throw new KeyNotFoundException("The specified field is not defined.");

            return rows[currentRow][fieldInformation[name].Index];
        }

        #endregion

        #region Implementation of IEnumerable

        /// <summary>
        /// Each enumeration gets a fresh enumerator, so several can run at once without sharing a
        /// position.
        /// </summary>
        public IEnumerator<IApiTableRow> GetEnumerator() {
            return new ApiTableRowEnumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return new ApiTableRowEnumerator(this);
        }

        #endregion
    }
}
