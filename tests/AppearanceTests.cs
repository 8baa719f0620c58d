/*
 * Checks how a filled pivot grid gives default and current styles to its value and member ranges,
 * how the row-header smart format bounds and matches cells, and how styles set by hand survive a
 * background refresh. Each test builds a fresh grid from the SalesData fixture and finds cells by
 * member through SalesData.Find, which returns a Point with X as the column and Y as the row.
 * Refreshes go through ChangeLayoutTests.Refreshed, so the assertions run only after the report
 * signals that execution has finished.
 */
using System.Drawing;
using Prism.Core.GridServices;
using Prism.Core.GridServices.Appearance;
using Prism.Core.GridServices.Appearance.Styles;
using Xunit;

namespace Prism.Tests
{
	/// <summary>
	/// The styles and formats of the ranges of a filled grid, kept across a refresh.
	/// </summary>
	public class AppearanceTests
	{
		private readonly SalesData data = new SalesData();

		/// <summary>
		/// Matrix is indexed row first, so the Point's Y picks the row and X the column; where a
		/// cell takes one member's row and another member's column, the tests build the index pair
		/// directly.
		/// </summary>
		private static IMatrixRange At(Report report, Point cell)
		{
			return report.Matrix[cell.Y, cell.X];
		}

		[Fact]
		public void ValueRangesTakeTheValueStyleAndMemberRangesTheirHeaderStyle()
		{
			PivotGrid pivot = this.data.FilledPivot();
			Point north = SalesData.Find(pivot, this.data.North);
			Point year = SalesData.Find(pivot, this.data.Y2025);

			// The value cell sits at North's row and the 2025 column.
			IMatrixRange value = pivot.Matrix[north.Y, year.X];
			Assert.Same(pivot.Styles[StylesFactory.STYLE_DEFAULT_TEXT], value.DefaultStyle);
			Assert.Same(value.DefaultStyle, value.CurrentStyle);
			// Assert.Same passes only if GetNewPivotStyle hands back one shared instance per style
			// name, not a fresh style on each call.
			Assert.Same(StylesFactory.GetNewPivotStyle(StylesFactory.STYLE_DEFAULT_LEVEL_HEADER), At(pivot, north).DefaultStyle);
			Assert.Same(StylesFactory.GetNewPivotStyle(StylesFactory.STYLE_DEFAULT_LEVEL_SLICER_HEADER), At(pivot, year).DefaultStyle);
		}

		[Fact]
		public void TheRowHeaderSmartFormatCoversTheRowHeaderBlock()
		{
			PivotGrid pivot = this.data.FilledPivot();
			Point north = SalesData.Find(pivot, this.data.North);
			Point west = SalesData.Find(pivot, this.data.West);
			Point year = SalesData.Find(pivot, this.data.Y2026);
			RowHeaderSmartRangeFormat format = new RowHeaderSmartRangeFormat(pivot.Appearance, StylesFactory.GetDefaultVerticalMemberRangeStyle());

			// Prepare runs before the outline is read or any cell is evaluated. Rectangle.FromLTRB
			// treats right and bottom as exclusive, hence the +1: with North at column 0 and 2026
			// at column 2, the outline is three columns wide.
			format.Prepare();

			// From the first row member down to the last, across the row headers and the values.
			Assert.Equal(Rectangle.FromLTRB(north.X, north.Y, year.X + 1, west.Y + 1), format.GetOutlineRectangle());
			// Cells inside the outline evaluate true, whether a header (West) or a value (West in
			// 2026); the 2026 column header and the cell just above North fall outside it.
			Assert.True(format.Evaluate(At(pivot, west), west));
			Assert.True(format.Evaluate(pivot.Matrix[west.Y, year.X], new Point(year.X, west.Y)));
			Assert.False(format.Evaluate(At(pivot, year), year));
			// Indexing the row above North needs the filled grid to have at least one row above
			// the row members.
			Assert.False(format.Evaluate(pivot.Matrix[north.Y - 1, north.X], new Point(north.X, north.Y - 1)));

			// The report's own template lays its smart style on the row headers, not on the columns.
			Assert.NotSame(At(pivot, north).DefaultStyle, At(pivot, north).CurrentStyle);
			Assert.Same(At(pivot, year).DefaultStyle, At(pivot, year).CurrentStyle);
		}

		[Fact]
		public void AStyleOfItsOwnIsBackedUpAndRestoredAroundARefresh()
		{
			PivotGrid pivot = this.data.FilledPivot();
			Point north = SalesData.Find(pivot, this.data.North);
			IMatrixRange before = At(pivot, north);
			// Red is a new instance, so the Same check after the refresh proves that this very
			// object came back, not an equal copy.
			Style red = new DefaultStyle("Red");
			red.BackColor = Color.Red;
			before.CurrentStyle = red;
			// HasBackUpInfo must be true as soon as a range gets its own style, before any
			// refresh.
			Assert.True(pivot.Appearance.HasBackUpInfo);

			ChangeLayoutTests.Refreshed(pivot, delegate { pivot.InitiateAsyncBatchRefresh(); });

			// The refresh rebuilds the matrix, so North's cell is a new range object, yet it
			// carries the same Red style; South, never styled, does not.
			Assert.NotSame(before, At(pivot, north));
			Assert.Same(red, At(pivot, north).CurrentStyle);
			Point south = SalesData.Find(pivot, this.data.South);
			Assert.NotSame(red, At(pivot, south).CurrentStyle);
		}

		[Fact]
		public void ADimensionGivesItsKeptFormatOrTheDefaultMemberFormat()
		{
			PivotGrid pivot = this.data.FilledPivot();
			// The same cache string is used as the key for every lookup, both before and after the
			// refresh.
			string grouping = RangeFormatModificationCache.GetInstance().Grouping;
			DimensionRange region = pivot.Matrix.DimensionRanges[this.data.Region.UniqueName] as DimensionRange;
			DimensionRange year = pivot.Matrix.DimensionRanges[this.data.Year.UniqueName] as DimensionRange;

			// Region lies on the rows and takes the appearance's default vertical member format,
			// whose style is grouped; Year, on the columns, gets a format of type
			// HorizontalMembers.
			Assert.Same(pivot.Appearance.DefaultVerticalMemberRangeFormat, pivot.Appearance.GetFormatForRange(region, grouping)[0]);
			Assert.True(pivot.Appearance.DefaultVerticalMemberRangeFormat.Style.Grouped);
			Assert.Equal(RangeTypes.HorizontalMembers, ((IRangeFormat)pivot.Appearance.GetFormatForRange(year, grouping)[0]).Type);

			// A style set on the region dimension range must still be found after the refresh,
			// both as the kept format's style and as the rebuilt range's current style.
			Style ungrouped = new TableDefaultStyle("Ungrouped");
			region.CurrentStyle = ungrouped;
			ChangeLayoutTests.Refreshed(pivot, delegate { pivot.InitiateAsyncBatchRefresh(); });

			// The dimension range is looked up again because the refresh replaced the matrix.
			region = pivot.Matrix.DimensionRanges[this.data.Region.UniqueName] as DimensionRange;
			IRangeFormat format = (IRangeFormat)pivot.Appearance.GetFormatForRange(region, grouping)[0];
			Assert.Same(ungrouped, format.Style);
			Assert.Same(ungrouped, region.CurrentStyle);
		}

		[Fact]
		public void TheModificationCacheNamesEachFlagAsItsFieldSays()
		{
			// Each named flag must convert to the string held in the cache field of the same name.
			RangeFormatModificationCache names = RangeFormatModificationCache.GetInstance();

			Assert.Equal(names.None, names.ConvertToString(RangeFormatModification.None));
			Assert.NotEqual("", names.None);
			Assert.Equal(names.FontStyle, names.ConvertToString(RangeFormatModification.FontStyle));
			Assert.Equal(names.ForeColor, names.ConvertToString(RangeFormatModification.ForeColor));
			Assert.Equal(names.BackColor, names.ConvertToString(RangeFormatModification.BackColor));
			Assert.Equal(names.Mask, names.ConvertToString(RangeFormatModification.Mask));
			Assert.Equal(names.Any, names.ConvertToString(RangeFormatModification.Any));
			// The hidden names of these flags are empty, and stay so.
			foreach (RangeFormatModification blank in new RangeFormatModification[] {
				RangeFormatModification.FontName, RangeFormatModification.FontSize, RangeFormatModification.Alignment,
				RangeFormatModification.Grouping, RangeFormatModification.BorderColor })
			{
				Assert.Equal("", names.ConvertToString(blank));
			}
			// A combination of flags has no name.
			Assert.Null(names.ConvertToString(RangeFormatModification.FontName | RangeFormatModification.ForeColor));
		}
	}
}
