namespace Prism.Runtime.Common.Sorting
{
	using System;
	using System.Collections;

	/// <summary>
	/// Compares captions alphabetically. The sorters put two marker texts in place of a caption:
	/// SmallestStringValue comes before every text and BiggestStringValue after every text.
	/// </summary>
	public class TupleTextComparableComparer : IComparer
	{
		/// <summary>
		/// The same markers as RangeSorter.SmallestStringValue and RangeSorter.BiggestStringValue.
		/// </summary>
		private const string SmallestStringValue = "AC57053E-CBB2-48d3-BD5F-03CD083D2EA9";
		private const string BiggestStringValue = "6518AC7C-D4DD-4e14-A512-3783D4A0FFD2";

		private TextualSortingType order;

		public TupleTextComparableComparer(TextualSortingType order) {
			this.order = order;
		}

		public int Compare(object x, object y) {
			string left = x as string;
			string right = y as string;
			int leftRank = Rank(left);
			int rightRank = Rank(right);
			int result = leftRank != rightRank ? leftRank.CompareTo(rightRank) : string.Compare(left, right, StringComparison.CurrentCulture);
			return this.order == TextualSortingType.AlphabeticalDecending ? -result : result;
		}

		private static int Rank(string text) {
			if (text == SmallestStringValue) return -1;
			if (text == BiggestStringValue) return 1;
			return 0;
		}
	}
}
