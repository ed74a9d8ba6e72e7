/*
 * Extends the Entity Framework SQL Server migration generator so migrations can pass extra
 * anonymous arguments: INCLUDE columns on indexes, computed column expressions, and SqlOperation
 * marker strings that expand into generated batches. Each override checks for its trigger argument
 * and otherwise defers to the base generator. Custom SQL is built on writers from Writer() and
 * emitted through Statement. When a "Dynamic" argument is true, the SQL is instead wrapped in
 * sp_executesql as its own batch. The loopCounter field carries state between calls, so each
 * generated parent/child fill gets a new variable name.
 */
using Telrovik.Utils;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Utilities;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Data.SqlTypes;
using System.Data;
using System.Globalization;

namespace Telrovik.DataAccessLayer.Migrations
{
	class ExtendedSqlServerMigrationSqlGenerator : SqlServerMigrationSqlGenerator
	{
		protected override void Generate(CreateIndexOperation createIndexOperation)
		{
			// The "Include" value is cast to string[], so any other type throws here. For example,
			// columns {"A"} with Include {"B"} give CREATE NONCLUSTERED INDEX [IX] ON
			// [dbo].[T]([A]) INCLUDE([B]).
			if (!createIndexOperation.AnonymousArguments.TryGetValue("Include", out object include))
			{
				base.Generate(createIndexOperation);
				return;
			}

			var includeArray = (string[])include;
			using (IndentedTextWriter writer = Writer())
			{
				writer.Write("CREATE ");
				if (createIndexOperation.IsUnique)
				{
					writer.Write("UNIQUE ");
				}
				if (createIndexOperation.IsClustered)
				{
					writer.Write("CLUSTERED ");
				}
				else
				{
					writer.Write("NONCLUSTERED ");
				}
				writer.Write("INDEX ");
				writer.Write(Quote(createIndexOperation.Name));
				writer.Write(" ON ");
				writer.Write(Name(createIndexOperation.Table));
				writer.Write("(");
				writer.Write(JoinColumns(createIndexOperation.Columns));
				writer.Write(") ");
				// An empty Include array leaves out the INCLUDE clause but still builds the index
				// here, not in the base generator.
				if (includeArray.Any())
				{
					writer.Write("INCLUDE(");
					writer.Write(JoinColumns(includeArray));
					writer.Write(")");
				}
				Statement(writer);
			}
		}

		protected override void Generate(AddColumnOperation addColumnOperation)
		{
			// The "Computed" value is written verbatim after AS, so the column's own type and
			// nullability are not written.
			if (addColumnOperation.AnonymousArguments.TryGetValue("Computed", out object value))
			{
				using (IndentedTextWriter writer = Writer())
				{
					writer.Write("ALTER TABLE ");
					writer.Write(Name(addColumnOperation.Table));
					writer.Write(" ADD ");
					writer.Write(Quote(addColumnOperation.Column.Name));
					writer.Write(" AS ");
					writer.Write(value);
					Statement(writer);
				}
				return;
			}
			base.Generate(addColumnOperation);
		}

		private int loopCounter = 1;
		protected override void Generate(SqlOperation sqlOperation)
		{
			IndentedTextWriter writer = null;
			if (sqlOperation.Sql == "INSERT ROWS"
				&& sqlOperation.AnonymousArguments.TryGetValue("Table", out object tableName)
				&& sqlOperation.AnonymousArguments.TryGetValue("Objects", out object objects))
			{
				writer = CreateRows((string)tableName, (IEnumerable)objects);
			}
			else if (
				sqlOperation.Sql == "RECREATE PARENT CHILD"
				&& sqlOperation.AnonymousArguments.TryGetValue("Table", out tableName)
				&& sqlOperation.AnonymousArguments.TryGetValue("SourceTable", out object sourceTableName)
				&& sqlOperation.AnonymousArguments.TryGetValue("ParentColumn", out object parentColumn)
				&& sqlOperation.AnonymousArguments.TryGetValue("ChildColumn", out object childColumn))
			{
				writer = RecreateParentChildIndex((string)tableName, (string)sourceTableName, (string)parentColumn, (string)childColumn);
			}
			else if (
				sqlOperation.Sql == "REVALUE FUNCTION"
				&& sqlOperation.AnonymousArguments.TryGetValue("OldValue", out object oldValue)
				&& sqlOperation.AnonymousArguments.TryGetValue("NewValue", out object newValue))
			{
				// The unboxing casts need the boxed values to be exactly uint.
				writer = RevalueFunction((uint)oldValue, (uint)newValue);
			}

			string sql;
			if (writer != null)
			{
				// The text is read from the inner writer so that it can be wrapped as a dynamic
				// string below.
				using (writer)
				{
					sql = writer?.InnerWriter.ToString();
				}
			}
			else
			{
				sql = sqlOperation.Sql;
			}
			// The SQL has its leading and trailing CR, LF and spaces trimmed and its quotes
			// doubled. For example, UPDATE T SET N = 'x' becomes EXEC sp_executesql N'UPDATE T SET
			// N = ''x'''.
			if (sqlOperation.AnonymousArguments.TryGetValue("Dynamic", out object dynamic)
				&& dynamic is bool isDynamic
				&& isDynamic)
			{
				sql = "EXEC sp_executesql N'" + Escape(sql.Trim('\r', '\n', ' ')) + "'";
				StatementBatch(sql, false);
				return;
			}

			if (writer != null)
			{
				Statement(writer);
			}
			else
			{
				base.Generate(sqlOperation);
			}
		}

		private IndentedTextWriter CreateRows(string tableName, IEnumerable objects)
		{
			// The columns come from the public properties of the collection's element type.
			// GetElementType gives a type only for arrays (and a few other type kinds), so objects
			// is expected to be an array.
			var properties = objects.GetType().GetElementType().GetProperties();
			IndentedTextWriter writer = SqlServerMigrationSqlGenerator.Writer();
			writer.Write("INSERT INTO ");
			writer.Write(Name(tableName));
			++writer.Indent;
			writer.Write(" (");
			writer.Write(JoinColumns(properties.Select(p => p.Name)));
			writer.WriteLine(")");

			writer.WriteLine("VALUES");
			++writer.Indent;
			// The flag starts false so that no separator is written before the first row. After
			// that, each row tuple is preceded by ", " and a line break.
			var first = false;
			foreach (var obj in objects)
			{
				if (first) { writer.WriteLine(", "); } else { first = true; }
				writer.Write("(");
				var first2 = false;
				foreach (var property in properties)
				{
					if (first2) { writer.Write(", "); } else { first2 = true; }
					var value = property.GetValue(obj);
					// SqlDateTime rounds to SQL datetime precision. The result becomes ISO text,
					// which then takes the quoted string branch below.
					if (value is DateTime dateTime)
						value = new SqlDateTime(dateTime).Value.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture); // SQL Server can't handle .NET DateTime.MinValue

					if (value == null)
					{
						writer.Write("NULL");
					}
					else if (value is string sval)
					{
						writer.Write("'");
						writer.Write(Escape(sval));
						writer.Write("'");
					}
					else if (value is bool bval)
					{
						// Booleans map to BIT literals 1 and 0.
						writer.Write(bval ? "1" : "0");
					}
					else
					{
						// Other values are written in the invariant culture; types other than
						// numbers may not form valid SQL literals.
						writer.Write(Convert.ToString(value, CultureInfo.InvariantCulture));
					}
				}
				writer.Write(")");
			}
			writer.WriteLine();
			return writer;
		}

		/// <summary>
		/// Rebuilds a closure table from a self-referencing source with Id and ParentId. For source
		/// rows 1(no parent), 2(parent 1) and 3(parent 2), the first insert adds (1,2) and (2,3).
		/// The first loop pass adds (1,3), and the second pass adds nothing, so the loop ends.
		/// </summary>
		private IndentedTextWriter RecreateParentChildIndex(string tableName, string sourceTableName, string parentColumn, string childColumn)
		{
			var writer = SqlServerMigrationSqlGenerator.Writer();

			// Empty table
			writer.Write("TRUNCATE TABLE ");
			writer.WriteLine(Name(tableName));

			// Fill with first level relations
			writer.Write("INSERT INTO ");
			writer.WriteLine(Name(tableName));
			writer.Write("SELECT ");
			writer.Write(Quote("ParentId"));
			writer.Write(" AS ");
			writer.Write(Quote(parentColumn));
			writer.Write(", ");
			writer.Write(Quote("Id"));
			writer.Write(" AS ");
			writer.Write(Quote(childColumn));
			writer.Write(" FROM ");
			writer.Write(Name(sourceTableName));
			writer.Write(" WHERE ");
			writer.Write(Quote("ParentId"));
			writer.WriteLine(" IS NOT NULL");

			// Fill lower level relations
			var counter = "loop" + loopCounter++;
			writer.WriteLine($"DECLARE @{counter} BIT = 1");
			writer.WriteLine($"WHILE @{counter} = 1");
			writer.WriteLine("BEGIN");
			++writer.Indent;

			writer.Write("INSERT INTO ");
			writer.Write(Name(tableName));
			writer.Write(" (");
			writer.Write(Quote(parentColumn));
			writer.Write(", ");
			writer.Write(Quote(childColumn));
			writer.Write(")");
			writer.WriteLine();
			writer.Write("SELECT ");
			writer.Write(Name(sourceTableName));
			writer.Write(".");
			writer.Write(Quote("ParentId"));
			writer.Write(" AS ");
			writer.Write(Quote(parentColumn));
			writer.Write(", a.");
			writer.Write(Quote(childColumn));
			writer.Write(" FROM ");
			writer.Write(Name(tableName));
			writer.Write(" a");
			writer.WriteLine();
			writer.Write("JOIN ");
			writer.Write(Name(sourceTableName));
			writer.Write(" ON a.");
			writer.Write(Quote(parentColumn));
			writer.Write(" = ");
			writer.Write(Name(sourceTableName));
			writer.Write(".");
			writer.Write(Quote("Id"));
			writer.WriteLine();
			writer.Write("WHERE ");
			writer.Write(Name(sourceTableName));
			writer.Write(".");
			writer.Write(Quote("ParentId"));
			// NOT EXISTS skips pairs already stored. GROUP BY removes duplicates produced within
			// the same pass.
			writer.Write(" IS NOT NULL AND NOT EXISTS (SELECT 1 FROM ");
			writer.Write(Name(tableName));
			writer.Write(" b WHERE b.");
			writer.Write(Quote(childColumn));
			writer.Write(" = a.");
			writer.Write(Quote(childColumn));
			writer.Write(" AND b.");
			writer.Write(Quote(parentColumn));
			writer.Write(" = ");
			writer.Write(Name(sourceTableName));
			writer.Write(".");
			writer.Write(Quote("ParentId"));
			writer.Write(")");
			writer.WriteLine();
			writer.Write("GROUP BY ");
			writer.Write(Quote(childColumn));
			writer.Write(", ");
			writer.Write(Name(sourceTableName));
			writer.Write(".");
			writer.Write(Quote("ParentId"));
			writer.WriteLine();
			// @@ROWCOUNT here refers to the INSERT just above. The loop runs until a pass adds no
			// rows.
			writer.WriteLine($"SET @{counter} = CASE WHEN @@ROWCOUNT > 0 THEN 1 ELSE 0 END");

			--writer.Indent;
			writer.WriteLine("END");
			return writer;
		}

		/// <summary>
		/// Renumbers the Number value in two fixed allocation tables. For example, old 5 and new 7
		/// give UPDATE ... SET Number = 7 WHERE Number = 5 for each table.
		/// </summary>
		private IndentedTextWriter RevalueFunction(uint oldValue, uint newValue)
		{
			var writer = SqlServerMigrationSqlGenerator.Writer();

			writer.Write("UPDATE dbo.GroupFunctionAllocations SET Number = ");
			writer.Write(newValue);
			writer.Write(" WHERE Number = ");
			writer.WriteLine(oldValue);

			writer.Write("UPDATE dbo.PersonFunctionAllocations SET Number = ");
			writer.Write(newValue);
			writer.Write(" WHERE Number = ");
			writer.WriteLine(oldValue);

			return writer;
		}

		private string JoinColumns(IEnumerable<string> columns)
		{
			// Each name is bracket-quoted by the base Quote before the names are joined with ", ".
			return string.Join(", ", columns.Select(Quote));
		}

		private string Escape(string input)
		{
			// Single quotes are doubled for T-SQL string literals, so it's becomes it''s.
			return input.Replace("'", "''");
		}
	}
}
