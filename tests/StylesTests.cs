/*
 * Checks the style sets StylesFactory builds for pivot, list box and table grids, and the edge
 * handling of AdvancedBorder. The pivot set is looked up by StylesFactory constants, the list box
 * set by DefaultStyle cell names and the table set by Styles constants. Several lookups are shown
 * to return the very Style instance held in a set rather than a copy.
 */
using System.Drawing;
using Prism.Core.GridServices;
using Prism.Core.GridServices.Appearance;
using Prism.Runtime.Common.Drawing;
using Xunit;

namespace Prism.Tests
{
	/// <summary>
	/// The style sets of the three factories, and the edges of an AdvancedBorder.
	/// </summary>
	public class StylesTests
	{
		#region Style factories

		[Fact]
		public void PivotStylesHoldTheStylesTheReportLooksUp()
		{
			StyleCollection styles = StylesFactory.GetPivotStyles();
			// GetPivotStyles returns the same collection on every call, and GetNewPivotStyle hands
			// back the instance stored in it; an unknown key gives null.
			Assert.Same(styles, StylesFactory.GetPivotStyles());

			Style text = StylesFactory.GetNewPivotStyle(StylesFactory.STYLE_DEFAULT_TEXT);
			Assert.Same(styles[StylesFactory.STYLE_DEFAULT_TEXT], text);
			Assert.Equal(ContentAlignment.MiddleRight, text.TextAlignment);

			Style header = styles[StylesFactory.STYLE_DEFAULT_LEVEL_HEADER];
			Style slicerHeader = styles[StylesFactory.STYLE_DEFAULT_LEVEL_SLICER_HEADER];
			Assert.Equal(ContentAlignment.TopLeft, header.TextAlignment);
			Assert.Equal(ContentAlignment.BottomLeft, slicerHeader.TextAlignment);
			// The level header border is an AdvancedBorder that includes the right edge.
			Assert.Equal(ThemedColors.PanelDarkColor, header.Border.Color);
			Assert.True(((AdvancedBorder)header.Border).ContainsEdge(BorderEdgeType.Right));

			// Every highlight and selection key, for text, level headers and slicer headers, has
			// the highlight behavior, and the selected header keeps the regular header's font.
			foreach (string key in new string[] {
				StylesFactory.STYLE_HIGHLIGHT_TEXT, StylesFactory.STYLE_SELECTION_TEXT,
				StylesFactory.STYLE_HIGHLIGHT_LEVEL_HEADER, StylesFactory.STYLE_SELECTION_LEVEL_HEADER,
				StylesFactory.STYLE_HIGHLIGHT_LEVEL_SLICER_HEADER, StylesFactory.STYLE_SELECTION_LEVEL_SLICER_HEADER })
			{
				Assert.Equal(Style.StyleBehavior.highlight, styles[key].Behavior);
			}
			Assert.Equal(header.TextFont, styles[StylesFactory.STYLE_SELECTION_LEVEL_HEADER].TextFont);
			Assert.Null(StylesFactory.GetNewPivotStyle("NO_SUCH_STYLE"));
		}

		[Fact]
		public void ListBoxStylesAreKeyedByCellAndAnswerWithTheRegularStyle()
		{
			StyleCollection styles = StylesFactory.GetListBoxStyles();

			// The cell names do not depend on the ids passed in: DataCell with a new id and with
			// null both name this style, as the last assertion shows.
			Style data = styles[DefaultStyle.DataCell(new MemberSetID()).Name];
			Assert.Equal(Style.StyleBehavior.regular, data.Behavior);
			Assert.Equal(Color.Transparent, data.BackColor);
			Assert.Equal(FontStyle.Italic, styles[DefaultStyle.CornerCell(new MemberSetID(), new MemberSetID()).Name].TextFont.Style);
			Assert.Equal(ThemedColors.PanelDarkColor, styles[DefaultStyle.SelectorCell(null).Name].Border.Color);
			Assert.Equal(ContentAlignment.MiddleCenter, styles[DefaultStyle.SpanCell("").Name].TextAlignment);
			Assert.Equal(Color.White, styles[DefaultStyle.ValueCell(null).Name].BackColor);
			Assert.Equal(Color.Gray, styles[DefaultStyle.SlicerCell().Name].Border.Color);
			Assert.Equal(Color.FromArgb(170, 190, 232), styles[DefaultStyle.CalculatedCell(null).Name].ForeColor);
			Assert.Same(data, StylesFactory.GetNewListBoxStyle(DefaultStyle.DataCell(null).Name));
		}

		[Fact]
		public void TableStylesAreUngroupedAndHoldTheValueRangeKeys()
		{
			StyleCollection styles = StylesFactory.GetTableStyles();

			Style header = styles[Styles.HEADER_DEFAULT_STYLE];
			Assert.False(header.Grouped);
			Assert.Equal(Color.FromArgb(108, 108, 108), header.BackColor);
			Assert.Equal(Style.StyleBehavior.highlight, styles[Styles.SUMMARY_RANGE_HIGHLIGHT_STYLE].Behavior);
			// The selected summary style shares the default style's back color.
			Assert.Equal(styles[Styles.DEFAULT_STYLE].BackColor, styles[Styles.SUMMARY_RANGE_SELECTED_STYLE].BackColor);

			// ValueRangesReader reads these from a report's set, and the report reads the text keys.
			foreach (StyleCollection set in new StyleCollection[] { styles, StylesFactory.GetPivotStyles() })
			{
				Assert.True(set.ContainsKey(Styles.VALUE_RANGE_DEFAULT_STYLE));
				Assert.True(set.ContainsKey(Styles.VALUE_RANGE_HIGHLIGHT_STYLE));
				Assert.True(set.ContainsKey(Styles.VALUE_RANGE_SELECTED_STYLE));
			}
			// In the table set, the value range default key and the default text key name one and
			// the same Style.
			Assert.Same(styles[Styles.VALUE_RANGE_DEFAULT_STYLE], styles[StylesFactory.STYLE_DEFAULT_TEXT]);
		}

		#endregion

		#region AdvancedBorder

		[Fact]
		public void AdvancedBorderRemovesAndClearsEdges()
		{
			// The border starts with left and right edges.
			AdvancedBorder border = new AdvancedBorder(BorderEdgeType.Left | BorderEdgeType.Right);

			// A mask that includes Top, which the border lacks, leaves Left in place.
			border.RemoveEdge(BorderEdgeType.Left | BorderEdgeType.Top);
			Assert.True(border.ContainsEdge(BorderEdgeType.Left));

			border.RemoveEdge(BorderEdgeType.Left);
			Assert.False(border.ContainsEdge(BorderEdgeType.Left));
			Assert.True(border.ContainsEdge(BorderEdgeType.Right));
			// RemoveEdge keeps the edge object, so it can still be fetched.
			Assert.NotNull(border.GetBorderEdge(BorderEdgeType.Left));

			// ClearEdges drops the edge objects as well, so fetching Right then gives null.
			border.ClearEdges();
			Assert.False(border.ContainsEdge(BorderEdgeType.Right));
			Assert.Null(border.GetBorderEdge(BorderEdgeType.Right));
		}

		#endregion
	}
}
