/*
 * Extends DefaultSwap so that every swap or set on the sorted list is repeated on the tuples list
 * at the same indices, keeping both lists aligned.
 */
namespace Prism.Runtime.Common.Sorting
{
	using System.Collections;

	public class TupleSwap : DefaultSwap
	{
		private ArrayList tuples = null;

		public TupleSwap(ArrayList tuples) {
			this.tuples = tuples;
		}

		public override void Swap(IList array, int left, int right) {
			base.Swap(array, left, right);

			object tuple = tuples[left];
			tuples[left] = tuples[right];
			tuples[right] = tuple;
		}

		public override void Set(IList array, int left, int right) {
			base.Set(array, left, right);
			tuples[left] = tuples[right];
		}
	}
}
