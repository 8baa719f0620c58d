namespace Prism.Runtime.Common.Sorting
{
	/// <summary>
	/// The sort a user asks for. RangeSorter reads the first five names; GenericSortingInformation
	/// classifies and GenericRangeSorter reads the others, whose pairs name one value.
	/// </summary>
	public enum SortingType
	{
		/// <summary>
		/// The members' own order (where the range is not horizontal).
		/// </summary>
		Default,
		AbsoluteAscending,
		AbsoluteDescending,
		AlphabeticalAscending,
		AlphabeticalDecending,

		Optimal,
		AscTextualWithCodes	= Optimal,
		Ascending,
		Asc					= Ascending,
		Descending,
		Desc				= Descending,
		VerticalAlphaAsc,
		AscTextual			= VerticalAlphaAsc,
		HorizontalAlphaDesc,
		DescTextualWithCodes	= HorizontalAlphaDesc
	}

	/// <summary>
	/// The order of a numeric sort. RangeSorter names it Default/Ascending/Descending,
	/// GenericRangeSorter None/SmallestToBiggest/BiggestToSmallest.
	/// </summary>
	public enum NumericSortingType
	{
		/// <summary>
		/// The members' own order: the keys are their order indexes, smallest first.
		/// </summary>
		Default,
		None				= Default,
		Ascending,
		SmallestToBiggest	= Ascending,
		Descending,
		BiggestToSmallest	= Descending
	}

	/// <summary>
	/// The order of a textual sort. RangeSorter names it Default/AlphabeticalAscending/AlphabeticalDecending,
	/// GenericRangeSorter None and the two *_DescendingOrder names (A to Z, or Z to A, down the list).
	/// </summary>
	public enum TextualSortingType
	{
		/// <summary>
		/// The members' own order, not their text.
		/// </summary>
		Default,
		None								= Default,
		AlphabeticalAscending,
		Alphabetical_DescendingOrder		= AlphabeticalAscending,
		AlphabeticalDecending,
		Antialphabetical_DescendingOrder	= AlphabeticalDecending
	}
}
