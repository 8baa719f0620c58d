namespace Prism.Core.GridServices
{
	using System.Drawing;

	using Prism.Core.GridServices.Appearance;

	/// <summary>
	/// Generates the PIVOT report styles: the default, highlight and selection styles of the
	/// vertical and horizontal member ranges and of the value ranges.
	/// </summary>
	public class PivotStylesFactory : StylesFactory
	{
		public PivotStylesFactory()
		{
			this.styles = new StyleCollection();

			this.AddStyles(GetDefaultVerticalMemberRangeStyle(), MEMBERRANGE_HIGHLIGHT_STYLE, MEMBERRANGE_SELECT_STYLE);
			this.AddStyles(GetDefaultHorizontalMemberRangeStyle(), MEMBERRANGE_HORIZ_HIGHLIGHT_STYLE, MEMBERRANGE_HORIZ_SELECT_STYLE);
			this.AddStyles(GetDefaultValueRangeStyle(), VALUERANGE_HIGHLIGHT_STYLE, VALUERANGE_SELECT_STYLE);
		}

		/// <summary>
		/// Adds a default style, and its highlight and selection styles: the same font, alignment
		/// and border on the colours the list-box styles highlight and select with.
		/// </summary>
		private void AddStyles(Style style, string highlightKey, string selectionKey)
		{
			this.styles.Add(style);
			this.styles.Add(NewHighlightStyle(highlightKey, style, Color.FromArgb(193, 209, 255)));
			this.styles.Add(NewHighlightStyle(selectionKey, style, SystemColors.Highlight));
		}

		private static Style NewHighlightStyle(string key, Style style, Color backColor)
		{
			DefaultStyle ds = new DefaultStyle(key);
			ds.Behavior = Style.StyleBehavior.highlight;
			ds.BackColor = backColor;
			ds.ForeColor = SystemColors.HighlightText;
			ds.Border = style.Border.Clone() as Border;
			ds.TextFont = style.TextFont;
			ds.TextAlignment = style.TextAlignment;
			return ds;
		}
	}
}
