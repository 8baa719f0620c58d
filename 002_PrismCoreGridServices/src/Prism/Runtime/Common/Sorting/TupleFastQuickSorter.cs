namespace Prism.Runtime.Common.Sorting
{
	using System;
	using System.Collections;

	public class TupleFastQuickSorter : SwapSorter
	{
		private ArrayList tuples = null;
		private int ignoreNumberOfLastRecords = 0;

		public TupleFastQuickSorter(ArrayList tuples) {
			this.tuples = tuples;
		}

		public TupleFastQuickSorter(IComparer comparer, ISwap swapper, ArrayList tuples) : base(comparer,swapper) {
			this.tuples = tuples;
		}

		public override void Sort(IList list) {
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

		internal void QSort(IList obj_array, int left, int right)
		{
			int small_array_size = 4;
			if (right - left > small_array_size)
			{
				int thirdPoint = (right + left)/2 ;
				if (base.Comparer.Compare(obj_array[left], obj_array[thirdPoint]) > 0)
					base.Swapper.Swap(obj_array, left, thirdPoint) ;  
                
				if (base.Comparer.Compare(obj_array[left], obj_array[right]) > 0)
					base.Swapper.Swap(obj_array, left, right) ;

				if (base.Comparer.Compare(obj_array[thirdPoint], obj_array[right]) > 0)
					base.Swapper.Swap(obj_array, thirdPoint, right) ;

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

				base.Swapper.Swap(obj_array, thirdPoint, right - 1);

				QSort(obj_array, left, q);
				QSort(obj_array, thirdPoint + 1, right);
			}
		}

		internal void InsertionSort(IList obj_array, int left, int right)
		{
			for (int i = left + 1; i <= right; i++) 
			{
				int j;
				Object insert_value = obj_array[i];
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
