using System.Collections;
using Prism.Runtime.Common.Sorting;
using Xunit;

namespace Prism.Tests
{
	public class SortingTests
	{
		/// <summary>
		/// J8: the tuple sorter orders the keys and moves each key's tuple along with it.
		/// </summary>
		[Fact]
		public void TupleSorterKeepsTheTuplesInStepWithTheKeys()
		{
			ArrayList keys = new ArrayList { 7, 2.5, 9, 1, 4f, 8, 3, 6, 0, 5 };
			ArrayList tuples = new ArrayList();
			foreach (object key in keys)
			{
				tuples.Add("row " + key);
			}

			TupleNumericComparableComparer comparer = new TupleNumericComparableComparer(NumericSortingType.Ascending);
			TupleFastQuickSorter sorter = new TupleFastQuickSorter(comparer, new TupleSwap(tuples), tuples);
			sorter.Sort(keys);

			Assert.Equal(new object[] { 0, 1, 2.5, 3, 4f, 5, 6, 7, 8, 9 }, keys.ToArray());
			for (int i = 0; i < keys.Count; i++)
			{
				Assert.Equal("row " + keys[i], tuples[i]);
			}
		}
	}
}
