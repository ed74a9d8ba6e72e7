/*
 * Declares DataGrid column types for the controlling overview: a plain template column for the
 * Kostenart column and an abstract hyperlink column base that carries a column definition and its
 * index for IHasColumnDefinition.
 */
using System.Windows.Controls;

using Telrovik.BusinessObjects.Business.Kostenart;
using Telrovik.BusinessObjects.Controlling;
using Telrovik.BusinessObjects.Controlling.Bilanz.Bilanzposition;

using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview.RowSumColumn;
using Telrovik.Client.Business.Controlling.Finanzcontrolling.Rows;
using Telrovik.Client.Presentation.Controls;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview
{
	internal class DataGridKostenartColumn : DataGridTemplateColumn
	{
		#region constructors
        public DataGridKostenartColumn() : base()
        {
        }
        #endregion
    }

	internal abstract class DataGridControllingBaseColumn : DataGridHyperlinkColumnLight, IHasColumnDefinition
	{
        public ColumnDefinition ColumnDefinitionViewModel { get; set; }

        /// <summary>
        /// Stored alongside the definition; neither property is set by these constructors.
        /// </summary>
        public int ColumnDefinitionIndex { get; set; }

        protected DataGridControllingBaseColumn() : base()
		{
		}
	}
}
