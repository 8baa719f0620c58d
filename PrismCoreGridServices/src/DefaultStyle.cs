namespace Prism.Core.GridServices
{
	using System;

	/// <summary>
	/// A style that the style factories build.
	/// </summary>
	public class DefaultStyle : Style
	{
		/// <summary>
		/// An unnamed style.
		/// </summary>
		public DefaultStyle() : base(String.Empty)
		{
		}

		public DefaultStyle(string key) : base(key)
		{
		}

		#region Cell keys

		// The list-box cells of one kind share one default style, whatever their member set,
		// so each key names the kind of cell only.

		public static DefaultStyle DataCell(MemberSetID memberSetID)
		{
			return new DefaultStyle("DATACELL_STYLE");
		}

		public static DefaultStyle CornerCell(MemberSetID rowSetID, MemberSetID columnSetID)
		{
			return new DefaultStyle("CORNERCELL_STYLE");
		}

		public static DefaultStyle SelectorCell(MemberSetID memberSetID)
		{
			return new DefaultStyle("SELECTORCELL_STYLE");
		}

		public static DefaultStyle SpanCell(string text)
		{
			return new DefaultStyle("SPANCELL_STYLE");
		}

		public static DefaultStyle ValueCell(MemberSetID memberSetID)
		{
			return new DefaultStyle("VALUECELL_STYLE");
		}

		public static DefaultStyle SlicerCell()
		{
			return new DefaultStyle("SLICERCELL_STYLE");
		}

		public static DefaultStyle CalculatedCell(MemberSetID memberSetID)
		{
			return new DefaultStyle("CALCULATEDCELL_STYLE");
		}

		#endregion
	}
}
