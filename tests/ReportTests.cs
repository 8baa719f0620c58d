/*
 * Builds each grid type, fills pivots from the shared SalesData source, and checks the cells,
 * totals, events, queries and iterator that result. A grid is filled through BatchInsertSets (row,
 * column and background sets), AddSet, a remote reader or Execute, and each of these raises
 * ExecutionFinished, which the tests count or wait on. SalesData.Find scans the populated
 * rectangle for a member's range and returns its column as X and its row as Y, so a value sits at
 * Matrix[Find(row member).Y, Find(column member).X]. Expected numbers come from SalesData.Sum, the
 * hand-worked sums of the twelve facts.
 */
using System.Collections;
using System.Threading;
using Prism.Core.GridServices;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Calculations;
using Prism.Libraries.QuestionComposition.Data.Sets;
using Prism.Libraries.QuestionComposition.Data.Slicers;
using Prism.Libraries.QuestionComposition.Data.Slicers.Selection;
using Prism.Libraries.QuestionComposition.UalClient;
using Xunit;

namespace Prism.Tests
{
	/// <summary>
	/// A grid of each layout style, filled from a data source and read back.
	/// </summary>
	public class ReportTests
	{
		[Fact]
		public void EachGridTypeBuildsItsPanelsAndStyleSet()
		{
			PivotGrid pivot = new PivotGrid();
			// A pivot body holds two panels, the vertical row panel and the horizontal column
			// panel, and the matrix keeps one panel range for each.
			Assert.Equal(2, pivot.Layout.Body.Panels.Count);
			Assert.Equal(LayoutDirection.vertical, pivot.RowPanel.Direction);
			Assert.Equal(LayoutDirection.horizontal, pivot.ColumnPanel.Direction);
			Assert.Equal(2, pivot.Matrix.PanelRanges.Count);
			// An empty horizontal panel is as high as its empty height.
			Assert.Equal(pivot.ColumnPanel.EmptyHeight, pivot.Matrix.FindPanelRangeByDirection(LayoutDirection.horizontal).Height);
			Assert.NotNull(pivot.Styles[StylesFactory.STYLE_DEFAULT_TEXT]);

			// A list box grid has a single body panel and so no column panel.
			ListboxGrid list = new ListboxGrid();
			Assert.Equal(1, list.Layout.Body.Panels.Count);
			Assert.Null(list.ColumnPanel);

			TableGrid table = new TableGrid();
			Assert.Equal(ReportLayoutStyle.Tabular, table.Layout.Style);
			Assert.NotNull(table.Styles[Styles.VALUE_RANGE_DEFAULT_STYLE]);

			// A Report given a style and a data source is connected at once, and setting
			// Layout.Style afterwards rebuilds the body, so the pivot's two panels become the
			// single TablePanel.
			Report report = new Report(ReportLayoutStyle.Pivot, new SalesData().Source);
			Assert.True(report.Query.IsConnected);
			Assert.Equal(2, report.Matrix.PanelRanges.Count);
			report.Layout.Style = ReportLayoutStyle.Tabular;
			Assert.Equal("TablePanel", report.Layout.Body.Panels[0].Name);
			Assert.Equal(1, report.Layout.Body.Panels.Count);
		}

		[Fact]
		public void AFilledPivotHoldsEveryMemberAndTheSumOfItsFacts()
		{
			SalesData data = new SalesData();
			int finished = 0;
			PivotGrid pivot = new PivotGrid();
			pivot.ExecutionFinished += delegate { finished++; };
			// BatchInsertSets takes the data source, then the row, column and background sets; it
			// fills the grid before returning, raises ExecutionFinished exactly once and leaves
			// the grid unlocked.
			pivot.BatchInsertSets(data.Source, new ArrayList { data.Regions() }, new ArrayList { data.Years() }, new ArrayList { data.Measures() });

			Assert.Equal(1, finished);
			Assert.False(pivot.IsLockedForExecution);
			foreach (Member region in new Member[] { data.North, data.South, data.West })
			{
				foreach (Member year in new Member[] { data.Y2025, data.Y2026 })
				{
					// The region gives the row and the year the column; for North in 2025 the cell
					// holds 10 + 3 = 13.
					int row = SalesData.Find(pivot, region).Y;
					int col = SalesData.Find(pivot, year).X;
					ValueRange value = pivot.Matrix[row, col] as ValueRange;
					Assert.Equal(data.Sum(region, year), double.Parse(value.Value));
				}
			}

			// A year with a value for South alone still takes its member's place, before North's years.
			Member y2024 = data.Year.AddMember("2024", "2024", null);
			// The 2024 member gets a single fact, for South, so North and West have no value in
			// that column.
			data.Source.AddFact(new Member[] { data.South, y2024 }, 4);
			PivotGrid sparse = new PivotGrid();
			sparse.BatchInsertSets(data.Source, new ArrayList { data.Regions() }, new ArrayList { new Set(new MemberCollection { y2024, data.Y2025 }, "Years", "") }, new ArrayList { data.Measures() });
			Assert.True(SalesData.Find(sparse, y2024).X < SalesData.Find(sparse, data.Y2025).X);
			Assert.Equal(4, SalesData.ValueAt(sparse, data.South, y2024));

			// With no data source given, the sets supply it; null entries are skipped.
			PivotGrid unconnected = new PivotGrid();
			unconnected.BatchInsertSets(null, new ArrayList { null, data.Regions() }, new ArrayList { data.Years() }, new ArrayList { null, data.Measures() });
			// With the null entries skipped, Regions and Measures are the only row and background
			// sets, and North in 2025 still reads 13.
			Assert.Equal(13, SalesData.ValueAt(unconnected, data.North, data.Y2025));

			// A filled grid's slicer holds its totals, above and below, in its member list too: a
			// grid filled from it, on either axis, queries them as totals only.
			Set regions = data.Regions();
			// Max goes above the regions and the Sum total below, and both stay in the filled row
			// slicer.
			CalculatedMember total = regions.Slicer.Aggregate(AggregationTypes.Sum, "Total");
			regions.CalculationsAbove.Add(regions.Slicer.Aggregate(AggregationTypes.Max, "Max"));
			regions.CalculationsBelow.Add(total);
			PivotGrid totalled = new PivotGrid();
			totalled.BatchInsertSets(data.Source, new ArrayList { regions }, new ArrayList { data.Years() }, new ArrayList { data.Measures() });
			// One grid below is fed a deep clone of the filled slicer and the other the slicer
			// itself, so both are shown to carry the totals.
			Set copied = new Set((ISlicer)totalled.RowSlicers[0].DeepClone());
			PivotGrid copy = new PivotGrid();
			copy.BatchInsertSets(data.Source, new ArrayList { new Set(totalled.RowSlicers[0]) }, new ArrayList { data.Years() }, new ArrayList { data.Measures() });
			// The Sum total for 2025 is 13 + 17 + 15 = 45, the same with the slicer on the rows or
			// on the columns.
			Assert.Equal(45, SalesData.ValueAt(copy, total, data.Y2025));
			copy = new PivotGrid();
			copy.BatchInsertSets(data.Source, new ArrayList { data.Years() }, new ArrayList { copied }, new ArrayList { data.Measures() });
			Assert.Equal(45, SalesData.ValueAt(copy, data.Y2025, total));

			// Without row sets, a column set that is not member-based still hands its total to the panel.
			Set years = new Set(new DescendantsSlicer(data.Years().Slicer, data.Y2025.ParentLevel), "Years");
			years.CalculationsBelow.Add(years.Slicer.Aggregate(AggregationTypes.Sum, "Total"));
			PivotGrid columnsOnly = new PivotGrid();
			columnsOnly.BatchInsertSets(data.Source, new ArrayList(), new ArrayList { years }, new ArrayList { data.Measures() });
			Assert.Equal(years.CalculationsBelow, columnsOnly.ColumnsSlicers[0].CalculationsBelow);
		}

		[Fact]
		public void AnAsynchronousRefreshRaisesExecutionFinished()
		{
			SalesData data = new SalesData();
			PivotGrid pivot = data.FilledPivot();
			// A ManualResetEvent stays set once signalled, so the wait succeeds even if the
			// refresh finishes before WaitOne is reached.
			ManualResetEvent finished = new ManualResetEvent(false);
			pivot.ExecutionFinished += delegate { finished.Set(); };

			pivot.InitiateAsyncBatchRefresh();

			// The refresh runs in the background, so the matrix may be read only after
			// ExecutionFinished; West in 2026 is 6 + 11 = 17.
			Assert.True(finished.WaitOne(10000));
			int row = SalesData.Find(pivot, data.West).Y;
			int col = SalesData.Find(pivot, data.Y2026).X;
			Assert.Equal("17", pivot.Matrix[row, col].Value);
		}

		[Fact]
		public void SetsAddedOneByOneARemoteReaderAndAReExecutionFillTheSameGrid()
		{
			SalesData data = new SalesData();
			PivotGrid pivot = new PivotGrid();
			// An AutoResetEvent clears after each successful wait, so every WaitOne below waits
			// for a fresh ExecutionFinished.
			AutoResetEvent finished = new AutoResetEvent(false);
			pivot.ExecutionFinished += delegate { finished.Set(); };
			// Each AddSet starts its own asynchronous execution, which must finish before the next
			// set is added or the grid read.
			pivot.AddSet(data.Regions(), pivot.RowPanel);
			Assert.True(finished.WaitOne(10000));
			pivot.AddSet(data.Years(), pivot.ColumnPanel);
			Assert.True(finished.WaitOne(10000));
			Assert.Equal(13, SalesData.ValueAt(pivot, data.North, data.Y2025));

			// The command runs the grid's own set query on the source's connection, and the reader
			// goes straight back to the grid.
			UalCommand command = new UalCommand();
			command.Connection = data.Source.ParentConnection;
			// After the asynchronous refreshes of AddSet, this one still fills the grid before it returns.
			pivot.BatchRefreshFromRemoteReader(command.ExecuteReader(pivot.GenerateSetQuery()));
			// A zero timeout only checks that the event is already set, which shows the reader
			// refresh raised ExecutionFinished before returning.
			Assert.True(finished.WaitOne(0));
			Assert.False(pivot.IsLockedForExecution);
			Assert.Equal(5, SalesData.ValueAt(pivot, data.South, data.Y2026));
			// Execute(false) is waited on like the AddSet refreshes; afterwards West in 2026 reads
			// 17 again.
			pivot.Execute(false);
			Assert.True(finished.WaitOne(10000));
			Assert.Equal(17, SalesData.ValueAt(pivot, data.West, data.Y2026));

			PivotGrid deserialized = new PivotGrid();
			// A deserialized set adds its three regions as children, and the generated query
			// already holds the Region dimension on its rows.
			Assert.Equal(3, deserialized.AddDeserializedSet(data.Regions(), deserialized.RowPanel).Children.Count);
			Assert.Equal(data.Region, deserialized.GenerateSetQuery().Rows[0].Slicers[0].Dimensionality);
			// Fields hidden before the next set leave the row panel's header row out of its count.
			Assert.Equal(1, deserialized.RowPanel.Sections[0].HeaderRows.CountVisibleRows);
			// HideAllFields takes effect when the next set is added, so the header count drops
			// from one to zero only after AddDeserializedSet.
			deserialized.HideAllFields = true;
			deserialized.AddDeserializedSet(data.Years(), deserialized.ColumnPanel);
			Assert.Equal(0, deserialized.RowPanel.Sections[0].HeaderRows.CountVisibleRows);
		}

		[Fact]
		public void TheIteratorWalksRecordsAndValuesInStep()
		{
			SalesData data = new SalesData();
			PivotGrid pivot = data.FilledPivot();

			// The iterator yields one record per value cell, three regions by two years, in
			// IndexedRecords order, where each record is an IMember array with the region first.
			IMatrixIterator iterator = pivot.Matrix.GetIterator();
			int records = 0;
			while (iterator.MoveNext())
			{
				MemberRange[] record = iterator.CurrentRecord;
				Member region = (Member)record[0].Member;
				Member year = (Member)record[1].Member;
				Assert.Equal(data.Sum(region, year), double.Parse(iterator.CurrentValue.UnMaskedValue));
				Assert.Same(region, ((IMember[])pivot.Matrix.IndexedRecords[records])[0]);
				records++;
			}
			Assert.Equal(6, records);
			Assert.Equal(6, pivot.Matrix.GetIterator().Count);
			// An iterator can be closed without being read, and an empty grid's iterator has
			// nothing to move to.
			IMatrixIterator unread = pivot.Matrix.GetIterator();
			unread.Close();
			Assert.True(unread.IsClosed);
			Assert.False(new PivotGrid().Matrix.GetIterator().MoveNext());

			Assert.Equal(data.Region, ((Set)pivot.RowSets[0]).Dimensionality);
			Assert.Equal(data.Year, ((Set)pivot.ColumnSets[0]).Dimensionality);
			// The query puts the row and column slicers on Rows and Columns and the background
			// measure set in Scope as a member slicer.
			Query query = pivot.GenerateSetQuery();
			Assert.Equal(data.Region, query.Rows[0].Slicers[0].Dimensionality);
			Assert.Equal(data.Year, query.Columns[0].Slicers[0].Dimensionality);
			Assert.Equal(data.Sales, ((Prism.Libraries.QuestionComposition.Data.Slicers.MemberSlicer)query.Scope[0]).Members[0]);
			// Cloning a member range keeps its layout direction.
			Assert.Equal(LayoutDirection.horizontal, new MemberRange(data.Y2025, LayoutDirection.horizontal).Clone().Direction);
		}
	}
}
