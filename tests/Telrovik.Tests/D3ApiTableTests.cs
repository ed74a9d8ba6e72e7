/*
 * Builds an ApiTable with fixed-width fields, saves it to a stream and loads it into a fresh
 * table, checking that field names, widths and row values survive the round trip.
 */
using System.IO;
using System.Text;
using weldavik.Common.D3.Remote;
using Xunit;

namespace Telrovik.Tests
{
	public class D3ApiTableTests
	{
		[Fact]
		public void SavedTable_LoadsWithSameFieldsAndRows()
		{
			// AddField takes a name and a width; each AddRow starts a row that the following
			// SetField calls fill.
			var table = new ApiTable();
			table.AddField("doc_id", 10);
			table.AddField("titel", 12);
			table.AddRow();
			table.SetField("doc_id", "P000001");
			table.SetField("titel", "Rechnung 1");
			table.AddRow();
			table.SetField("doc_id", "P000002");
			table.SetField("titel", "Gutschrift");
			var stream = new MemoryStream();
			table.Save(stream, Encoding.UTF8);

			var loaded = new ApiTable();
			// Save leaves the stream at its end, so it is rewound before Load reads it.
			stream.Position = 0;
			loaded.Load(stream, Encoding.UTF8);

			Assert.Equal(2, loaded.RowCount);
			// First and Next move the row cursor that GetField reads from; Next returns false once
			// the last row has been passed.
			Assert.True(loaded.First());
			Assert.Equal("Rechnung 1", loaded.GetField("titel"));
			Assert.True(loaded.Next());
			Assert.Equal("P000002", loaded.GetField("doc_id"));
			Assert.False(loaded.Next());
		}

		/// <summary>
		/// A last field whose name fills its whole width leaves the header without a trailing space.
		/// </summary>
		[Fact]
		public void TableWhoseLastNameFillsItsWidth_Loads()
		{
			var table = new ApiTable();
			table.AddField("doc_id", 10);
			table.AddField("nr", 2);
			table.AddRow();
			table.SetField("doc_id", "P000001");
			table.SetField("nr", "7");
			var stream = new MemoryStream();
			table.Save(stream, Encoding.UTF8);

			var loaded = new ApiTable();
			stream.Position = 0;
			loaded.Load(stream, Encoding.UTF8);

			Assert.True(loaded.First());
			Assert.Equal("P000001", loaded.GetField("doc_id"));
			Assert.Equal("7", loaded.GetField("nr"));
		}
	}
}
