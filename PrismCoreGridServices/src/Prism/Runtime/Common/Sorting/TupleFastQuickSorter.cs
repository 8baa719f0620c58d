/*
 * Sorts a list while keeping the tuples list in the same order, because the default swapper is a
 * TupleSwap that moves tuples with every swap and set. Sort runs QSort and then InsertionSort over
 * the same index range.
 */
namespace Prism.Runtime.Common.Sorting
{
	using System;
	using System.Collections;

	public class TupleFastQuickSorter : FastQuickSorter
	{
		private ArrayList tuples = null;
		private int ignoreNumberOfLastRecords = 0;

		public TupleFastQuickSorter(ArrayList tuples) : base(System.Collections.Comparer.Default, new TupleSwap(tuples)) {
			this.tuples = tuples;
		}

		public TupleFastQuickSorter(IComparer comparer, ISwap swapper, ArrayList tuples) : base(comparer,swapper) {
			this.tuples = tuples;
		}

		public override void Sort(IList list) {
			// The trailing IgnoreNumberOfLastRecords items stay in place; e.g. 10 items with 2
			// ignored sorts indices 0 to 7.
			QSort(list, 0, list.Count - 1 - ignoreNumberOfLastRecords);
			InsertionSort(list, 0, list.Count - 1 - ignoreNumberOfLastRecords);
		}

		public int IgnoreNumberOfLastRecords {
			get {
				return ignoreNumberOfLastRecords;
			}
			set {
				ignoreNumberOfLastRecords = value;
			}
		}

		internal override void InsertionSort(IList obj_array, int left, int right)
		{
			for (int i = left + 1; i <= right; i++) 
			{
				int j;
				Object insert_value = obj_array[i];
				// The tuple at i is saved along with its item and written back at the final slot
				// j, because Set shifts tuples along with items.
				object tuple = tuples[i];

				for (j = i; j > left && base.Comparer.Compare(obj_array[j - 1], insert_value) > 0; j--) 
				{   
					// use set instead of swap because the first item already preserved in the "insert_value" variable as
					// obj_array[i]... (& in tuples[i])
					base.Swapper.Set(obj_array, j, j - 1);
				}

				obj_array[j] = insert_value;
				tuples[j] = tuple; 
			}

		}
	}
}
