using System.Collections;
using System.Windows.Forms;
using XPTable.Models;

namespace XPTable.Sorting
{
	/// <summary>
	/// Implements a sorter that sorts a TableModel's underlying collection of rows, in
	/// place, using the heapsort algorithm.
	/// </summary>
	/// <remarks>
	/// This code has been ported from the code in "Numerical Recipies in C, 2nd edition",
	/// ISBN 0-521-43108-5, page 329
	/// </remarks>
    public class HeapSorter : SorterBase
	{
		/// <summary>
		/// Creates a new HeapSorter object.
		/// </summary>
		/// <param name="tableModel">The TableModel whose rows are to be sorted.</param>
		/// <param name="column">The index of the column in the table model to sort on.</param>
		/// <param name="comparer">The comparer used to calculate sort order.</param>
		/// <param name="sortOrder">The sort order.</param>
		public HeapSorter(TableModel tableModel, int column, IComparer comparer, SortOrder sortOrder) : 
			base(tableModel, column, comparer, sortOrder)
		{
		}
		
		
		/// <summary>
		/// Sorts the TableModel's underlying collection of rows using the heapsort algorithm.
		/// </summary>
		public override void Sort()
		{
			// The heap uses one-based positions: position k holds row k-1.
			int n = TableModel.Rows.Count;
			// Only positions up to n/2 have children, so building starts there. For n = 7 that is
			// 3, 2, then 1.
			for (int i = n / 2; i > 0; i--)
			{
				DownHeap(i, n);
			}
			
			// With fewer than two rows there is nothing to move.
			while (n > 1)
			{
				// Moves the current top, the largest row by Compare, behind the shrinking heap,
				// giving ascending order by Compare.
				Swap(0, n-1);
				n--;
				DownHeap(1, n);
			}
		}
		
		
		/// <summary>
		/// Sifts an element down the heap formed by the TableModel's underlying
		/// collection of rows.
		/// </summary>
		/// <param name="k">The one-based heap position of the element to sift down.</param>
		/// <param name="n">The number of elements in the heap.</param>
		private void DownHeap(int k, int n)
		{
			int j;
			bool exitLoop = true;

			while ((k <= n / 2) && (exitLoop == true))
			{
				j = k + k;
				// j < n means a right child exists. The larger child is taken so the parent is
				// compared against it.
				if (j < n)
				{
					if (Compare(TableModel[j - 1, SortColumn],
						TableModel[j, SortColumn]) < 0)
					{
						j++;
					}
				}

				// Stops once the parent is not smaller than its larger child.
				if (Compare(TableModel[k - 1, SortColumn], 	
					TableModel[j - 1, SortColumn]) < 0)
				{
					Swap(k - 1, j - 1);
					k = j;
				}
				else
				{
					exitLoop = false;
				}		
			}
		}
	}
}
