// スタブ（stand-in）: XPTable ライブラリのうち HeapSorter が使う部分だけ（README 参照）。
// TableModel は行の並び、行はセルの並び。SorterBase は比較（並び順を反映）と行の入れ替えを行う。
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace XPTable.Models
{
    public class Cell
    {
        public Cell(object data)
        {
            Data = data;
        }

        public object Data { get; set; }
    }

    public class Row
    {
        public Row(params object[] values)
        {
            Cells = new List<Cell>();
            foreach (object v in values) Cells.Add(new Cell(v));
        }

        public List<Cell> Cells { get; private set; }
    }

    public class TableModel
    {
        public TableModel()
        {
            Rows = new List<Row>();
        }

        public List<Row> Rows { get; private set; }

        public Cell this[int row, int column]
        {
            get { return Rows[row].Cells[column]; }
        }
    }
}

namespace XPTable.Sorting
{
    using XPTable.Models;

    public abstract class SorterBase
    {
        protected SorterBase(TableModel tableModel, int column, IComparer comparer, SortOrder sortOrder)
        {
            TableModel = tableModel;
            SortColumn = column;
            Comparer = comparer;
            SortOrder = sortOrder;
        }

        public TableModel TableModel { get; private set; }
        public int SortColumn { get; private set; }
        public IComparer Comparer { get; private set; }
        public SortOrder SortOrder { get; private set; }

        public abstract void Sort();

        /// <summary>降順のときは比較の結果を逆にする</summary>
        protected int Compare(Cell cell1, Cell cell2)
        {
            int result = Comparer.Compare(cell1, cell2);
            return SortOrder == SortOrder.Descending ? -result : result;
        }

        protected void Swap(int a, int b)
        {
            Row r = TableModel.Rows[a];
            TableModel.Rows[a] = TableModel.Rows[b];
            TableModel.Rows[b] = r;
        }
    }
}
