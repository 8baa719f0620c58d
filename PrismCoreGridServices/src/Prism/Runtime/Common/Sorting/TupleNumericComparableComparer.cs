namespace Prism.Runtime.Common.Sorting
{
	using System;
	using System.Collections;

	/// <summary>
	/// Compares numeric sort keys (boxed int, float or double, mixed freely) by their value.
	/// </summary>
	public class TupleNumericComparableComparer : IComparer
	{
		private NumericSortingType order;

		public TupleNumericComparableComparer(NumericSortingType order) {
			this.order = order;
		}

		public int Compare(object x, object y) {
			int result = Convert.ToDouble(x).CompareTo(Convert.ToDouble(y));
			return this.order == NumericSortingType.Descending ? -result : result;
		}
	}
}
