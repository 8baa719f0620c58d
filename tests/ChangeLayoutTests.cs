/*
 * Exercises the report's layout-changing calls on a filled pivot (inserting, replacing and
 * switching sets, filters, totals, quick functions, and hiding or removing members) and checks the
 * refilled grid's slicers and cell values. Most changes refresh in the background, so they run
 * inside Refreshed, which blocks until the report raises ExecutionFinished; ReplaceSets, Restart
 * and RemoveMembers are checked right after the call. Refreshed is also used by the appearance
 * tests. The expected numbers fit together: in 2025 North, South and West give 13, 17 and 15, and
 * in 2026 they give 11, 5 and 17, so the sums are 45 and 33.
 */
using System;
using System.Collections;
using System.Threading;
using Prism.Core.GridServices;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Calculations;
using Prism.Libraries.QuestionComposition.Data.Sets;
using Xunit;

namespace Prism.Tests
{
	/// <summary>
	/// A filled grid changed through the report's calls and refilled.
	/// </summary>
	public class ChangeLayoutTests
	{
		private readonly SalesData data = new SalesData();

		/// <summary>
		/// Runs a call that refreshes the report in the background and waits for the refresh.
		/// </summary>
		internal static void Refreshed(Report report, Action change)
		{
			// The event starts unsignalled, and the handler is attached before change runs, so a
			// refresh that finishes quickly is not missed.
			ManualResetEvent finished = new ManualResetEvent(false);
			Report.ReportExecutionFinishedHandler handler = delegate { finished.Set(); };
			report.ExecutionFinished += handler;
			change();
			// WaitOne returns false after 10000 ms without the event, which fails the test.
			Assert.True(finished.WaitOne(10000));
			// Detaching the handler keeps a later Refreshed call on the same report from setting
			// this old event.
			report.ExecutionFinished -= handler;
		}

		#region layout

		[Fact]
		public void InsertSetPutsTheNewDimensionBeforeOrAfterTheExistingOne()
		{
			PivotGrid pivot = this.data.FilledPivot();
			// Measures go After the first column slicer, Year, so the column slicers become Year
			// then Measures; West in 2025 still reads 15.
			Refreshed(pivot, delegate { pivot.InsertSet(pivot.ColumnPanel, this.data.Measures(), pivot.ColumnsSlicers[0], SlicerInsertMode.After, false); });
			Assert.Equal(new IDimension[] { this.data.Year, this.data.Source.Measures }, new IDimension[] { pivot.ColumnsSlicers[0].Dimensionality, pivot.ColumnsSlicers[1].Dimensionality });
			Assert.Equal(15, SalesData.ValueAt(pivot, this.data.West, this.data.Y2025));

			pivot = this.data.FilledPivot();
			// With Before, Measures takes index 0, ahead of Year.
			Refreshed(pivot, delegate { pivot.InsertSet(pivot.ColumnPanel, this.data.Measures(), pivot.ColumnsSlicers[0], SlicerInsertMode.Before, false); });
			Assert.Equal(this.data.Source.Measures, pivot.ColumnsSlicers[0].Dimensionality);

			// Members inserted into a dimension keep their order.
			pivot = new PivotGrid();
			// This pivot's rows hold North alone, so the inserted set lands after the only row
			// member.
			pivot.BatchInsertSets(this.data.Source, new ArrayList { new Set(new MemberCollection { this.data.North }, "North", "") }, new ArrayList { this.data.Years() }, new ArrayList { this.data.Measures() });
			System.Drawing.Point north = SalesData.Find(pivot, this.data.North);
			// The matrix index is row then column, hence north.Y before north.X.
			Refreshed(pivot, delegate { pivot.InsertSetIntoDimension(new Set(new MemberCollection { this.data.South, this.data.West }, "Two", ""), (MemberRange)pivot.Matrix[north.Y, north.X], SlicerInsertMode.After); });
			Assert.True(SalesData.Find(pivot, this.data.South).Y < SalesData.Find(pivot, this.data.West).Y);
		}

		[Fact]
		public void ReplaceSetsSwitchAxesAndRestartRefillTheGrid()
		{
			PivotGrid pivot = this.data.FilledPivot();
			Set regions = pivot.FindSetByDimensionality(this.data.Region);
			// The replacement lists West before North and drops South, so South is not found (X is
			// -1) and West's row comes above North's. These checks run straight after ReplaceSets,
			// without waiting on a refresh.
			pivot.ReplaceSets(regions, new Set(new MemberCollection { this.data.West, this.data.North }, "Two", ""));
			Assert.Equal(-1, SalesData.Find(pivot, this.data.South).X);
			Assert.True(SalesData.Find(pivot, this.data.West).Y < SalesData.Find(pivot, this.data.North).Y);
			Assert.Equal(17, SalesData.ValueAt(pivot, this.data.West, this.data.Y2026));

			// After switching axes, Year leads the rows and Region the columns, and ValueAt takes
			// the row member first: 2026 for North reads 11.
			Refreshed(pivot, delegate { pivot.SwitchAxes(); });
			Assert.Equal(this.data.Year, pivot.RowSlicers[0].Dimensionality);
			Assert.Equal(this.data.Region, pivot.ColumnsSlicers[0].Dimensionality);
			Assert.Equal(11, SalesData.ValueAt(pivot, this.data.Y2026, this.data.North));

			// Restart empties the matrix and the row slicers at once.
			pivot.Restart();
			Assert.True(pivot.Matrix.IsEmpty);
			Assert.Empty(pivot.RowSlicers);

			// A set that holds its totals, above and below, in its member list replaces another and
			// queries them as totals only.
			Set totalled = this.data.Regions();
			// Sum is placed below the regions and Max above them; the replaced grid must give the
			// Sum member 45 in 2025, which is 13 + 17 + 15.
			CalculatedMember total = totalled.Slicer.Aggregate(AggregationTypes.Sum, "Total");
			totalled.CalculationsAbove.Add(totalled.Slicer.Aggregate(AggregationTypes.Max, "Max"));
			totalled.CalculationsBelow.Add(total);
			PivotGrid source = new PivotGrid();
			source.BatchInsertSets(this.data.Source, new ArrayList { totalled }, new ArrayList { this.data.Years() }, new ArrayList { this.data.Measures() });
			pivot = this.data.FilledPivot();
			// The replacement is built from the row slicer that the source pivot made out of the
			// totalled set.
			pivot.ReplaceSets(pivot.FindSetByDimensionality(this.data.Region), new Set(source.RowSlicers[0]));
			Assert.Equal(45, SalesData.ValueAt(pivot, total, this.data.Y2025));
		}

		#endregion

		#region filters

		[Fact]
		public void AFilterShowsItsMembersUntilItIsCleared()
		{
			PivotGrid pivot = this.data.FilledPivot();
			// A sum total is added first, so the end of the test can check that clearing the
			// filter hands it back.
			Refreshed(pivot, delegate { pivot.AddTotal(this.data.Region, AggregationTypes.Sum, "Total"); });
			Set original = pivot.FindSetByDimensionality(this.data.Region);
			Set filter = new Set(new MemberCollection { this.data.North, this.data.South }, "Filter", "");

			// The filter keeps North and South: West disappears, South in 2025 reads 17, and one
			// original set is kept for the dimension while the filter applies.
			Refreshed(pivot, delegate { pivot.ApplyFilterSet(original, filter); });
			Assert.Equal(-1, SalesData.Find(pivot, this.data.West).X);
			Assert.Equal(17, SalesData.ValueAt(pivot, this.data.South, this.data.Y2025));
			Assert.Contains(filter, pivot.GetFiltersForDimension(this.data.Region));
			Assert.Single(pivot.GetOriginalsForDimension(this.data.Region));
			Assert.True(pivot.HasOriginalSetsForDimensionality(this.data.Region));

			Set narrower = new Set(new MemberCollection { this.data.North }, "North", "");
			// ChangeFilterSet swaps in a filter holding North alone, so South disappears as well.
			Refreshed(pivot, delegate { pivot.ChangeFilterSet(narrower); });
			Assert.Equal(-1, SalesData.Find(pivot, this.data.South).X);

			// Clearing the filter brings West back (15 in 2025) and leaves no filters for Region.
			Refreshed(pivot, delegate { pivot.ClearSetFilter(this.data.Region); });
			Assert.Equal(15, SalesData.ValueAt(pivot, this.data.West, this.data.Y2025));
			Assert.Empty(pivot.GetFiltersForDimension(this.data.Region));
			// The total handed back to the restored set adds up all its members again.
			Assert.Equal(45, SalesData.ValueAt(pivot, pivot.FindSetByDimensionality(this.data.Region).CalculationsBelow[0], this.data.Y2025));
		}

		#endregion

		#region totals

		[Fact]
		public void ATotalAggregatesTheMembersOfItsDimension()
		{
			PivotGrid pivot = this.data.FilledPivot();
			CalculatedMember total = null;
			// total is assigned inside the delegate, which runs synchronously within Refreshed
			// before the wait.
			Refreshed(pivot, delegate { total = pivot.AddTotal(this.data.Region, AggregationTypes.Sum, "Total"); });
			// Sum over the three regions: 13 + 17 + 15 = 45 for 2025, and 11 + 5 + 17 = 33 for
			// 2026.
			Assert.Equal(45, SalesData.ValueAt(pivot, total, this.data.Y2025));
			Assert.Equal(33, SalesData.ValueAt(pivot, total, this.data.Y2026));

			// RemoveTotal hands back the removed member; the explicit refresh that follows comes
			// before the check that the total is gone.
			Assert.Same(total, pivot.RemoveTotal(this.data.Region, AggregationTypes.Sum));
			Refreshed(pivot, delegate { pivot.InitiateAsyncBatchRefresh(); });
			Assert.Equal(-1, SalesData.Find(pivot, total).X);
		}

		[Fact]
		public void QuickFunctionsFollowTheirMeasures()
		{
			PivotGrid pivot = new PivotGrid();
			Set measures = this.data.Measures();
			// Regions are on the rows and Measures on the columns, with no year set, so North's
			// Sales of 24 matches its two years, 13 + 11.
			pivot.BatchInsertSets(this.data.Source, new ArrayList { this.data.Regions() }, new ArrayList { measures }, new ArrayList());
			CalculatedMember maximum = measures.Slicer.Aggregate(AggregationTypes.Max, "Max");
			Refreshed(pivot, delegate { pivot.ApplyQuickFunctions(new IMember[] { this.data.Sales }, this.data.Source.Measures, new CalculatedMember[] { maximum }); });
			Assert.Equal(24, SalesData.ValueAt(pivot, this.data.North, this.data.Sales));
			// The Max quick function over the single Sales measure equals that measure, 24.
			Assert.Equal(24, SalesData.ValueAt(pivot, this.data.North, maximum));
		}

		#endregion

		#region hidden and removed members

		[Fact]
		public void HiddenMembersLeaveTheGridUntilShown()
		{
			PivotGrid pivot = this.data.FilledPivot();
			// Hiding is followed by a refresh before South is looked for.
			pivot.HideMembers(new MemberCollection { this.data.South });
			Refreshed(pivot, delegate { pivot.InitiateAsyncBatchRefresh(); });
			Assert.True(pivot.HasHiddenMembersForDimensionality(this.data.Region));
			Assert.Equal(-1, SalesData.Find(pivot, this.data.South).X);

			bool refreshing = false;
			// ShowMembers returns whether it started a refresh; it is true here, so the wait in
			// Refreshed is met.
			Refreshed(pivot, delegate { refreshing = pivot.ShowMembers(new MemberCollection { this.data.South }); });
			Assert.True(refreshing);
			Assert.Equal(5, SalesData.ValueAt(pivot, this.data.South, this.data.Y2026));
		}

		[Fact]
		public void AHiddenColumnMemberLeavesTheGridWhenEmptyValuesAreShown()
		{
			PivotGrid pivot = this.data.FilledPivot();
			// With empty values kept, hiding a column member still removes the 2025 column, while
			// North in 2026 stays 11.
			pivot.Matrix.IgnoreEmptyValues = false;
			pivot.HideMembers(new MemberCollection { this.data.Y2025 });
			Refreshed(pivot, delegate { pivot.InitiateAsyncBatchRefresh(); });
			Assert.Equal(-1, SalesData.Find(pivot, this.data.Y2025).X);
			Assert.Equal(11, SalesData.ValueAt(pivot, this.data.North, this.data.Y2026));
		}

		[Fact]
		public void RemovedMembersLeaveTheirSlicerUnlessNothingElseRemains()
		{
			PivotGrid pivot = this.data.FilledPivot();
			// Removing a new 2024 member of Year, which the grid does not show, returns false; so
			// does removing South while North and West remain.
			Assert.False(pivot.RemoveMembers(new IMember[] { this.data.Year.AddMember("2024", "2024", null) }, false));
			Assert.False(pivot.RemoveMembers(new IMember[] { this.data.South }, false));
			// After a removal, the indexed records and the value array still agree in count.
			Assert.Equal(pivot.Matrix.IndexedRecords.Count, pivot.Matrix.Values.Length);
			Refreshed(pivot, delegate { pivot.InitiateAsyncBatchRefresh(); });
			Assert.Equal(-1, SalesData.Find(pivot, this.data.South).X);
			Assert.Equal(11, SalesData.ValueAt(pivot, this.data.North, this.data.Y2026));

			// Removing the last two regions empties the row slicers, and RemoveMembers reports
			// this by returning true.
			Assert.True(pivot.RemoveMembers(new IMember[] { this.data.North, this.data.West }, false));
			Assert.Empty(pivot.RowSlicers);

			// A collection passed again after Clear removes the slicer of the ranges it holds now.
			pivot = this.data.FilledPivot();
			// The collection is reused: after Clear it holds only the two year ranges, so the Year
			// slicer is removed while the Region row slicer stays.
			MatrixRangeCollection ranges = new MatrixRangeCollection();
			ranges.Add(pivot.Matrix.SlicerRanges.FindSlicerRangeByDimensionality(this.data.Region).Children[this.data.South.UniqueName]);
			Assert.False(pivot.RemoveMembers(ranges, false));
			ranges.Clear();
			SlicerRange years = pivot.Matrix.SlicerRanges.FindSlicerRangeByDimensionality(this.data.Year);
			ranges.Add(years.Children[this.data.Y2025.UniqueName]);
			ranges.Add(years.Children[this.data.Y2026.UniqueName]);
			Assert.True(pivot.RemoveMembers(ranges, false));
			Assert.Empty(pivot.ColumnsSlicers);
			Assert.Single(pivot.RowSlicers);
		}

		#endregion
	}
}
