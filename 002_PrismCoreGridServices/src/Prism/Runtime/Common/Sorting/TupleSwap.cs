namespace Prism.Runtime.Common.Sorting
{
	using System.Collections;

	public class TupleSwap : ISwap
	{
		private ArrayList tuples = null;

		public TupleSwap(ArrayList tuples) {
			this.tuples = tuples;
		}

		public void Swap(IList array, int left, int right) {
			object obj = array[left];
			array[left] = array[right];
			array[right] = obj;

			object tuple = tuples[left];
			tuples[left] = tuples[right];
			tuples[right] = tuple;
		}

		public void Set(IList array, int left, int right) {
			array[left] = array[right];
			tuples[left] = tuples[right];
		}

		public void Set(IList array, int left, object obj) {
			array[left] = obj;
		}
	}
}
