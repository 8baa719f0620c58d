namespace Prism.Runtime.Common.Sorting
{
	using System;
	using System.Collections;
	using Prism.Libraries.QuestionComposition.Data;

	/// <summary>
	/// Compares the members of a time dimension by their dates (the DateTime a member carries as its Key).
	/// A member without a date comes before the dated ones.
	/// </summary>
	public class DateComparableComparer : IComparer
	{
		private TextualSortingType order;

		public DateComparableComparer() : this(TextualSortingType.Default) {
		}

		public DateComparableComparer(TextualSortingType order) {
			this.order = order;
		}

		public int Compare(object x, object y) {
			int result = DateOf(x).CompareTo(DateOf(y));
			return this.order == TextualSortingType.AlphabeticalDecending ? -result : result;
		}

		private static DateTime DateOf(object member) {
			IMember dated = member as IMember;
			return dated != null && dated.Key is DateTime ? (DateTime)dated.Key : DateTime.MinValue;
		}
	}
}
