using Telrovik.Client.Business.Controlling.Finanzcontrolling.Overview;

namespace Telrovik.Client.Business.Controlling.Finanzcontrolling.SumColumn
{
    /// <summary>
    /// Grid column of a booking sum column.
    /// </summary>
    internal class DataGridSumColumn : DataGridControllingBaseColumn
    {
    }

    /// <summary>
    /// Header of a booking sum column with the column total.
    /// </summary>
    public class SumColumnHeaderViewModel : ColumnHeaderViewModel
    {
        private decimal? sum;

        public decimal? Sum
        {
            get => sum;
            set
            {
                if (sum == value)
                    return;
                sum = value;
                OnPropertyChanged();
            }
        }
    }
}
