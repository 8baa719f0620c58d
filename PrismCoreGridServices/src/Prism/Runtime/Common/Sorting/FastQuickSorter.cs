/*
 * Sorts a list in two passes: QSort partitions around a median of three but leaves runs of five or
 * fewer items unsorted, then one insertion sort over the whole list finishes them, each item being
 * near its place by then. Every comparison goes through the comparer and every move through the
 * swapper.
 */
namespace Prism.Runtime.Common.Sorting
{
	using System;
	using System.Collections;

	/// <summary>
	/// Sorts a list by a median-of-three quick sort that leaves short runs to a closing insertion sort.
	/// </summary>
	public class FastQuickSorter : SwapSorter
	{
		/// <summary>
		/// Sorts items that compare themselves (IComparable).
		/// </summary>
		public FastQuickSorter() : base(System.Collections.Comparer.Default, new DefaultSwap()) {
		}

		public FastQuickSorter(IComparer comparer, ISwap swapper) : base(comparer,swapper) {
		}

		public override void Sort(IList list) {
			QSort(list, 0, list.Count - 1);
			InsertionSort(list, 0, list.Count - 1);
		}

		internal void QSort(IList obj_array, int left, int right)
		{
			int small_array_size = 4;
			// A range of at most five items (right - left <= 4) returns as it is; Sort's insertion
			// sort orders it.
			if (right - left > small_array_size)
			{
				int thirdPoint = (right + left)/2 ;
				if (base.Comparer.Compare(obj_array[left], obj_array[thirdPoint]) > 0)
					base.Swapper.Swap(obj_array, left, thirdPoint) ;  
                
				if (base.Comparer.Compare(obj_array[left], obj_array[right]) > 0)
					base.Swapper.Swap(obj_array, left, right) ;

				if (base.Comparer.Compare(obj_array[thirdPoint], obj_array[right]) > 0)
					base.Swapper.Swap(obj_array, thirdPoint, right) ;

				// With the middle now the median, parking it at right-1 leaves left and right as
				// sentinels that stop both scans inside the range.
				int q = right-1;
				base.Swapper.Swap(obj_array, thirdPoint, q);

				thirdPoint = left;
				Object obj = obj_array[q];
			
				while (true)
				{        
					while (base.Comparer.Compare(obj_array[++thirdPoint], obj) < 0);
					while (base.Comparer.Compare(obj_array[--q], obj) > 0);
                
					if (q < thirdPoint) break;
                
					base.Swapper.Swap(obj_array, thirdPoint, q);
				}

				// Puts the pivot back where the scans crossed, splitting the range around it.
				base.Swapper.Swap(obj_array, thirdPoint, right - 1);

				QSort(obj_array, left, q);
				QSort(obj_array, thirdPoint + 1, right);
			}
		}

		internal virtual void InsertionSort(IList obj_array, int left, int right)
		{
			for (int i = left + 1; i <= right; i++) 
			{
				int j;
				Object insert_value = obj_array[i];

				// Shifts larger items one place right, then writes the saved value into the gap.
				for (j = i; j > left && base.Comparer.Compare(obj_array[j - 1], insert_value) > 0; j--) 
				{
					base.Swapper.Set(obj_array, j, j - 1);
				}

				base.Swapper.Set(obj_array, j, insert_value);
			}
		}
	}
}
